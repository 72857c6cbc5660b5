/*
 * Shared static state; conf is replaced by the Config that Arquivo.Iniciar loads.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Replic.COMP.Estruturas;

namespace Replic.COMP
{
    public static class Geral
    {
        public static Config conf=new Config();
        public static List<string> TabelasGlobais = new List<string>();
    }
}
