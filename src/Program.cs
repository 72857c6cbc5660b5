using System;
using System.Windows.Forms;

namespace Replic.COMP
{
    static class Program
    {
        /// <summary>
        /// Starts the hidden form that drives the queues.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
