/*
 * Finds and rewrites secret values in SQL Server tables, one row at a time. Every public method
 * runs through WithConnection, which uses the connection and optional transaction passed in, or
 * else opens a fresh connection for each call. ShapeOf learns from INFORMATION_SCHEMA which
 * columns address a row and whether a tenant column exists, and caches that per table for the life
 * of the instance. The read methods return one candidate per matching row, each carrying a RowKey.
 * Replace and ReplaceHint take that RowKey back and must update exactly one row, or they throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.Utils.Windows.Implementation.Secrets
{
    /// <summary>
    /// Reads and writes secret columns in SQL Server, located from the schema rather than from a list
    /// of key columns.
    /// 
    /// A row is addressed by its primary key, and a table with no primary key falls back to an `ID`
    /// column.
    /// 
    /// The tenant is carried only when the table has a TENANTID column; otherwise every row is
    /// treated as tenant 1.
    /// </summary>
    public sealed class SqlRekeyTarget : ILegacyConversionTarget, IRekeyTarget, IHintBackfillTarget
    {
        private const string TENANT_COLUMN = "TENANTID";
        /// <summary>
        /// Compared with the first four bytes of a binary column to tell an envelope from any other
        /// value; it is kept as a hex literal so it can be placed directly in the SQL text.
        /// </summary>
        private const string ENVELOPE_MAGIC_HEX = "0x52494531"; // 'R','I','E','1'

        /// <summary>
        /// The primary key column names of a table, in key order. A table whose primary key is
        /// composite returns more than one.
        /// </summary>
        private const string PRIMARY_KEY_SQL = "SELECT kcu.COLUMN_NAME "
            + "FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc "
            + "JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE kcu ON tc.CONSTRAINT_NAME = kcu.CONSTRAINT_NAME AND tc.TABLE_NAME = kcu.TABLE_NAME "
            + "WHERE tc.CONSTRAINT_TYPE = 'PRIMARY KEY' AND tc.TABLE_NAME = @table "
            + "ORDER BY kcu.ORDINAL_POSITION";

        /// <summary>
        /// Used as the row key only when the primary key query returns no columns and the table has
        /// a column of this name.
        /// </summary>
        private const string FALLBACK_KEY_COLUMN = "ID";

        /// <summary>
        /// Filters by table and column name only, with no schema, so a column in a same-named table
        /// in any schema counts.
        /// </summary>
        private const string HAS_COLUMN_SQL = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column";

        /// <summary>
        /// Keyed by table name without regard to case; ShapeOf fills it and nothing removes
        /// entries.
        /// </summary>
        private readonly Dictionary<string, TableShape> _shapes = new Dictionary<string, TableShape>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Only one mode is set: a connection string for self-opened connections, or a supplied
        /// connection with a transaction that may be null.
        /// </summary>
        private readonly string _connectionString;
        private readonly SqlConnection _connection;
        private readonly SqlTransaction _transaction;

        public SqlRekeyTarget(string connectionString)
        {
            if (String.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("A connection string must be supplied.", "connectionString");
            }

            _connectionString = connectionString;
        }

        /// <summary>
        /// Operates within an existing connection and transaction.
        /// </summary>
        public SqlRekeyTarget(SqlConnection connection, SqlTransaction transaction)
        {
            _connection = connection ?? throw new ArgumentNullException("connection");
            // A null transaction is accepted; commands then run on the supplied connection without
            // one.
            _transaction = transaction;
        }

        public IReadOnlyList<RekeyCandidate> Candidates(SecretColumn column)
        {
            // Rows already in envelope form: text that starts with "v1.", or binary data whose
            // first four bytes equal the marker.
            return Select(column, EnvelopePredicate(column));
        }

        /// <summary>
        /// The values not yet in the envelope format: non-empty and not carrying the envelope marker.
        /// </summary>
        public IReadOnlyList<RekeyCandidate> LegacyCandidates(SecretColumn column)
        {
            return Select(column, LegacyPredicate(column));
        }

        private IReadOnlyList<RekeyCandidate> Select(SecretColumn column, string predicate)
        {
            return WithConnection(connection =>
            {
                TableShape shape = ShapeOf(connection, column.Table);

                // The projection order is key columns, then the tenant column if present, then the
                // value. For example, with keys A and B plus a tenant column, ordinals 0 and 1 are
                // keys, 2 is the tenant and 3 is the value.
                List<string> projection = shape.KeyColumns.Select(Quote).ToList();

                if (shape.HasTenant)
                {
                    projection.Add(Quote(TENANT_COLUMN));
                }

                projection.Add(Quote(column.Column));

                string sql = "SELECT " + String.Join(", ", projection) + " FROM " + Quote(column.Table) + " WHERE " + predicate;

                List<RekeyCandidate> results = new List<RekeyCandidate>();

                using (SqlCommand command = Command(connection, sql))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var key = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                        for (int k = 0; k < shape.KeyColumns.Count; k++)
                        {
                            key[shape.KeyColumns[k]] = reader.GetValue(k);
                        }

                        // The tenant sits at the ordinal right after the keys; a NULL tenant, or a
                        // table without a tenant column, gives tenant 1. Convert.ToInt32 accepts
                        // any numeric column type that fits.
                        int tenant = shape.HasTenant && !reader.IsDBNull(shape.KeyColumns.Count)
                            ? Convert.ToInt32(reader.GetValue(shape.KeyColumns.Count))
                            : 1;

                        // The value is always the last projected column, whatever the number of
                        // keys.
                        int valueOrdinal = projection.Count - 1;

                        if (column.IsBinary)
                        {
                            // Both predicates exclude NULL values, so the cast and GetString here
                            // do not meet DBNull. Binary candidates carry bytes and a null text;
                            // text candidates carry the reverse.
                            results.Add(new RekeyCandidate(column, new RowKey(key), tenant, null, (byte[])reader.GetValue(valueOrdinal)));
                        }
                        else
                        {
                            results.Add(new RekeyCandidate(column, new RowKey(key), tenant, reader.GetString(valueOrdinal), null));
                        }
                    }
                }

                return results;
            });
        }

        public void Replace(RekeyCandidate candidate, string text, byte[] bytes)
        {
            // The cast holds only for candidates built by this class, because Select and
            // HintCandidates are the only places that create a RowKey.
            RowKey key = (RowKey)candidate.RowKey;

            WithConnection(connection =>
            {
                List<string> predicate = new List<string>();
                int k = 0;

                // Parameters are named @k0, @k1 and so on. The same unmodified dictionary is
                // enumerated again when the values are bound, so each @kN pairs with the same
                // column.
                foreach (KeyValuePair<string, object> part in key.Values)
                {
                    predicate.Add(Quote(part.Key) + " = @k" + k);
                    k++;
                }

                string sql = "UPDATE " + Quote(candidate.Column.Table) + " SET " + Quote(candidate.Column.Column) + " = @value WHERE " + String.Join(" AND ", predicate);

                using (SqlCommand command = Command(connection, sql))
                {
                    k = 0;

                    foreach (KeyValuePair<string, object> part in key.Values)
                    {
                        // AddWithValue infers the SQL type from the CLR value read from that key
                        // column during the select.
                        command.Parameters.AddWithValue("@k" + k, part.Value);
                        k++;
                    }

                    if (candidate.IsBinary)
                    {
                        // A size of -1 declares varbinary(max), so envelopes of any length are
                        // sent whole.
                        command.Parameters.Add("@value", SqlDbType.VarBinary, -1).Value = bytes;
                    }
                    else
                    {
                        command.Parameters.Add("@value", SqlDbType.NVarChar, -1).Value = text;
                    }

                    int updated = command.ExecuteNonQuery();

                    // One row addressed by its full primary key. A count other than one means the
                    // addressing did not identify a row, and silently moving on would lose a key.
                    if (updated != 1)
                    {
                        throw new InvalidOperationException("Expected to update one row of " + candidate.Column.Key + " but updated " + updated + ".");
                    }
                }

                // The value is discarded; it exists only so the lambda fits WithConnection's Func
                // signature.
                return true;
            });
        }

        public IReadOnlyList<HintCandidate> HintCandidates(SecretHint hint)
        {
            return WithConnection(connection =>
            {
                TableShape shape = ShapeOf(connection, hint.Table);

                List<string> projection = shape.KeyColumns.Select(Quote).ToList();

                if (shape.HasTenant)
                {
                    projection.Add(Quote(TENANT_COLUMN));
                }

                projection.Add(Quote(hint.SecretColumn));
                projection.Add(Quote(hint.HintColumn));

                // Only rows whose secret column holds a "v1." ciphertext are returned; the hint
                // column may be NULL or filled.
                string sql = "SELECT " + String.Join(", ", projection) + " FROM " + Quote(hint.Table) + " WHERE " + Quote(hint.SecretColumn) + " LIKE N'v1.%'";

                List<HintCandidate> results = new List<HintCandidate>();

                using (SqlCommand command = Command(connection, sql))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var key = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

                        for (int k = 0; k < shape.KeyColumns.Count; k++)
                        {
                            key[shape.KeyColumns[k]] = reader.GetValue(k);
                        }

                        int tenant = shape.HasTenant && !reader.IsDBNull(shape.KeyColumns.Count)
                            ? Convert.ToInt32(reader.GetValue(shape.KeyColumns.Count))
                            : 1;

                        // The secret and hint are the last two projected columns. For one key
                        // column plus a tenant column, the count is 4, so the secret is at 2 and
                        // the hint at 3.
                        int secretOrdinal = projection.Count - 2;

                        // A NULL hint is reported as an empty string.
                        string stored = reader.IsDBNull(secretOrdinal + 1) ? String.Empty : reader.GetString(secretOrdinal + 1);

                        results.Add(new HintCandidate(hint, new RowKey(key), tenant, reader.GetString(secretOrdinal), stored));
                    }
                }

                return results;
            });
        }

        public void ReplaceHint(HintCandidate candidate, string hint)
        {
            RowKey key = (RowKey)candidate.RowKey;

            WithConnection(connection =>
            {
                List<string> predicate = new List<string>();
                int k = 0;

                foreach (KeyValuePair<string, object> part in key.Values)
                {
                    predicate.Add(Quote(part.Key) + " = @k" + k);
                    k++;
                }

                string sql = "UPDATE " + Quote(candidate.Hint.Table) + " SET " + Quote(candidate.Hint.HintColumn) + " = @value WHERE " + String.Join(" AND ", predicate);

                using (SqlCommand command = Command(connection, sql))
                {
                    k = 0;

                    foreach (KeyValuePair<string, object> part in key.Values)
                    {
                        command.Parameters.AddWithValue("@k" + k, part.Value);
                        k++;
                    }

                    // A null hint is written as an empty string, never as NULL.
                    command.Parameters.Add("@value", SqlDbType.NVarChar, -1).Value = hint ?? String.Empty;

                    int updated = command.ExecuteNonQuery();

                    if (updated != 1)
                    {
                        throw new InvalidOperationException("Expected to update one hint row of " + candidate.Hint.Key + ".");
                    }
                }

                return true;
            });
        }

        private static string EnvelopePredicate(SecretColumn column)
        {
            string col = Quote(column.Column);

            return column.IsBinary
                ? col + " IS NOT NULL AND SUBSTRING(" + col + ", 1, 4) = " + ENVELOPE_MAGIC_HEX
                : col + " LIKE N'v1.%'";
        }

        private static string LegacyPredicate(SecretColumn column)
        {
            string col = Quote(column.Column);

            return column.IsBinary
                ? col + " IS NOT NULL AND DATALENGTH(" + col + ") > 0 AND SUBSTRING(" + col + ", 1, 4) <> " + ENVELOPE_MAGIC_HEX
                : col + " IS NOT NULL AND " + col + " <> N'' AND " + col + " NOT LIKE N'v1.%'";
        }

        private TableShape ShapeOf(SqlConnection connection, string table)
        {
            // A cache hit skips both schema queries.
            if (_shapes.TryGetValue(table, out TableShape cached))
            {
                return cached;
            }

            List<string> keyColumns = new List<string>();

            using (SqlCommand command = Command(connection, PRIMARY_KEY_SQL))
            {
                command.Parameters.AddWithValue("@table", table);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        keyColumns.Add(reader.GetString(0));
                    }
                }
            }

            if (keyColumns.Count == 0 && HasColumn(connection, table, FALLBACK_KEY_COLUMN))
            {
                keyColumns.Add(FALLBACK_KEY_COLUMN);
            }

            if (keyColumns.Count == 0)
            {
                // The exception is thrown before anything is cached, so each later call for the
                // same table runs the schema queries again and throws again.
                throw new InvalidOperationException("Table " + table + " has neither a primary key nor an ID column; its secrets cannot be re-keyed row by row.");
            }

            bool hasTenant = HasColumn(connection, table, TENANT_COLUMN);

            TableShape shape = new TableShape(keyColumns, hasTenant);

            _shapes[table] = shape;

            return shape;
        }

        private bool HasColumn(SqlConnection connection, string table, string column)
        {
            using (SqlCommand command = Command(connection, HAS_COLUMN_SQL))
            {
                command.Parameters.AddWithValue("@table", table);
                command.Parameters.AddWithValue("@column", column);

                // COUNT(*) returns an int, so the unboxing cast matches the scalar's type.
                return (int)command.ExecuteScalar() > 0;
            }
        }

        /// <summary>
        /// Runs on the supplied connection, or opens and closes its own.
        /// </summary>
        private T WithConnection<T>(Func<SqlConnection, T> action)
        {
            // A supplied connection is used as it is and is neither opened nor closed here, so the
            // caller must open it first.
            if (_connection != null)
            {
                return action(_connection);
            }

            using (SqlConnection connection = new SqlConnection(_connectionString))
            {
                connection.Open();

                return action(connection);
            }
        }

        private SqlCommand Command(SqlConnection connection, string sql)
        {
            // The transaction is attached only to commands on the supplied connection; self-opened
            // connections run without one.
            return _transaction != null && connection == _connection
                ? new SqlCommand(sql, connection, _transaction)
                : new SqlCommand(sql, connection);
        }

        private static string Quote(string identifier)
        {
            // Wraps the name in brackets and doubles any "]", because identifiers cannot be passed
            // as parameters. For example, a]b becomes [a]]b].
            return "[" + identifier.Replace("]", "]]") + "]";
        }

        private sealed class TableShape
        {
            public TableShape(IReadOnlyList<string> keyColumns, bool hasTenant)
            {
                KeyColumns = keyColumns;
                HasTenant = hasTenant;
            }

            public IReadOnlyList<string> KeyColumns { get; }
            public bool HasTenant { get; }
        }

        /// <summary>
        /// Holds the column-to-value map that addresses one row; maps built by this class compare
        /// column names without regard to case.
        /// </summary>
        public sealed class RowKey
        {
            public RowKey(IReadOnlyDictionary<string, object> values)
            {
                Values = values;
            }

            public IReadOnlyDictionary<string, object> Values { get; }

            public override string ToString()
            {
                // Renders as, for example, "ID=42", or "A=1, B=2" for a composite key.
                return String.Join(", ", Values.Select(part => part.Key + "=" + part.Value));
            }
        }
    }
}
