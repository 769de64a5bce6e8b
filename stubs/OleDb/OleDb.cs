/*
 * Stand-in for System.Data.OleDb, which Mono does not implement ("OleDb is not implemented"):
 * the four classes that DbOle.cs calls, with only the members it calls, handing the work on to
 * SQLite through Mono.Data.Sqlite. The connection opens the SQLite file that the OLE DB
 * connection string's Data Source names. WinCtls.csproj compiles this file into WinCtls in place of
 * System.Data's classes when it is not built on Windows.
 */
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder oleDb = new DbConnectionStringBuilder();
            oleDb.ConnectionString = connectionString;
            object file;
            oleDb.TryGetValue("Data Source", out file);
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = Convert.ToString(file);
            sqlite.FailIfMissing = true;
            Inner = new SqliteConnection(sqlite.ConnectionString);
        }

        public ConnectionState State { get { return Inner.State; } }

        public void Open() { Inner.Open(); }

        public void Close() { Inner.Close(); }

        // As with OLE DB's own connection, a disposed one has lost its connection string and
        // cannot be opened again.
        public void Dispose()
        {
            Inner.Dispose();
            Inner.ConnectionString = "";
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(Inner.BeginTransaction());
        }
    }

    public sealed class OleDbTransaction : IDisposable
    {
        internal readonly SqliteTransaction Inner;

        internal OleDbTransaction(SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit() { Inner.Commit(); }

        public void Rollback() { Inner.Rollback(); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private readonly SqliteCommand _inner;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            _inner = new SqliteCommand(cmdText, connection.Inner);
        }

        public string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public OleDbTransaction Transaction
        {
            set { _inner.Transaction = value.Inner; }
        }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(_inner.ExecuteReader()); }

        public object ExecuteScalar() { return _inner.ExecuteScalar(); }

        public int ExecuteNonQuery() { return _inner.ExecuteNonQuery(); }

        public void Dispose() { _inner.Dispose(); }
    }

    public sealed class OleDbDataReader : IDisposable
    {
        private readonly SqliteDataReader _inner;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            _inner = inner;
        }

        public int FieldCount { get { return _inner.FieldCount; } }

        public object this[int ordinal] { get { return _inner[ordinal]; } }

        public string GetName(int ordinal) { return _inner.GetName(ordinal); }

        public Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }

        public bool Read() { return _inner.Read(); }

        public void Close() { _inner.Close(); }

        public void Dispose() { _inner.Dispose(); }
    }
}
