using System;
using System.Collections.Generic;
using System.Threading;
using Replic.COMP.Estruturas;

namespace Replic.COMP
{
    /// <summary>
    /// Queue of one store's commands. A background thread started in the constructor runs them in
    /// order on the store's database.
    /// </summary>
    public class Controle
    {
        Conexao cnn;

        int LojaConexao;
        public int Loja
        {
            get { return LojaConexao; }
        }

        // Pending count of the store in COMANDOS, recorded by ListaControle.SetaTotal.
        public long Total { get; set; }

        List<structComando> Comandos = new List<structComando>();

        Thread trd;

        //----------------------------------------------------------------------------
        public Controle(int Loja, string StringConex)
        {
            try
            {
                LojaConexao = Loja;
                cnn = new Conexao(StringConex);
                trd = new Thread(AnalisaListaComandos);
                trd.IsBackground = true;
                trd.Start();
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Controle - Conexao", b); }
        }

        public void Add(structComando SCM)
        {
            try
            {
                // Deduplicates on guid and IdxConex, and locks the list, as Servidor does.
                lock (Comandos)
                {
                    if (Comandos.FindIndex(i => i.guid == SCM.guid & i.IdxConex == SCM.IdxConex) < 0)
                    {
                        Comandos.Add(SCM);
                    }
                }
            }
            catch (Exception) { }
        }

        private void AnalisaListaComandos()
        {
            structComando Comando;
            while (true)
            {
                try
                {
                    // Only the head is tried, and it is removed only once applied.
                    while (Comandos.Count > 0)
                    {
                        lock (Comandos) { Comando = Comandos[0]; }
                        if (cnn.Execulte(Comando.SqlComando))
                        {
                            lock (Comandos) { Comandos.RemoveAt(0); }
                            Arquivo.Remover(LojaConexao, Comando);
                        }
                        else
                        {
                            Thread.Sleep(1000);
                        }
                    }
                    Thread.Sleep(2000);
                }
                catch (Exception)
                { }
            }
        }
    }
}
