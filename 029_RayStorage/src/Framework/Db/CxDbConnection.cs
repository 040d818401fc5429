using System;
using System.Data;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Framework.Db
{
    /// <summary>
    /// The database kinds a connection can be created for.
    /// </summary>
    public enum NxDataProviderType
    {
        SQLite
    }

    /// <summary>
    /// Work done inside one transaction of a connection.
    /// </summary>
    public delegate void DxTransactionAction(CxDbConnection connection, object parameter);

    /// <summary>
    /// An open database connection with the few calls the ray storage makes on it.
    /// </summary>
    public class CxDbConnection : IDisposable
    {
        private readonly DbConnection connection;

        private CxDbConnection(DbConnection connection)
        {
            this.connection = connection;
            connection.Open();
        }

        /// <summary>
        /// The provider's own connection, open.
        /// </summary>
        public DbConnection Connection
        {
            get { return connection; }
        }

        public static CxDbConnection Create(NxDataProviderType providerType, string connectionString)
        {
            switch (providerType)
            {
                case NxDataProviderType.SQLite:
                    // the file path as the system writes it (backslashes of Windows paths become separators elsewhere)
                    var builder = new SqliteConnectionStringBuilder(connectionString);
                    builder.DataSource = builder.DataSource.Replace('\\', System.IO.Path.DirectorySeparatorChar);
                    return new CxDbConnection(new SqliteConnection(builder.ToString()));
                default:
                    throw new NotSupportedException(providerType.ToString());
            }
        }

        private DbCommand CreateCommand(string sql)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = sql;
            return command;
        }

        /// <summary>
        /// Runs a statement that returns no rows; returns the number of rows changed.
        /// </summary>
        public int ExecuteCommand(string sql)
        {
            using (DbCommand command = CreateCommand(sql))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Fills the table with the rows of the query.
        /// </summary>
        public void GetQueryResult(DataTable table, string sql)
        {
            using (DbCommand command = CreateCommand(sql))
            using (DbDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }
        }

        /// <summary>
        /// Runs the action in a transaction: committed when it returns, rolled back when it throws.
        /// The transaction is opened in SQL, so every command run on the connection inside the
        /// action takes part in it.
        /// </summary>
        public void ExecuteInTransaction(DxTransactionAction action, object parameter = null)
        {
            ExecuteCommand("BEGIN");
            try
            {
                action(this, parameter);
                ExecuteCommand("COMMIT");
            }
            catch
            {
                ExecuteCommand("ROLLBACK");
                throw;
            }
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
