/*
 * Exercises replication end to end against live databases. All tests share one Ambiente, and each
 * test starts with COMANDOS empty. Stores 1 and 2 apply their queued commands on their own
 * databases, and store -1 goes to the web service. The tests also check command storage and
 * encryption, concurrent inserts, a missing COMANDOS table, pending counts, cleanup of rows for
 * unlisted stores, reloads, and how Conexao.Execulte treats errors and transactions.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Replic.COMP;
using Replic.COMP.Estruturas;
using Xunit;
using static Replic.COMP.Tests.Ambiente;

namespace Replic.COMP.Tests
{
    public class ReplicadorTestes : IClassFixture<Ambiente>
    {
        Ambiente Amb;

        public ReplicadorTestes(Ambiente Amb)
        {
            this.Amb = Amb;
            // xUnit builds the class once per test, so every test begins with no pending rows,
            // while ListaControle's static queues persist between tests.
            Sql("DELETE FROM COMANDOS");
        }

        [Fact]
        public void InicioRegistraLojasEContaPendentes()
        {
            Inserir(2, "DO 1");
            Inserir(2, "DO 2");
            // Showing the form should register stores 1 and 2 and record their counts: 0 for store
            // 1, and 2 for store 2 from the two rows just inserted.
            Amb.Formulario.Show();
            Assert.Equal(new[] { 1, 2 }, ListaControle.ControleConex.Keys.OrderBy(k => k));
            Assert.Equal(0, ListaControle.Busca(1).Total);
            Assert.Equal(2, ListaControle.Busca(2).Total);
        }

        [Fact]
        public void LojaAplicaComandosEmOrdemUmaVezEApagaLinhas()
        {
            // The sleep holds the worker, so the second Iniciar finds every row still queued.
            Inserir(1, "DO SLEEP(1)");
            Inserir(1, "CREATE TABLE REPLICA (SEQ int AUTO_INCREMENT PRIMARY KEY, VALOR varchar(20))");
            Inserir(1, "INSERT INTO REPLICA (VALOR) VALUES ('primeiro')");
            Inserir(1, "INSERT INTO REPLICA (VALOR) VALUES ('segundo')");
            Arquivo.Iniciar();
            Arquivo.Iniciar();
            Esperar(() => Pendentes(1) == 0);
            // Queued behind anything loaded twice.
            Inserir(1, "INSERT INTO REPLICA (VALOR) VALUES ('fim')");
            Arquivo.Iniciar();
            Esperar(() => Pendentes(1) == 0);
            // Had the second load run rows again, 'primeiro' and 'segundo' would appear twice.
            // Controle.Add drops any entry with a guid and IdxConex already queued.
            Assert.Equal(new object[] { "primeiro", "segundo", "fim" }, Sql("SELECT VALOR FROM Loja1.REPLICA ORDER BY SEQ"));
        }

        [Fact]
        public void ServidorEnviaComandoDecifradoComLojaDaConfigEApagaLinha()
        {
            // Ticks makes the text unique, because the received file is appended to across runs.
            string Texto = "UPDATE PRECOS SET VALOR = " + DateTime.Now.Ticks;
            Inserir(-1, Texto);
            Arquivo.Iniciar();
            Esperar(() => Pendentes(-1) == 0);
            // The line pairs store 7, not -1, with the decrypted text, separated by a tab.
            Assert.Contains("7\t" + Texto, File.ReadAllLines("ws.txt"));
        }

        [Fact]
        public void InserirDaGuidEProximoIndiceDaLojaECifra()
        {
            structComando Primeiro = Inserir(8, "INSERT INTO A VALUES (1)");
            structComando Segundo = Inserir(8, "INSERT INTO A VALUES (2)");
            structComando Outro = Inserir(9, "INSERT INTO A VALUES (3)");
            Assert.False(string.IsNullOrEmpty(Primeiro.guid));
            // Indexes count per store, 1 and 2 for store 8 and 1 for store 9, because COMANDOS
            // starts empty.
            Assert.Equal(new[] { 1, 2, 1 }, new[] { Primeiro.Index, Segundo.Index, Outro.Index });
            string Guardado = (string)Sql("SELECT COMANDO FROM COMANDOS WHERE GUID = ?", Primeiro.guid).Single();
            Assert.NotEqual(Primeiro.SqlComando, Guardado);
            // The stored column holds cipher text that decrypts back to the original command.
            Assert.Equal(Primeiro.SqlComando, Criptografia.DecryptPassword(Guardado));

            // A command that has a guid is already stored.
            structComando Repetido = Primeiro;
            Arquivo.Inserir(8, ref Repetido);
            Assert.Equal(Primeiro, Repetido);
            // Reinserting a command that has a guid leaves the struct unchanged and adds no row.
            Assert.Equal(2, Pendentes(8));
        }

        [Fact]
        public void InserirDeVariasThreadsGuardaTodos()
        {
            // Four threads each insert 25 rows, so 100 rows must be stored.
            Thread[] Threads = Enumerable.Range(0, 4).Select(t => new Thread(() =>
            {
                for (int i = 0; i < 25; i++)
                {
                    Inserir(8, "DO " + i);
                }
            })).ToArray();
            Array.ForEach(Threads, t => t.Start());
            Array.ForEach(Threads, t => t.Join());
            Assert.Equal(100, Pendentes(8));
        }

        [Fact]
        public void BancoForaDoArNaoGuardaNemDerrubaRecarga()
        {
            Sql("RENAME TABLE COMANDOS TO COMANDOS_FORA");
            try
            {
                // With COMANDOS missing, Inserir yields no guid and IniciarAtu must not throw;
                // finally restores the table for later tests.
                Assert.True(string.IsNullOrEmpty(Inserir(8, "DO 1").guid));
                Arquivo.IniciarAtu();
            }
            finally
            {
                Sql("RENAME TABLE COMANDOS_FORA TO COMANDOS");
            }
        }

        [Fact]
        public void ContaPendentesSoComAteDuasLojas()
        {
            Inserir(1, "DO 1");
            Arquivo.SetarQtdComandos();
            Assert.Equal(1, ListaControle.Busca(1).Total);
            Assert.Equal(0, ListaControle.Busca(2).Total);

            Sql("INSERT INTO CONEXOES VALUES (3, ?)", StringLoja("Loja3"));
            try
            {
                new Conexoes();
                Inserir(1, "DO 2");
                Arquivo.SetarQtdComandos();
                // With a third store registered, SetarQtdComandos is expected to leave totals
                // alone, so store 1 stays at 1 despite holding 2 rows.
                Assert.Equal(1, ListaControle.Busca(1).Total);
            }
            finally
            {
                // Removing store 3 from the dictionary and from CONEXOES keeps later tests to
                // stores 1 and 2.
                ListaControle.ControleConex.Remove(3);
                Sql("DELETE FROM CONEXOES WHERE LOJA = 3");
            }
        }

        [Fact]
        public void IniciarApagaLojasNaoListadasEGuardaServidor()
        {
            Inserir(9, "DO 1");
            string Texto = "DO " + DateTime.Now.Ticks;
            Inserir(-1, Texto);
            Arquivo.Iniciar();
            // Store 9 is not in CONEXOES, so Iniciar deletes its row.
            Assert.Equal(0, Pendentes(9));
            // Store -1's row stays until the web service has it.
            Assert.True(Pendentes(-1) == 1 || File.ReadAllText("ws.txt").Contains(Texto));
        }

        [Fact]
        public void IniciarAtuRecarregaQuandoContagemSeMantem()
        {
            ListaControle.Serv = null;
            Arquivo.IniciarAtu();
            // With no rows pending, IniciarAtu leaves Serv null. After a store 2 row is added, the
            // call sets Serv and the row gets applied.
            Assert.Null(ListaControle.Serv);

            Inserir(2, "CREATE TABLE ATU (ID int)");
            Arquivo.IniciarAtu();
            Assert.NotNull(ListaControle.Serv);
            Esperar(() => Pendentes(2) == 0);
        }

        [Fact]
        public void ExeculteAceitaChavePrimariaRepetidaERecusaOutrosErros()
        {
            Conexao Loja = new Conexao(StringLoja("Loja2"));
            Assert.True(Loja.Execulte("CREATE TABLE CHAVE (ID int PRIMARY KEY, NOME varchar(10) UNIQUE)"));
            Assert.True(Loja.Execulte("INSERT INTO CHAVE VALUES (1, 'a')"));
            Assert.True(Loja.Execulte("INSERT INTO CHAVE VALUES (1, 'b')"));
            // The repeated ID counts as applied, while the duplicate on the UNIQUE NOME column
            // returns false.
            Assert.False(Loja.Execulte("INSERT INTO CHAVE VALUES (2, 'a')"));
        }

        [Fact]
        public void ExeculteRodaDentroDaTransacao()
        {
            Conexao Loja = new Conexao(StringLoja("Loja2"));
            Assert.True(Loja.Execulte("CREATE TABLE TRANSACAO (ID int)"));
            Loja.BeginTrans();
            Assert.True(Loja.Execulte("INSERT INTO TRANSACAO VALUES (1)"));
            Loja.RoolBackTrans();
            Loja.BeginTrans();
            Assert.True(Loja.Execulte("INSERT INTO TRANSACAO VALUES (2)"));
            Loja.CommitTrans();
            Assert.True(Loja.Execulte("INSERT INTO TRANSACAO VALUES (3)"));
            // The rolled-back 1 is absent, and the committed 2 and the later 3 remain.
            Assert.Equal(new object[] { 2, 3 }, Sql("SELECT ID FROM Loja2.TRANSACAO ORDER BY ID"));
        }
    }
}
