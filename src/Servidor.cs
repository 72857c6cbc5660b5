/*
 * Queues commands for the web service (the store -1 rows of COMANDOS) and sends them in order from
 * a background thread that the constructor starts. Add puts a command on the shared list under a
 * lock; the worker sends the head through ExecultaComandoServ and, on success, takes it off the
 * list and deletes its row through Arquivo.Remover. A failed head is retried every second, so
 * later commands wait behind it. Status and Persistir track whether the service answered its
 * connection test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Replic.COMP.Estruturas;
using System.Threading;
using Replic.COMP.WsServ;

namespace Replic.COMP
{
    public class Servidor
    {
        string Url;
        WsGeral cnn = new WsGeral();

        structComando strcomand = new structComando();

        byte StatusConexao;
        public byte Status
        {
            get { return StatusConexao; }
        }

        string UltCons;
        public string UltimaConsulta
        {
            get { return UltCons; }
        }

       /// <summary>
       /// Shared with the worker thread; every change to it is made under lock (Comandos).
       /// </summary>
       List<structComando> Comandos = new List<structComando>();

        Thread trd;

        //----------------------------------------------------------------------------
        public Servidor(string StringConex)
        {
            try
            {
                Url = StringConex;
                cnn.Url = StringConex;
                // The worker starts before any Add call and runs for the life of the process as a
                // background thread.
                trd =new Thread(AnalisaListaComandos);
                trd.IsBackground = true;
                trd.Start();
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Servidor - Conexao", b); }
        }

        int LojaAtiva = 0;
        #region Listas
        private void LimparComando()
        {
            try
            {
                strcomand = new structComando();
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Controle - LimparComando", b); }
        }

        public void Add(string Comando)
        {
            try
            {
                LimparComando();
                strcomand.SqlComando = Comando;
                Adicionar();
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Controle - Add", b); }
        }

        /// <summary>
        /// Unlike Add(string), errors here are swallowed, so a failed add is silent.
        /// </summary>
        public void Add(structComando SCM)
        {
            try
            {
                LimparComando();
                strcomand = SCM;
                Adicionar();
            }
            catch (Exception) { }
        }

        private void Adicionar()
        {
            try
            {
                // Deduplicates on guid and IdxConex. Iniciar reloads the same rows on every pass
                // until they are deleted. The list is locked, as the worker thread removes from it.
                lock (Comandos)
                {
                    if (Comandos.FindIndex(i => i.guid == strcomand.guid & i.IdxConex == strcomand.IdxConex) < 0)
                    {
                        Comandos.Add(strcomand);
                    }
                }
            }
            catch (Exception) { }
        }

        private void CarregaComando()
        {
            try
            {
                lock (Comandos)
                {
                    // Numbers the command by its queue position: with 4 queued it gets 5. It
                    // appends without the guid check that Adicionar makes.
                    strcomand.Index = Comandos.Count + 1;
                    Comandos.Add(strcomand);
                }
                LimparComando();
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Controle - CarregaComando", b); }
        }
        #endregion

        private void AnalisaListaComandos()
        {
            bool ok;
            int Cont = 0;
            structComando Comando=new structComando();
            while (true)
            {
                try
                {
                    while (Comandos.Count > 0)
                    {
                        // The head is read, not removed, so it stays queued until Execulte reports
                        // success.
                        lock (Comandos) { Comando = Comandos[0]; }
                        ok = Execulte(Comando.SqlComando);
                        if (ok)
                        {
                            lock (Comandos) { Comandos.RemoveAt(0); }
                            // Remover keeps retrying until the row is deleted, so the worker
                            // blocks here while the database is down.
                            Arquivo.Remover(-1, Comando);
                            Cont++;
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                        // Cont counts successes across batches: on the 31st with work still queued
                        // the worker pauses 10 s and starts counting again.
                        if (Comandos.Count > 0)
                        {
                            if (Cont > 30)
                            {
                                Cont = 0;
                                System.Threading.Thread.Sleep(10000);
                            }
                        }
                    }
                    // Polls every 2 s while the queue is empty.
                    System.Threading.Thread.Sleep(2000);
                }
                catch (Exception)
                {  }
                finally
                { System.GC.Collect(); }
            }
        }
        
        //----------------------------------------------------------------------------
        void Persistir()
        {
            // Status is set to 1 before the test and back to 0 only when the test throws, followed
            // by a 2 s wait; a test that returns false leaves it at 1. There is one attempt, not a
            // loop.
            int Tempo = 2000;
            StatusConexao = 0;
            try
            {
                cnn.Url = Url;
                StatusConexao = 1;
                if (cnn.TesteConex() == true)
                {
                    return;
                }
            }
            catch
            {
                StatusConexao = 0;
                System.Threading.Thread.Sleep(Tempo);
            }
        }
        //---------------------------------------------
        private void Open()
        {
            try
            {
                cnn.Url = Url;
                cnn.TesteConex(); 
            }
            catch (Exception b)
            {
                if (b.Message.Contains("ConnectionOpen"))
                {
                    Persistir();
                }
                // Rethrown in every case so that Execulte's catch returns false.
                throw new Exception(b.Message + "Add - Dicionario", b);
            }
        }
        //----------------------------------------------------------------------------
        public bool Execulte(string Comando)
        {
            try
            {
                // The connection test runs only when Status is 1; Status starts at 0 and only
                // Persistir sets it, so until then commands go straight to the service.
                if (StatusConexao == 1)
                {
                    Open();
                }
                // Sends the configured Geral.conf.Loja as the store, whatever IdxConex the command
                // carries.
                cnn.ExecultaComandoServ(Geral.conf.Loja, Comando);
                return true;
            }
            catch (Exception b)
            {
                if (b.Message.Contains("ConnectionOpen"))
                {
                    Persistir();
                }

                return false;
            }
            finally
            { }
        }
    }
}
