/*
 * Keeps pending replication commands as rows of Historico..COMANDOS (store, per-store index,
 * encrypted command text, guid) and moves them between that table and the in-memory queues.
 * Inserir writes a row and stamps the command with its guid. Iniciar, run by IniciarAtu on a
 * timer, loads each controlled store's rows into ListaControle and the store -1 rows into the
 * Servidor queue, then deletes rows of stores no longer controlled. Remover deletes a row once its
 * command has run. Every query goes through the three Execulte helpers, which call Conectar first
 * and hold Trava for the whole call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Replic.COMP.Estruturas;

namespace Replic.COMP
{
    /// <summary>
    /// Static access to the COMANDOS table in Historico. The UI timer and the worker threads all
    /// use the single cnn and Cmd, one call at a time under Trava.
    /// </summary>
    static public class Arquivo
    {
        private static System.Data.OleDb.OleDbConnection cnn;
        private static System.Data.OleDb.OleDbDataAdapter DatR;
        private static System.Data.OleDb.OleDbCommand Cmd;
        private static int Cont;
        private static System.Threading.Thread trd;
        private static readonly object Trava = new object();

        static string StrConexao;

        private enum EstadoArq
        {
            AbertoLeitura,
            AbertoGravacao,
            EmLeitura,
            EmGravacao,
            Fechado
        }

        /// <summary>
        /// Opens cnn only when it is Closed. A failed Open gets one Close and retry; if that also
        /// throws, the outer catch swaps in a fresh connection built from StrConexao and tries once
        /// more. A last failure is swallowed, so an unreachable database shows up when the caller
        /// executes its command.
        /// </summary>
        private static void Conectar()
        {
            try
            {
                if (cnn.State == System.Data.ConnectionState.Closed)
                {
                    try
                    {
                        cnn.Open();
                    }
                    catch
                    {
                        cnn.Close();
                        cnn.Open();
                    }
                }
            }
            catch (Exception)
            {
                try
                {
                    cnn = new System.Data.OleDb.OleDbConnection(StrConexao);
                    cnn.Open();
                }
                catch (Exception)
                { }
            }

        }

        #region ExecuteSQL

        private static void ExeculteNoQuery(string Sql, params object[] Parametros)
        {
            lock (Trava)
            {
                Conectar();
                Cmd = new System.Data.OleDb.OleDbCommand(Sql, cnn);
                foreach (object Parametro in Parametros)
                {
                    // OLE DB binds ? placeholders by position, so arguments must come in the order
                    // the markers appear; a null argument is sent as an empty string.
                    Cmd.Parameters.AddWithValue("?", Parametro ?? "");
                }
                Cmd.ExecuteNonQuery();
            }
        }

        private static System.Data.DataTable ExeculteReader(string Sql)
        {
            lock (Trava)
            {
                Conectar();
                System.Data.DataTable dt = new System.Data.DataTable();
                Cmd = new System.Data.OleDb.OleDbCommand(Sql, cnn);
                // CloseConnection closes cnn along with the reader, so after each read the next
                // helper's Conectar reopens the connection.
                dt.Load(Cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection));
                return dt;
            }
        }

        private static object ExeculteScalar(string Sql)
        {
            lock (Trava)
            {
                Conectar();
                Cmd = new System.Data.OleDb.OleDbCommand(Sql, cnn);
                return Cmd.ExecuteScalar();
            }
        }
        #endregion

        public static void Inserir(int LojaConexao, ref structComando Comando)
		{
			try
			{ 
				// A command that already has a guid is taken as stored, which keeps a replay from
				// inserting a second row.
				if (!string.IsNullOrEmpty(Comando.guid)) { return; }

				Comando.guid = System.Guid.NewGuid().ToString();

                // Next index for this store: with rows 1 to 7 it is 8, and COALESCE makes it 1 for
                // a store with no rows.
                Comando.Index = Convert.ToInt32(ExeculteScalar("SELECT COALESCE(MAX(INDX),0)+1 FROM Historico..COMANDOS WHERE LOJA=" + LojaConexao) ?? "");
				// Store and index are written into the SQL text while the command and guid go as ?
				// parameters; the command is encrypted before it is written.
				ExeculteNoQuery(@"INSERT INTO Historico..COMANDOS(loja,indx,comando,guid) values("
					+ LojaConexao +","
					+ Comando.Index +",?,?)",
					Criptografia.EncryptPassword(Comando.SqlComando),
					Comando.guid);
			}
			catch (Exception)
			{
				// Not stored, so no guid.
				Comando.guid = null;
			}


		}

        public static void Remover(int LojaConexao, structComando Comando)
		{
			try
			{
				// Retries every 500 ms until the delete succeeds, so the calling thread stays here
				// while the database is unreachable.
				while (true)
				{
					try
					{
						ExeculteNoQuery("DELETE FROM Historico..COMANDOS WHERE Loja=" + LojaConexao + " AND guid =?",
							Comando.guid);
						return;
					}
					catch
					{
						System.Threading.Thread.Sleep(500);
					}
				}
			}
			catch (Exception)
			{ }
		}

        public static void Iniciar()
		{
			try
			{
				// Config is loaded and the Servidor queue created only on the first pass that
				// finds Serv null, and only when WsServidor is set.
				if (ListaControle.Serv == null)
				{
                    Geral.conf = Config.LoadFromFile(@"c:\SOLDAREN\Replic\Config.xml");
				   if(Geral.conf.WsServidor!=null)
                    if (!string.IsNullOrEmpty(Geral.conf.WsServidor))
                    {
                        if (ListaControle.Serv == null)
                            ListaControle.Serv = new Servidor(Geral.conf.WsServidor);
                    }
				}

				structComando Comando = new structComando();
				string Cons = "";
				foreach (System.Collections.Generic.KeyValuePair<int, Controle> keyVale in ListaControle.ControleConex)
				{
					int Key = keyVale.Key;
					// Cons collects the keys seen, for example ",3,7" for stores 3 and 7.
					Cons =Cons +","+ Key;
                    // At most 500 rows per store per pass, oldest index first; the rest wait for
                    // later passes.
                    System.Data.DataTable dt = ExeculteReader("SELECT TOP 500 loja,indx,comando,guid FROM Historico..COMANDOS WHERE Loja=" + Key + "   order by indx "
						);
					for(int i=0;i<dt.Rows.Count;i++)
					{
						// A row that fails to decrypt or convert is skipped on its own and stays
						// in the table.
						try
						{
                            Comando = new structComando();
							Comando.IdxConex = Convert.ToInt32(dt.Rows[i].ItemArray.GetValue(0));
							Comando.Index = Convert.ToInt32(dt.Rows[i].ItemArray.GetValue(1));
							Comando.SqlComando = Criptografia.DecryptPassword(Convert.ToString(dt.Rows[i].ItemArray.GetValue(2)));
							Comando.guid = Convert.ToString(dt.Rows[i].ItemArray.GetValue(3));
							ListaControle.AddCmd(Key, Comando);
						}
						catch{}
                       
					}
				}
				if(ListaControle.Serv!=null)
				{
					System.Data.DataTable dt = ExeculteReader("SELECT TOP 500 loja,indx,comando,guid FROM Historico..COMANDOS WHERE Loja= -1 order by indx ");
					for(int i=0;i<dt.Rows.Count;i++)
					{
						try
						{
                            Comando = new structComando();
							Comando.IdxConex = Convert.ToInt32(dt.Rows[i].ItemArray.GetValue(0));
							Comando.Index = Convert.ToInt32(dt.Rows[i].ItemArray.GetValue(1));
							Comando.SqlComando =Criptografia.DecryptPassword(Convert.ToString(dt.Rows[i].ItemArray.GetValue(2)));
							Comando.guid = Convert.ToString(dt.Rows[i].ItemArray.GetValue(3));
							ListaControle.Serv.Add(Comando);
						}
						catch{}
                       
					}
				}
				try
				{
					if(Cons.Length>0)
					{ 
					// With stores 3 and 7 this gives "-1,3,7", so the delete keeps those stores
					// and the web service rows and removes every other store's rows. With no
					// stores Cons stays empty and nothing is deleted.
					Cons = "-1"+Cons;
					ExeculteNoQuery("DELETE FROM Historico..COMANDOS WHERE Loja NOT IN("+Cons+")  ");
					}
				}catch{}

			}
			catch (Exception)
			{}
        }

        public static System.Data.DataTable LerConexoes()
        {
            // The listed stores, each with the OLE DB connection string of its database.
            return ExeculteReader("SELECT LOJA,CONEXAO FROM Historico..CONEXOES");
        }

        public static void SetarQtdComandos()
		{
			try
			{
				// Counting is skipped once more than two stores are controlled; otherwise each
				// store's row count goes to SetaTotal.
				if(ListaControle.ControleConex.Count>2) {return;}
				int Key = 0;
				foreach (System.Collections.Generic.KeyValuePair<int, Controle> keyVale in ListaControle.ControleConex)
				{

						Key = keyVale.Key;
						long C = Convert.ToInt64(ExeculteScalar("SELECT Count(*) FROM Historico..COMANDOS WHERE loja =" + Key));
						ListaControle.SetaTotal(Key, C);

				}
			}catch{}

        }


        public static void IniciarAtu()
		{
			try
			{
                // Counts all rows, waits 2 s and counts again. A drop means rows are being
                // consumed, so the reload is skipped: 40 then 35 returns, 40 then 40 or 42
                // reloads, and 0 on the second count returns. Called from a form timer, so the
                // wait runs on the UI thread.
                int QtdAntes = Convert.ToInt32(ExeculteScalar("SELECT Count(*) FROM Historico..COMANDOS "
					));

				System.Threading.Thread.Sleep(2000);
                int QtdDepois = Convert.ToInt32(ExeculteScalar("SELECT Count(*) FROM Historico..COMANDOS "
					));

				if(QtdAntes>QtdDepois){return;}
				if(QtdDepois==0){return;}

				Iniciar();
			}
			catch (Exception)
			{}
        }

        private static void DistribuirComando(List<structComando> Comands)
		{
            List<structComando> ListComands = new List<structComando>();
			try
			{
				int cont=0;
				while(cont<ListaControle.ControleConex.Count)
				{
					ListComands = Comands.FindAll(g=>g.IdxConex==ListaControle.ControleConex[cont].Loja).OrderBy(b=>b.Index).ToList();
					for(int i=0;i<ListComands.Count;i++)
					{
                      ListaControle.Busca(ListComands[i].IdxConex).Add( ListComands[i]);
					}
                cont++;
				}

                if (ListaControle.Serv != null)
                {
                    ListComands = Comands.FindAll(g => g.IdxConex == -1);
                    for (int i = 0; i < ListComands.Count; i++)
                    {
                        ListaControle.Serv.Add(ListComands[i]);
                    }

                }

                Carregando = true;
			}
			catch (Exception)
			{}
        }
        public static bool Carregando
        {
            get;
            set;
        }

        public static int ProximoIndex
        {
            // Unlike Inserir, this takes the maximum over all stores: with store 1 at 5 and store
            // 2 at 9 it gives 10.
            get { return Convert.ToInt32(ExeculteScalar("SELECT COALESCE(MAX(INDX),0)+1 FROM Historico..COMANDOS"));}
        }

        static Arquivo()
        {
            cnn = new System.Data.OleDb.OleDbConnection();
            Atualizador Atu = Atualizador.LoadFromFile(@"C:\SOLDAREN\SitePBM.xml");
            string SitePbmConexao = Atu.Conexao;

            // When a catalog is present it is swapped piece by piece: "Provider=P;Initial
            // Catalog=Loja;User ID=u" becomes "Provider=P;Initial Catalog=Historico;User ID=u".
            // StrConexao starts null, so every piece adds a leading ";" that Substring(1) drops.
            if (SitePbmConexao.ToUpper().Contains("INITIAL CATA"))
            {
                string[] Partes = SitePbmConexao.Split(';');
                foreach (var item in Partes)
                {
                    if (item.ToLower().Contains("initial cat"))
                    {
                        StrConexao += ";Initial Catalog=Historico";
                    }
                    else
                    {
                        StrConexao = StrConexao + ";" + item;
                    }
                }
                StrConexao = StrConexao.Substring(1);

            }
            else
            {
                StrConexao = Atu.Conexao + ";Initial Catalog=Historico";
            }
            cnn = new System.Data.OleDb.OleDbConnection(StrConexao);
            GC.Collect();
        }

    }

}
