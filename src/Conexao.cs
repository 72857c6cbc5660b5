/*
 * Wraps one OLE DB connection for running commands one at a time through Execulte, optionally
 * inside a transaction started by BeginTrans. Execulte opens the connection on demand and, on
 * connection errors, hands off to Persistir, which blocks until the connection opens and moves
 * Status from 0 to 1. A primary-key violation is reported as success, so a command already applied
 * counts as done; any other failure returns false.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using Replic.COMP.Estruturas;
using System.Threading;

namespace Replic.COMP
{
    public class Conexao
    {
        OleDbConnection cnn = new OleDbConnection();
        OleDbCommand comand = new OleDbCommand();
        OleDbTransaction transacao;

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

        //----------------------------------------------------------------------------
        public Conexao(string StringConex)
        {
            try
            {
                cnn.ConnectionString = StringConex;
                comand = new OleDbCommand();
                comand.Connection = cnn;
            }
            catch (Exception b)
            { throw new Exception(b.Message + "Conexao - Conexao", b); }
        }
        //----------------------------------------------------------------------------
        void Persistir()
        {
            // Waits 1 s between attempts, 5 s from the 60th and 60 s from the 3600th; at 1,800,000
            // attempts Cont drops to 3601 so the 3600 step is not hit again, and the wait becomes
            // 30 minutes. The loop ends only when the connection opens.
            int Cont = 0;
            int Tempo = 1000;
            StatusConexao = 0;
            try
            {
                while (cnn.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        cnn.Open();
                    }
                    catch { }
                    Cont++;
                    Thread.Sleep(Tempo);
                    if (Cont == 60)
                    {
                        Tempo = 5000;
                    }
                    if (Cont == 3600)
                    {
                        Tempo = 60000;
                    }
                    if (Cont == 30 * 60 * 1000)
                    {
                        Cont = (3600 + 1);
                        Tempo = (30*60) * 1000;
                    }
                }
                StatusConexao = 1;
            }
            catch { }
        }
        //---------------------------------------------
        private void Open()
        {
            try
            {
                cnn.Open();
            }
            catch (Exception b)
            {
                // Only messages mentioning Connection start the retry loop; other open errors are
                // swallowed and surface when the command runs.
                if (b.Message.Contains("Connection"))
                {
                    Persistir();
                }
            }
        }
        //---------------------------------------------
        private void Close()
        {
            cnn.Close();
        }
        //----------------------------------------------------------------------------
        public bool Execulte(string Comando)
        {
            try
            {
                 
                if (cnn.State == System.Data.ConnectionState.Closed)
                {
                    Open();
                }
                // A new command on each call, bound to transacao, which is null until BeginTrans
                // runs.
                comand = new OleDbCommand(Comando, cnn, transacao);
                comand.ExecuteNonQuery();
                return true;
            }
            catch (Exception b)
            {
                // The non-short-circuit | tests both texts; either one triggers Persistir, and the
                // call still returns false once the connection is back.
                if (b.Message.Contains("Connection") | b.Message.Contains("ExecuteNonQuery"))
                {
                    Persistir();
                }
                // Duplicate-key errors count as success, so a replayed insert is treated as
                // already applied.
                if (b.Message.ToUpper().Contains("PRIMARY KEY"))
                {
                    return true;
                }

                return false;
            }
            finally{}             
        }
        //----------------------------------------------------------------------------    
        public void BeginTrans()
        {
            // BeginTransaction needs the connection to be open already.
            transacao = cnn.BeginTransaction();
            comand.Transaction = transacao;
        }
        //----------------------------------------------------------------------------    
        public void CommitTrans()
        {
            transacao.Commit();
        }
        //----------------------------------------------------------------------------    
        public void RoolBackTrans()
        {
            transacao.Rollback();
        }
        //-------------------------------------------------------------
        public string ConectionString()
        {
            return cnn.ConnectionString;
        }
        //-------------------------------------------------------------
        public int Statistics()
        {
            return 0;
        }



    }
}
