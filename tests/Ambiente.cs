/*
 * Provides the shared setup for the tests. It resets the CONEXOES table and the two store
 * databases, then offers helpers that run SQL against Historico, count pending rows, queue a
 * command, and poll until a condition holds. The test assembly runs one test at a time because
 * these helpers share tables and static queues.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MySqlConnector;
using Replic.COMP;
using Replic.COMP.Estruturas;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Replic.COMP.Tests
{
    /// <summary>
    /// Stores 1 and 2 listed in CONEXOES, each with a new empty database, and the hidden form that
    /// registers them, as the program starts it.
    /// </summary>
    public class Ambiente
    {
        public Form1 Formulario;

        public Ambiente()
        {
            // Dropping and recreating Loja1 and Loja2 makes each fixture start from empty store
            // databases.
            Sql("DELETE FROM CONEXOES; DROP DATABASE IF EXISTS Loja1; DROP DATABASE IF EXISTS Loja2; CREATE DATABASE Loja1; CREATE DATABASE Loja2");
            Sql("INSERT INTO CONEXOES VALUES (1, ?), (2, ?)", StringLoja("Loja1"), StringLoja("Loja2"));
            Formulario = new Form1();
        }

        public static string StringLoja(string Banco)
        {
            // Initial Catalog names the store's own database, and the same user serves every
            // store.
            return "Provider=SQLOLEDB;Data Source=localhost;Initial Catalog=" + Banco + ";User ID=replic;Password=replic";
        }

        public static List<object> Sql(string Comando, params object[] Valores)
        {
            using (MySqlConnection Conexao = new MySqlConnection("Server=localhost;User ID=replic;Password=replic;Database=Historico"))
            {
                Conexao.Open();
                MySqlCommand Cmd = new MySqlCommand(Comando, Conexao);
                foreach (object Valor in Valores)
                {
                    // Each value binds to the next "?" in the order it is passed.
                    Cmd.Parameters.AddWithValue("?", Valor);
                }
                List<object> Lista = new List<object>();
                using (MySqlDataReader Leitor = Cmd.ExecuteReader())
                {
                    while (Leitor.Read())
                    {
                        // Only the first column of each row is kept, and a statement that returns
                        // no rows yields an empty list.
                        Lista.Add(Leitor.GetValue(0));
                    }
                }
                return Lista;
            }
        }

        public static long Pendentes(int Loja)
        {
            return Convert.ToInt64(Sql("SELECT COUNT(*) FROM COMANDOS WHERE LOJA = ?", Loja)[0]);
        }

        public static structComando Inserir(int Loja, string Comando)
        {
            structComando Novo = new structComando();
            Novo.SqlComando = Comando;
            // Only SqlComando is filled here, and Arquivo.Inserir writes guid and Index back
            // through ref.
            Arquivo.Inserir(Loja, ref Novo);
            return Novo;
        }

        public static void Esperar(Func<bool> Condicao)
        {
            // Checks up to 60 times, 500 ms apart, which is about 30 seconds. Then it asserts the
            // condition once more so that a timeout fails the test.
            for (int i = 0; i < 60 && !Condicao(); i++)
            {
                Thread.Sleep(500);
            }
            Assert.True(Condicao());
        }
    }
}
