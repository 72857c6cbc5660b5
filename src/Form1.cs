/*
 * A hidden tray form that paces the replication work from the UI thread. On load it minimizes and
 * refreshes per-store counts; timer1, every 30 s, reruns Arquivo.IniciarAtu to reload pending
 * commands, and timer2, every 60 s, refreshes the counts. Double-clicking the tray icon or
 * clicking its balloon restores the window.
 */
using System;
using System.Windows.Forms;

namespace Replic.COMP
{
    public partial class Form1 : Form
    {
        public Form1()
        {
            InitializeComponent();   
        }

        Conexoes Conex = new Conexoes();
        private void Form1_Load(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
            Arquivo.SetarQtdComandos();
        }

        private void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Normal;
            this.Visible = true;
            ShowInTaskbar = true;
            notifyIcon1.Visible = false;
            
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            WindowState = FormWindowState.Normal;
            this.Visible = true;
            ShowInTaskbar = true;
            notifyIcon1.Visible = false;
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the form from the taskbar; ver records that this has happened at
            // least once.
            if (WindowState == FormWindowState.Minimized)
            {
                ShowInTaskbar = false;
                ShowIcon = false;
                if (ver == false)
                {
                    ver = true;
                }
            }
            else
            { }
           
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            Arquivo.IniciarAtu();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops the reload timer first so no IniciarAtu tick starts while the application
            // exits.
            timer1.Enabled = false;
            WindowState = FormWindowState.Normal;
            this.Visible = true;
            ShowInTaskbar = true;
            notifyIcon1.Visible = false;
            notifyIcon1.Dispose();
            Application.Exit();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            try
            {
                Arquivo.SetarQtdComandos();
            }
            catch { }
        }
    }
}
