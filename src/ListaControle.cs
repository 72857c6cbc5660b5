using System.Collections.Generic;
using Replic.COMP.Estruturas;

namespace Replic.COMP
{
    /// <summary>
    /// The queues: one Controle per listed store, keyed by store number, and Serv for store -1.
    /// </summary>
    public static class ListaControle
    {
        public static Servidor Serv;
        public static Dictionary<int, Controle> ControleConex = new Dictionary<int, Controle>();

        public static Controle Busca(int Loja)
        {
            return ControleConex[Loja];
        }

        public static void AddCmd(int Loja, structComando Comando)
        {
            Busca(Loja).Add(Comando);
        }

        public static void SetaTotal(int Loja, long Total)
        {
            Busca(Loja).Total = Total;
        }
    }
}
