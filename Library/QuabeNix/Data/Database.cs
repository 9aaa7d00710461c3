namespace QuabeNix.Data
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Data.Sqlite;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// One connection to the database, its own: not pooled, as the pool may hand one connection to two threads at once
    /// (their transactions then nest). Statements name their arguments @0, @1 and so on.
    /// </summary>
    public sealed class Database : IDisposable
    {
        private readonly SqliteConnection _connection;
        private readonly bool _readOnly;
        private SqliteTransaction _transaction;

        internal Database([NotNull] string fileName, bool readOnly)
        {
            _readOnly = readOnly;
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fileName, DefaultTimeout = 60, Pooling = false }.ToString());
            _connection.Open();
        }

        [NotNull]
        public Transaction BeginTransaction()
        {
            _transaction = _connection.BeginTransaction(deferred: _readOnly);
            return new Transaction(this, _transaction);
        }

        public int Execute([NotNull] string sql, params object[] args)
        {
            using (var command = CreateCommand(sql, args))
            {
                return command.ExecuteNonQuery();
            }
        }

        [CanBeNull]
        public object ExecuteScalar([NotNull] string sql, params object[] args)
        {
            using (var command = CreateCommand(sql, args))
            {
                var value = command.ExecuteScalar();
                return value is DBNull ? null : value;
            }
        }

        /// <summary>
        /// The rows of a query, each a map of column name (any case) to value; SQL null is null.
        /// </summary>
        [NotNull]
        public List<Dictionary<string, object>> Query([NotNull] string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var command = CreateCommand(sql, args))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }

                    rows.Add(row);
                }
            }

            return rows;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        internal void EndTransaction()
        {
            _transaction = null;
        }

        private SqliteCommand CreateCommand(string sql, object[] args)
        {
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            command.Transaction = _transaction;
            for (var i = 0; i < (args ?? new object[0]).Length; i++)
            {
                command.Parameters.AddWithValue("@" + i, ToDatabaseValue(args[i]));
            }

            return command;
        }

        private static object ToDatabaseValue([CanBeNull] object value)
        {
            if (value == null)
            {
                return DBNull.Value;
            }

            if (value is Error)
            {
                return ((Error)value).Serialize() ?? (object)DBNull.Value;
            }

            if (value is Enum || value is Version || value is Guid || value is TimeSpan)
            {
                return value.ToString();
            }

            return value is IConvertible ? value : value.ToString();
        }
    }

    public sealed class Transaction : IDisposable
    {
        private readonly Database _database;
        private readonly SqliteTransaction _transaction;

        internal Transaction([NotNull] Database database, [NotNull] SqliteTransaction transaction)
        {
            _database = database;
            _transaction = transaction;
        }

        public void Commit()
        {
            _transaction.Commit();
        }

        public void Dispose()
        {
            _transaction.Dispose();
            _database.EndTransaction();
        }
    }
}
