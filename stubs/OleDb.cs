// Stand-in for System.Data.OleDb, which Mono does not implement, with only the members the
// program calls. Compiled into the program when it is not built on Windows, it hands each call
// to MariaDB through MySqlConnector: it drops Provider= from the connection string, turns
// Historico..TABLE into Historico.TABLE and SELECT TOP n ... into SELECT ... LIMIT n, and words
// MariaDB's duplicate primary key error with "PRIMARY KEY", as SQL Server's reads.
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        string Texto;
        internal MySqlConnection Real = new MySqlConnection();

        public OleDbConnection() { }

        public OleDbConnection(string ConnectionString)
        {
            this.ConnectionString = ConnectionString;
        }

        public string ConnectionString
        {
            get { return Texto; }
            set
            {
                Texto = value;
                Real.ConnectionString = string.Join(";", value.Split(';').Where(p => !p.Trim().StartsWith("Provider", StringComparison.OrdinalIgnoreCase)));
            }
        }

        public ConnectionState State
        {
            get { return Real.State; }
        }

        public void Open() { Real.Open(); }

        public void Close() { Real.Close(); }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Real.BeginTransaction());
        }
    }

    public class OleDbCommand
    {
        string Texto;
        MySqlCommand Real = new MySqlCommand();

        public OleDbCommand() { }

        public OleDbCommand(string CommandText, OleDbConnection Connection)
        {
            Texto = CommandText;
            this.Connection = Connection;
        }

        // As in OLE DB, a transaction that has ended is ignored.
        public OleDbCommand(string CommandText, OleDbConnection Connection, OleDbTransaction Transaction) : this(CommandText, Connection)
        {
            if (Transaction != null && Transaction.Real.Connection != null)
            {
                this.Transaction = Transaction;
            }
        }

        public OleDbConnection Connection
        {
            set { Real.Connection = value.Real; }
        }

        public OleDbTransaction Transaction
        {
            set { Real.Transaction = value.Real; }
        }

        // Values bind to the "?" marks in the order they are added.
        public MySqlParameterCollection Parameters
        {
            get { return Real.Parameters; }
        }

        public int ExecuteNonQuery() { return Executar(() => Real.ExecuteNonQuery()); }

        public object ExecuteScalar() { return Executar(() => Real.ExecuteScalar()); }

        public IDataReader ExecuteReader(CommandBehavior behavior) { return Executar(() => Real.ExecuteReader(behavior)); }

        T Executar<T>(Func<T> Execucao)
        {
            string Sql = Texto.Replace("Historico..", "Historico.");
            Match Top = Regex.Match(Sql, @"^\s*SELECT\s+TOP\s+(\d+)\s+(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Real.CommandText = Top.Success ? "SELECT " + Top.Groups[2].Value + " LIMIT " + Top.Groups[1].Value : Sql;
            try
            {
                return Execucao();
            }
            catch (MySqlException e) when (e.ErrorCode == MySqlErrorCode.DuplicateKeyEntry && e.Message.Contains("'PRIMARY'"))
            {
                throw new DataException("Violation of PRIMARY KEY constraint. " + e.Message, e);
            }
        }
    }

    public class OleDbTransaction
    {
        internal MySqlTransaction Real;

        internal OleDbTransaction(MySqlTransaction Real)
        {
            this.Real = Real;
        }

        public void Commit() { Real.Commit(); }

        public void Rollback() { Real.Rollback(); }
    }

    // Arquivo declares one but never uses it.
    public class OleDbDataAdapter { }
}
