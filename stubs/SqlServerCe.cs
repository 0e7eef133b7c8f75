// Stand-in for Microsoft SQL Server Compact 3.5 (System.Data.SqlServerCe), which no registry serves
// and whose engine runs only on Windows. It holds only the members the program calls and hands the
// work to SQLite through Mono.Data.Sqlite: the connection string's Data Source names the database
// file, and |DataDirectory| stands for the program's folder.
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string connectionString)
        {
            var given = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = connectionString };
            string file = given["Data Source"].ToString()
                .Replace("|DataDirectory|", AppDomain.CurrentDomain.BaseDirectory)
                .Replace('\\', Path.DirectorySeparatorChar);
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.GetFullPath(file), FailIfMissing = true }.ToString());
        }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        public void Dispose() { Inner.Dispose(); }

        public SqlCeTransaction BeginTransaction() { return new SqlCeTransaction(Inner.BeginTransaction()); }

        public SqlCeCommand CreateCommand() { return new SqlCeCommand(Inner.CreateCommand()); }
    }

    public sealed class SqlCeTransaction
    {
        internal readonly SqliteTransaction Inner;

        internal SqlCeTransaction(SqliteTransaction inner) { Inner = inner; }

        public void Commit() { Inner.Commit(); }

        public void Rollback() { Inner.Rollback(); }
    }

    public sealed class SqlCeCommand
    {
        readonly SqliteCommand inner;

        internal SqlCeCommand(SqliteCommand inner) { this.inner = inner; }

        public SqlCeTransaction Transaction { set { inner.Transaction = value.Inner; } }

        public string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }

        public SqliteParameterCollection Parameters { get { return inner.Parameters; } }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
    }

    public sealed class SqlCeDataAdapter : IDisposable
    {
        readonly SqliteDataAdapter inner;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            inner = new SqliteDataAdapter(selectCommandText, connection.Inner);
        }

        public int Fill(DataSet dataSet) { return inner.Fill(dataSet); }

        public void Dispose() { inner.Dispose(); }
    }
}
