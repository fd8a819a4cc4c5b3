// Stands in for SQL Server: one client connection of the stand-in. It answers PRELOGIN and
// LOGIN7, runs SQL batches, RPCs (sp_executesql, sp_prepare/sp_prepexec/sp_execute, ODBC's sp_tables/sp_columns) and
// transaction-manager requests against a PostgreSQL connection, and sends the results back as
// TDS tokens, with PostgreSQL's errors under the SQL Server numbers the code tests.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;

namespace SqlServer
{
    /// <summary>
    /// Serves one TCP client from PRELOGIN to disconnect. Run requires PreLogin and Login to
    /// succeed first, then answers each SQL batch, RPC or transaction-manager message by rewriting
    /// its SQL with SqlRewriter and running it on a single PostgreSQL connection, which is swapped
    /// when the database changes. DONE tokens wait in _pendingDone until the next token decides
    /// their more bit, and _failed, cleared per request, adds the error bit to what follows. SQL
    /// Server's nested transactions map onto one NpgsqlTransaction, with _tranCount as the nesting
    /// count and a savepoint around each statement. Identifier spellings and identity columns are
    /// cached on the shared TdsServer.
    /// </summary>
    internal sealed class Session : IRewriteContext
    {
        /// <summary>SQLSERVER_TRACE=1 logs each statement and what PostgreSQL is given.</summary>
        private static readonly bool Trace = Environment.GetEnvironmentVariable("SQLSERVER_TRACE") == "1";
        private static int _lastProcessId = 50;
        private static long _lastTransaction;

        private readonly TdsServer _server;
        private readonly TcpClient _client;
        private readonly int _processId = Interlocked.Increment(ref _lastProcessId);
        private readonly Dictionary<int, string> _preparedStatements = new Dictionary<int, string>();
        private TdsChannel _channel;
        private TdsTokens _tokens;
        private NpgsqlConnection _pg;
        private NpgsqlTransaction _tx;
        private int _tranCount;
        private long _descriptor;
        private string _database;
        private string _loginDatabase;
        private bool _noCount;
        private bool _mars;
        private bool _failed;
        private (byte Token, ushort Status, ushort Command, long Count)? _pendingDone;

        public Session(TdsServer server, TcpClient client)
        {
            _server = server;
            _client = client;
        }

        private System.Collections.Concurrent.ConcurrentDictionary<string, string> Spellings => _server.Spellings[_database.ToLowerInvariant()];

        public decimal? LastIdentity { get; private set; }
        public long LastRowCount { get; private set; }
        public int TransactionCount => _tranCount;
        public int ProcessId => _processId;
        public string Version => "Microsoft SQL Server " + TdsServer.ProductVersion + " (stand-in on " + (_pg?.PostgreSqlVersion?.ToString() ?? "PostgreSQL") + ")";

        public void Run()
        {
            try
            {
                _channel = new TdsChannel(_client.GetStream());
                _tokens = new TdsTokens(_channel);
                if (!PreLogin() || !Login())
                {
                    return;
                }
                while (_channel.Read(out byte type, out byte status, out byte[] payload))
                {
                    if ((status & (TdsChannel.StatusResetConnection | TdsChannel.StatusResetConnectionSkipTran)) != 0)
                    {
                        Reset((status & TdsChannel.StatusResetConnectionSkipTran) != 0);
                    }
                    _channel.Begin(TdsChannel.Reply);
                    _failed = false;
                    switch (type)
                    {
                        case TdsChannel.SqlBatch: Batch(payload); break;
                        case TdsChannel.Rpc: Rpc(payload); break;
                        case TdsChannel.TransactionManager: TransactionRequest(payload); break;
                        case TdsChannel.Attention: _tokens.DoneToken(TdsTokens.Done, TdsTokens.DoneAttention, 0, 0); break;
                        default: return;
                    }
                    _channel.End();
                }
            }
            catch (IOException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("SQL Server stand-in: session " + _processId + " ended: " + e);
            }
            finally
            {
                _tx?.Dispose();
                _pg?.Dispose();
                _client.Dispose();
            }
        }

        // ---- login --------------------------------------------------------------------------

        private bool PreLogin()
        {
            if (!_channel.Read(out byte type, out _, out byte[] payload) || type != TdsChannel.PreLogin)
            {
                return false;
            }
            byte encryption = 2;
            bool mars = false;
            for (int i = 0; payload[i] != 0xFF; i += 5)
            {
                int at = (payload[i + 1] << 8) | payload[i + 2];
                if (payload[i] == 1) encryption = payload[at];
                if (payload[i] == 4 && payload[i + 4] > 0) mars = payload[at] == 1;
            }
            // A client that asks for encryption (Encrypt=true) gets TLS for the whole
            // connection; any other is told that encryption is not supported.
            bool tls = encryption == 1 || encryption == 3;
            // Answering 2 to a client that sent ENCRYPT_OFF (0) leaves the LOGIN7 packet
            // unencrypted, whereas SQL Server with a certificate answers OFF and still encrypts
            // the login packet alone.
            var options = new List<(byte Token, byte[] Data)>
            {
                (0, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }),
                (1, new[] { tls ? (byte)1 : (byte)2 }),
                (2, new byte[] { 0 }),
                (3, new byte[0]),
                (4, new[] { mars ? (byte)1 : (byte)0 }),
            };
            var reply = new List<byte>();
            int offset = options.Count * 5 + 1;
            foreach (var option in options)
            {
                reply.AddRange(new[] { option.Token, (byte)(offset >> 8), (byte)offset, (byte)(option.Data.Length >> 8), (byte)option.Data.Length });
                offset += option.Data.Length;
            }
            reply.Add(0xFF);
            foreach (var option in options) reply.AddRange(option.Data);
            _channel.Begin(TdsChannel.Reply);
            _channel.Write(reply.ToArray(), 0, reply.Count);
            _channel.End();
            if (tls)
            {
                _channel.StartTls();
            }
            _mars = mars;
            return true;
        }

        private bool Login()
        {
            if (!_channel.Read(out byte type, out _, out byte[] payload) || type != TdsChannel.Login7)
            {
                return false;
            }
            var login = new TdsReader(payload);
            int packetSize = BitConverter.ToInt32(payload, 8);
            string user = login.LoginField(40);
            string database = login.LoginField(68);
            _channel.Begin(TdsChannel.Reply);
            if ((payload[25] & 0x80) != 0)
            {
                _tokens.Error(18452, 1, 14, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
                _tokens.DoneToken(TdsTokens.Done, TdsTokens.DoneError, 0, 0);
                _channel.End();
                return false;
            }
            _database = _loginDatabase = string.IsNullOrEmpty(database) ? "master" : database;
            try
            {
                _pg = OpenDatabase(_database);
            }
            catch (PostgresException e) when (e.SqlState == "3D000")
            {
                _tokens.Error(4060, 1, 11, "Cannot open database \"" + _database + "\" requested by the login. The login failed.");
                _tokens.Error(18456, 1, 14, "Login failed for user '" + user + "'.");
                _tokens.DoneToken(TdsTokens.Done, TdsTokens.DoneError, 0, 0);
                _channel.End();
                return false;
            }
            _tokens.EnvChange(1, _database, "master");
            _tokens.Error(5701, 2, 0, "Changed database context to '" + _database + "'.", true);
            _tokens.EnvChange(2, "us_english", "");
            _tokens.EnvChange(7, TdsTokens.Collation, new byte[0]);
            _tokens.LoginAck("Microsoft SQL Server", 16, 0, 1000);
            int size = packetSize >= 512 && packetSize <= 32767 ? packetSize : 4096;
            _tokens.EnvChange(4, size.ToString(CultureInfo.InvariantCulture), "4096");
            _tokens.DoneToken(TdsTokens.Done, 0, 0, 0);
            _channel.End();
            _channel.PacketSize = size;
            // SqlClient starts SMP for MARS once the login has been acknowledged.
            _channel.Mars = _mars;
            return true;
        }

        /// <summary>master is made on first use; any other database must have been created.</summary>
        private NpgsqlConnection OpenDatabase(string database)
        {
            string name = database.ToLowerInvariant();
            try
            {
                return _server.Open(name);
            }
            catch (PostgresException e) when (e.SqlState == "3D000" && name == "master")
            {
                using (var postgres = new NpgsqlConnection(_server.ConnectionString("postgres")))
                using (var create = new NpgsqlCommand("CREATE DATABASE master", postgres))
                {
                    postgres.Open();
                    create.ExecuteNonQuery();
                }
                return _server.Open(name);
            }
        }

        private void Reset(bool keepTransaction)
        {
            if (!keepTransaction && _tx != null)
            {
                _tx.Rollback();
                _tx.Dispose();
                _tx = null;
                _tranCount = 0;
            }
            _noCount = false;
            _preparedStatements.Clear();
            if (_database != _loginDatabase && _tx == null)
            {
                _pg.Dispose();
                _pg = OpenDatabase(_loginDatabase);
                _database = _loginDatabase;
            }
        }

        // ---- requests -----------------------------------------------------------------------

        private void Batch(byte[] payload)
        {
            var reader = new TdsReader(payload);
            reader.AllHeaders();
            string sql = reader.Chars((payload.Length - reader.Position) / 2);
            Execute(sql, null, TdsTokens.Done);
            if (_pendingDone.HasValue)
            {
                FlushDone(false);
            }
            else
            {
                _tokens.DoneToken(TdsTokens.Done, _failed ? TdsTokens.DoneError : (ushort)0, 0, 0);
            }
        }

        private void Rpc(byte[] payload)
        {
            var reader = new TdsReader(payload);
            reader.AllHeaders();
            while (!reader.AtEnd)
            {
                ushort nameLength = reader.UShort();
                int procId = 0;
                string name = null;
                if (nameLength == 0xFFFF)
                {
                    procId = reader.UShort();
                }
                else
                {
                    name = reader.Chars(nameLength);
                }
                reader.UShort();
                var parameters = new List<RpcParameter>();
                string unreadable = null;
                try
                {
                    while (!reader.AtEnd)
                    {
                        byte next = payload[reader.Position];
                        if (next == 0xFF || next == 0x80)
                        {
                            reader.Position++;
                            break;
                        }
                        parameters.Add(reader.Parameter());
                    }
                }
                catch (NotSupportedException e)
                {
                    unreadable = e.Message;
                    reader.Position = payload.Length;
                }
                _failed = false;
                (ushort Ordinal, string Name, int Value)? handle = null;
                if (unreadable != null)
                {
                    Error(8009, unreadable);
                }
                else
                {
                    handle = Procedure(procId, name, parameters);
                }
                FlushDone(true);
                _tokens.ReturnStatus(_failed ? -6 : 0);
                if (handle.HasValue)
                {
                    _tokens.ReturnValue(handle.Value.Ordinal, handle.Value.Name, handle.Value.Value);
                }
                ushort status = (ushort)((_failed ? TdsTokens.DoneError : 0) | (reader.AtEnd ? 0 : TdsTokens.DoneMore));
                _tokens.DoneToken(TdsTokens.DoneProc, status, 0, 0);
            }
        }

        /// <summary>Runs one RPC; returns the handle output parameter of sp_prepare/sp_prepexec.</summary>
        private (ushort, string, int)? Procedure(int procId, string name, List<RpcParameter> parameters)
        {
            string proc = name?.ToLowerInvariant();
            if (proc != null && proc.StartsWith("sys.", StringComparison.Ordinal)) proc = proc.Substring(4);
            // Among TDS's numbered procedures only 10, 11, 12, 13 and 15 are served here. The
            // server-cursor ids 1 to 9 and sp_prepexecrpc (14), which SQL Server runs, end in
            // error 2812.
            if (procId == 10 || proc == "sp_executesql")
            {
                Execute(parameters[0].Value as string ?? "", Named(parameters, 2, parameters[1].Value as string), TdsTokens.DoneInProc);
                return null;
            }
            if (procId == 11 || procId == 13 || proc == "sp_prepare" || proc == "sp_prepexec")
            {
                int handle = _preparedStatements.Count + 1;
                while (_preparedStatements.ContainsKey(handle)) handle++;
                _preparedStatements[handle] = parameters[2].Value as string ?? "";
                if (procId == 13 || proc == "sp_prepexec")
                {
                    Execute(_preparedStatements[handle], Named(parameters, 3, parameters[1].Value as string), TdsTokens.DoneInProc);
                }
                return (0, parameters[0].Name, handle);
            }
            if (procId == 12 || proc == "sp_execute")
            {
                if (_preparedStatements.TryGetValue(Convert.ToInt32(parameters[0].Value, CultureInfo.InvariantCulture), out string sql))
                {
                    Execute(sql, Named(parameters, 1), TdsTokens.DoneInProc);
                }
                else
                {
                    Error(8179, "Could not find prepared statement with handle " + parameters[0].Value + ".");
                }
                return null;
            }
            if (procId == 15 || proc == "sp_unprepare")
            {
                _preparedStatements.Remove(Convert.ToInt32(parameters[0].Value, CultureInfo.InvariantCulture));
                return null;
            }
            if (proc == "sp_tables" || proc == "sp_columns")
            {
                // ODBC's SQLTables and SQLColumns, as FreeTDS sends them; a restriction left out or null matches all.
                var named = Named(parameters, 0);
                foreach (string restriction in new[] { "table_name", "table_owner", "table_type", "column_name" })
                {
                    named.TryGetValue(restriction, out var given);
                    named[restriction] = new RpcParameter { Name = "@" + restriction, DbType = NpgsqlTypes.NpgsqlDbType.Text, Value = given?.Value ?? DBNull.Value };
                }
                Execute(proc == "sp_tables" ? TablesCatalogue : ColumnsCatalogue, named, TdsTokens.DoneInProc);
                return null;
            }
            // Only sp_executesql, the prepare/execute family, sp_tables and sp_columns exist here.
            // Every other procedure, system or user, fails with 2812, where SQL Server would run
            // it if it exists.
            Error(2812, "Could not find stored procedure '" + (name ?? procId.ToString(CultureInfo.InvariantCulture)) + "'.");
            return null;
        }

        private const string Matches = "(@{0} IS NULL OR @{0} = '%' OR {1} = @{0})";

        /// <summary>A table's or column's name as its CREATE statement spelled it.</summary>
        private const string Spelled = "COALESCE((SELECT S.SPELLING FROM sys.spellings S WHERE S.NAME = T.{0}), T.{0}) AS {0}";

        /// <summary>sp_tables' result: tables and views, of the types asked for (a list such as 'TABLE','VIEW').</summary>
        private static readonly string TablesCatalogue =
            "SELECT TABLE_CATALOG AS TABLE_QUALIFIER, TABLE_SCHEMA AS TABLE_OWNER, " + string.Format(Spelled, "TABLE_NAME") + ", T.TYPE AS TABLE_TYPE, CAST(NULL AS NVARCHAR(254)) AS REMARKS FROM " +
            "(SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, CASE TABLE_TYPE WHEN 'VIEW' THEN 'VIEW' ELSE 'TABLE' END AS TYPE FROM INFORMATION_SCHEMA.TABLES) T WHERE " +
            string.Format(Matches, "table_name", "TABLE_NAME") + " AND " + string.Format(Matches, "table_owner", "TABLE_SCHEMA") +
            " AND (@table_type IS NULL OR POSITION(T.TYPE IN @table_type) > 0) ORDER BY 4, 2, 3";

        /// <summary>sp_columns' result (its 19 columns), with the ODBC type of each column's SQL Server type.</summary>
        private static readonly string ColumnsCatalogue =
            "SELECT TABLE_CATALOG AS TABLE_QUALIFIER, TABLE_SCHEMA AS TABLE_OWNER, " + string.Format(Spelled, "TABLE_NAME") + ", " + string.Format(Spelled, "COLUMN_NAME") + ", T.ODBC AS DATA_TYPE, DATA_TYPE AS TYPE_NAME, " +
            "COALESCE(CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION) AS PRECISION, COALESCE(CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION) AS LENGTH, " +
            "CAST(NUMERIC_SCALE AS SMALLINT) AS SCALE, CAST(10 AS SMALLINT) AS RADIX, CAST(CASE IS_NULLABLE WHEN 'YES' THEN 1 ELSE 0 END AS SMALLINT) AS NULLABLE, " +
            "CAST(NULL AS NVARCHAR(254)) AS REMARKS, COLUMN_DEFAULT AS COLUMN_DEF, T.ODBC AS SQL_DATA_TYPE, CAST(NULL AS SMALLINT) AS SQL_DATETIME_SUB, " +
            "CHARACTER_MAXIMUM_LENGTH * 2 AS CHAR_OCTET_LENGTH, ORDINAL_POSITION, IS_NULLABLE, CAST(0 AS SMALLINT) AS SS_DATA_TYPE " +
            "FROM (SELECT *, CAST(CASE DATA_TYPE WHEN 'int' THEN 4 WHEN 'bigint' THEN -5 WHEN 'smallint' THEN 5 " +
            "WHEN 'bit' THEN -7 WHEN 'nchar' THEN -8 WHEN 'datetime' THEN 11 WHEN 'datetime2' THEN 11 WHEN 'uniqueidentifier' THEN -11 WHEN 'varbinary' THEN -3 " +
            "WHEN 'float' THEN 6 WHEN 'real' THEN 7 WHEN 'decimal' THEN 3 ELSE -9 END AS SMALLINT) AS ODBC FROM INFORMATION_SCHEMA.COLUMNS) T WHERE " +
            string.Format(Matches, "table_name", "TABLE_NAME") + " AND " + string.Format(Matches, "table_owner", "TABLE_SCHEMA") + " AND " +
            string.Format(Matches, "column_name", "COLUMN_NAME") + " ORDER BY 2, 3, 17";

        /// <summary>An unnamed value (as ODBC drivers send them) takes the name declared at its position.</summary>
        private static Dictionary<string, RpcParameter> Named(List<RpcParameter> parameters, int from, string declaration = null)
        {
            var named = new Dictionary<string, RpcParameter>(StringComparer.OrdinalIgnoreCase);
            var declared = Regex.Matches(declaration ?? "", @"@([\w@#$]+)").Select(m => m.Groups[1].Value).ToList();
            int position = 0;
            foreach (var p in parameters.Skip(from))
            {
                string name = p.Name.TrimStart('@');
                named[name.Length == 0 && position < declared.Count ? declared[position] : name] = p;
                position++;
            }
            return named;
        }

        /// <summary>TM_BEGIN_XACT, TM_COMMIT_XACT, TM_ROLLBACK_XACT and TM_SAVE_XACT.</summary>
        private void TransactionRequest(byte[] payload)
        {
            var reader = new TdsReader(payload);
            reader.AllHeaders();
            ushort request = reader.UShort();
            try
            {
                switch (request)
                {
                    case 5:
                        byte isolation = reader.Byte();
                        reader.BVarChar();
                        Begin(Isolation(isolation));
                        break;
                    case 7:
                    case 8:
                        string name = reader.BVarChar();
                        bool beginAgain = !reader.AtEnd && (reader.Byte() & 1) != 0;
                        if (request == 7) Commit(true);
                        else Rollback(name.Length == 0 ? null : name);
                        if (beginAgain) Begin(Isolation(reader.Byte()));
                        break;
                    case 9:
                        _tx.Save(reader.BVarChar());
                        break;
                    default:
                        Error(8525, "Distributed transactions are not supported by the SQL Server stand-in.");
                        break;
                }
            }
            catch (PostgresException e)
            {
                PostgresError(e);
            }
            FlushDone(true);
            _tokens.DoneToken(TdsTokens.Done, _failed ? TdsTokens.DoneError : (ushort)0, 0, 0);
        }

        private static IsolationLevel Isolation(byte level)
        {
            // Snapshot (5) runs as PostgreSQL's repeatable read. Read uncommitted (1) behaves as
            // read committed, since PostgreSQL treats READ UNCOMMITTED as READ COMMITTED. SQL
            // Server gives both levels their own behaviour.
            switch (level)
            {
                case 1: return IsolationLevel.ReadUncommitted;
                case 3:
                case 5: return IsolationLevel.RepeatableRead;
                case 4: return IsolationLevel.Serializable;
                default: return IsolationLevel.ReadCommitted;
            }
        }

        private void Begin(IsolationLevel level)
        {
            if (_tranCount++ > 0)
            {
                return;
            }
            _tx = _pg.BeginTransaction(level);
            _descriptor = Interlocked.Increment(ref _lastTransaction);
            FlushDone(true);
            _tokens.EnvChange(8, BitConverter.GetBytes(_descriptor), new byte[0]);
        }

        private void Commit(bool all)
        {
            if (_tranCount == 0)
            {
                Error(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                return;
            }
            if (--_tranCount > 0 && !all)
            {
                return;
            }
            _tranCount = 0;
            _tx.Commit();
            EndTransaction(9);
        }

        private void Rollback(string savepoint)
        {
            if (_tranCount == 0)
            {
                Error(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                return;
            }
            // Any name is taken as a savepoint, since Begin records no transaction name. In SQL
            // Server, ROLLBACK TRANSACTION with the outermost BEGIN TRANSACTION's name rolls back
            // the whole transaction. Here it goes to PostgreSQL as ROLLBACK TO a savepoint of that
            // name.
            if (savepoint != null)
            {
                _tx.Rollback(savepoint);
                return;
            }
            _tranCount = 0;
            _tx.Rollback();
            EndTransaction(10);
        }

        private void EndTransaction(byte change)
        {
            _tx.Dispose();
            _tx = null;
            FlushDone(true);
            _tokens.EnvChange(change, new byte[0], BitConverter.GetBytes(_descriptor));
        }

        // ---- statements ---------------------------------------------------------------------

        /// <summary>Runs the statements of a batch in turn; the first error ends the batch.</summary>
        private void Execute(string sql, Dictionary<string, RpcParameter> parameters, byte doneToken)
        {
            List<List<Token>> statements;
            try
            {
                statements = SqlRewriter.Split(sql);
            }
            catch (FormatException e)
            {
                Error(105, e.Message);
                return;
            }
            if (!Statements(statements, parameters, doneToken))
            {
                QueueDone(doneToken, TdsTokens.DoneError, 0, 0);
            }
        }

        /// <summary>Runs statements in turn; IF cond statement [ELSE statement], where a statement
        /// may be a BEGIN ... END block, runs the branch that the condition picks.</summary>
        private bool Statements(List<List<Token>> statements, Dictionary<string, RpcParameter> parameters, byte doneToken)
        {
            for (int n = 0; n < statements.Count; n++)
            {
                var tokens = statements[n];
                if (!tokens[0].Is("IF"))
                {
                    if (!Statement(tokens, parameters, doneToken)) return false;
                    continue;
                }
                int at = SqlRewriter.ConditionEnd(tokens);
                var then = Body(statements, ref n, tokens.GetRange(at, tokens.Count - at), out var rest);
                var otherwise = new List<List<Token>>();
                if (rest.Count > 0 && rest[0].Is("ELSE"))
                {
                    otherwise = Body(statements, ref n, rest.GetRange(1, rest.Count - 1), out rest);
                }
                if (then == null || otherwise == null || rest.Count > 0)
                {
                    Error(102, "Incorrect syntax near 'IF'.");
                    return false;
                }
                bool? holds = Condition(tokens.GetRange(1, at - 1), parameters);
                if (holds == null || !Statements(holds.Value ? then : otherwise, parameters, doneToken)) return false;
            }
            return true;
        }

        /// <summary>The statements of one branch starting at <paramref name="head"/>: a BEGIN ...
        /// END block (which may take in the following statements) or one statement up to ELSE.</summary>
        private static List<List<Token>> Body(List<List<Token>> statements, ref int n, List<Token> head, out List<Token> rest)
        {
            bool block = head.Count > 0 && head[0].Is("BEGIN") && !(head.Count > 1 && (head[1].Is("TRAN") || head[1].Is("TRANSACTION")));
            var body = new List<List<Token>>();
            var part = block ? head.GetRange(1, head.Count - 1) : head;
            int depth = block ? 1 : 0;
            rest = new List<Token>();
            for (int m = n; ; part = statements[++m])
            {
                for (int i = 0; i < part.Count; i++)
                {
                    bool begin = part[i].Is("BEGIN") && !(i + 1 < part.Count && (part[i + 1].Is("TRAN") || part[i + 1].Is("TRANSACTION")));
                    if (part[i].Is("CASE") || begin) depth++;
                    else if (part[i].Is("END")) depth--;
                    if ((block && depth == 0) || (!block && depth == 0 && part[i].Is("ELSE")))
                    {
                        if (i > 0) body.Add(part.GetRange(0, i));
                        rest = part.GetRange(i + (block ? 1 : 0), part.Count - i - (block ? 1 : 0));
                        n = m;
                        return body;
                    }
                }
                if (part.Count > 0) body.Add(part);
                if (!block)
                {
                    n = m;
                    return body;
                }
                if (m + 1 == statements.Count) return null;
            }
        }

        /// <summary>Evaluates the condition of an IF on PostgreSQL; null after an error.</summary>
        private bool? Condition(List<Token> condition, Dictionary<string, RpcParameter> parameters)
        {
            var tokens = SqlRewriter.Tokenize("SELECT CASE WHEN");
            tokens.AddRange(condition);
            tokens.AddRange(SqlRewriter.Tokenize("THEN 1 ELSE 0 END"));
            try
            {
                var s = SqlRewriter.Rewrite(tokens, this);
                using (var command = new NpgsqlCommand(s.Sql, _pg, _tx))
                {
                    if (!Bind(command, s, parameters)) return null;
                    return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture) == 1;
                }
            }
            catch (Exception e) when (e is NotSupportedException || e is FormatException || e is ArgumentException)
            {
                Error(102, e.Message);
                return null;
            }
            catch (PostgresException e)
            {
                PostgresError(e);
                return null;
            }
        }

        private bool Bind(NpgsqlCommand command, Statement s, Dictionary<string, RpcParameter> parameters)
        {
            foreach (string name in s.Parameters)
            {
                if (parameters == null || !parameters.TryGetValue(name, out var p))
                {
                    Error(137, "Must declare the scalar variable \"@" + name + "\".");
                    return false;
                }
                command.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = p.DbType, Value = p.Value });
            }
            return true;
        }

        private bool Statement(List<Token> tokens, Dictionary<string, RpcParameter> parameters, byte doneToken)
        {
            Statement s;
            try
            {
                s = SqlRewriter.Rewrite(tokens, this);
                if (Trace) Console.Error.WriteLine("[" + _processId + "] " + SqlRewriter.Render(tokens, new List<string>()) + "\n    => " + (s.Sql ?? s.Action.ToString()));
            }
            catch (Exception e) when (e is NotSupportedException || e is FormatException || e is ArgumentException)
            {
                Error(102, e.Message);
                return false;
            }
            catch (PostgresException e)
            {
                return PostgresError(e);
            }
            try
            {
                switch (s.Action)
                {
                    case StatementAction.NoCountOn: _noCount = true; break;
                    case StatementAction.NoCountOff: _noCount = false; break;
                    case StatementAction.Begin: Begin(IsolationLevel.ReadCommitted); break;
                    case StatementAction.Commit: Commit(false); break;
                    case StatementAction.Rollback: Rollback(s.Argument); break;
                    case StatementAction.Save: _tx.Save(s.Argument); break;
                    case StatementAction.Use: return Use(s.Argument);
                    case StatementAction.CreateDatabase:
                    case StatementAction.DropDatabase:
                        if (_tx != null)
                        {
                            Error(226, (s.Action == StatementAction.CreateDatabase ? "CREATE" : "DROP") + " DATABASE statement not allowed within multi-statement transaction.");
                            return false;
                        }
                        NpgsqlConnection.ClearAllPools();
                        NonQuery(s.Sql);
                        if (s.Action == StatementAction.CreateDatabase) _server.Open(s.Argument, true).Dispose();
                        break;
                    case StatementAction.Silent:
                        NonQuery(s.Sql ?? IdentityResync(s.Argument));
                        break;
                    case StatementAction.Execute:
                        return Run(s, parameters, doneToken);
                }
            }
            catch (PostgresException e)
            {
                return PostgresError(e);
            }
            if (!_failed) QueueDone(doneToken, 0, 0, 0);
            return !_failed;
        }

        private bool Use(string database)
        {
            if (_tx != null)
            {
                Error(3906, "USE is not allowed within a transaction by the SQL Server stand-in.");
                return false;
            }
            NpgsqlConnection next;
            try
            {
                next = OpenDatabase(database);
            }
            catch (PostgresException e) when (e.SqlState == "3D000")
            {
                Error(911, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
                return false;
            }
            _pg.Dispose();
            _pg = next;
            FlushDone(true);
            _tokens.EnvChange(1, database, _database);
            _database = database;
            QueueDone(TdsTokens.Done, 0, 0, 0);
            return true;
        }

        /// <summary>After SET IDENTITY_INSERT t OFF the identity goes on after the largest value.</summary>
        private string IdentityResync(string table)
        {
            string column = IdentityColumn(table);
            if (column == null) return "SELECT 1";
            string quoted = SqlRewriter.Quote(column);
            return "SELECT setval(pg_get_serial_sequence('" + table.Replace("'", "''") + "', '" + column.Replace("'", "''") + "'), COALESCE(max(" + quoted + "), 0) + 1, false) FROM " + table;
        }

        private void NonQuery(string sql)
        {
            using (var command = new NpgsqlCommand(sql, _pg, _tx))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Runs one rewritten statement on PostgreSQL. Inside a transaction it runs under
        /// a savepoint, so that an error undoes only the statement, as in SQL Server.</summary>
        private bool Run(Statement s, Dictionary<string, RpcParameter> parameters, byte doneToken)
        {
            using (var command = new NpgsqlCommand(s.Sql, _pg, _tx))
            {
                if (!Bind(command, s, parameters)) return false;
                _tx?.Save("tds_statement");
                long count;
                try
                {
                    using (var reader = command.ExecuteReader())
                    {
                        if (s.ReturnsIdentity)
                        {
                            count = 0;
                            while (reader.Read())
                            {
                                LastIdentity = Convert.ToDecimal(reader.GetValue(0), CultureInfo.InvariantCulture);
                                count++;
                            }
                        }
                        else if (reader.FieldCount > 0)
                        {
                            count = Result(reader, s);
                        }
                        else
                        {
                            count = reader.RecordsAffected;
                        }
                    }
                    foreach (string after in s.After)
                    {
                        NonQuery(after);
                    }
                    foreach (string spelling in s.Spellings.Where(x => x != x.ToLowerInvariant()))
                    {
                        using (var record = new NpgsqlCommand("INSERT INTO sys.spellings VALUES ($1, $2) ON CONFLICT (name) DO UPDATE SET spelling = EXCLUDED.spelling", _pg, _tx))
                        {
                            record.Parameters.Add(new NpgsqlParameter { Value = spelling.ToLowerInvariant() });
                            record.Parameters.Add(new NpgsqlParameter { Value = spelling });
                            record.ExecuteNonQuery();
                        }
                        Spellings[spelling.ToLowerInvariant()] = spelling;
                    }
                    _tx?.Release("tds_statement");
                }
                catch (PostgresException e)
                {
                    _tx?.Rollback("tds_statement");
                    return PostgresError(e);
                }
                if (s.Sql.StartsWith("CREATE", StringComparison.OrdinalIgnoreCase) || s.Sql.StartsWith("ALTER", StringComparison.OrdinalIgnoreCase)
                    || s.Sql.StartsWith("DROP", StringComparison.OrdinalIgnoreCase))
                {
                    _server.IdentityColumns.Clear();
                }
                LastRowCount = Math.Max(count, 0);
                bool counted = s.Command != 0 && !_noCount;
                QueueDone(doneToken, counted ? TdsTokens.DoneCount : (ushort)0, s.Command, counted ? LastRowCount : 0);
                return true;
            }
        }

        /// <summary>Sends a result set; the first row is read before the metadata so that a
        /// numeric without declared scale takes the scale of its first value.</summary>
        private long Result(NpgsqlDataReader reader, Statement s)
        {
            bool any = reader.Read();
            var columns = new List<TdsColumn>();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                name = name == "?column?" ? "" : Spellings.TryGetValue(name, out var declared) ? declared : s.Names.TryGetValue(name, out var spelled) ? spelled : name;
                columns.Add(Column(reader, i, name, any));
            }
            FlushDone(true);
            _tokens.ColMetadata(columns);
            var values = new object[columns.Count];
            long rows = 0;
            while (any)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = Value(reader, i, columns[i]);
                }
                _tokens.Row(columns, values);
                rows++;
                any = reader.Read();
            }
            return rows;
        }

        private static TdsColumn Column(NpgsqlDataReader reader, int i, string name, bool hasRow)
        {
            var column = new TdsColumn { Name = name };
            var match = Regex.Match(reader.GetDataTypeName(i), @"\((\d+)(?:,(\d+))?\)");
            int size = match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : -1;
            switch (reader.GetPostgresType(i).InternalName)
            {
                case "int2": column.Type = TdsType.Int; column.Size = 2; break;
                case "int4": column.Type = TdsType.Int; column.Size = 4; break;
                case "int8":
                case "oid": column.Type = TdsType.Int; column.Size = 8; break;
                case "bool": column.Type = TdsType.Bit; break;
                case "float4": column.Type = TdsType.Float; column.Size = 4; break;
                case "float8": column.Type = TdsType.Float; column.Size = 8; break;
                case "numeric":
                case "money":
                    column.Type = TdsType.Decimal;
                    if (size > 0 && size <= 38)
                    {
                        column.Precision = (byte)size;
                        column.Scale = match.Groups[2].Success ? byte.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : (byte)0;
                    }
                    else
                    {
                        decimal first = hasRow && !reader.IsDBNull(i) ? reader.GetDecimal(i) : 0m;
                        column.Precision = 38;
                        column.Scale = (byte)((decimal.GetBits(first)[3] >> 16) & 0xFF);
                    }
                    break;
                case "timestamp": column.Type = size == 3 || size == 0 ? TdsType.DateTime : TdsType.DateTime2; break;
                case "timestamptz": column.Type = TdsType.DateTimeOffset; break;
                case "date": column.Type = TdsType.Date; break;
                case "time": column.Type = TdsType.Time; break;
                case "uuid": column.Type = TdsType.Guid; break;
                case "bytea": column.Type = TdsType.VarBinary; break;
                case "bpchar":
                    column.Type = TdsType.NChar;
                    column.Size = size > 0 && size <= 4000 ? size : 0;
                    if (column.Size == 0) column.Type = TdsType.NVarChar;
                    break;
                case "varchar":
                    column.Type = TdsType.NVarChar;
                    column.Size = size > 0 && size <= 4000 ? size : 0;
                    break;
                default: column.Type = TdsType.NVarChar; break;
            }
            return column;
        }

        private static object Value(NpgsqlDataReader reader, int i, TdsColumn column)
        {
            if (reader.IsDBNull(i)) return null;
            switch (column.Type)
            {
                case TdsType.NVarChar:
                case TdsType.NChar:
                    object value = reader.GetValue(i);
                    return value as string ?? Convert.ToString(value, CultureInfo.InvariantCulture);
                case TdsType.DateTimeOffset: return reader.GetFieldValue<DateTimeOffset>(i);
                case TdsType.Decimal: return reader.GetDecimal(i);
                default: return reader.GetValue(i);
            }
        }

        // ---- tokens -------------------------------------------------------------------------

        /// <summary>DONE tokens wait until the next token shows whether more follow.</summary>
        private void QueueDone(byte token, ushort status, ushort command, long count)
        {
            FlushDone(true);
            _pendingDone = (token, status, command, count);
        }

        private void FlushDone(bool more)
        {
            if (_pendingDone.HasValue)
            {
                var done = _pendingDone.Value;
                _pendingDone = null;
                ushort status = (ushort)(done.Status | (more ? TdsTokens.DoneMore : 0) | (_failed ? TdsTokens.DoneError : 0));
                _tokens.DoneToken(done.Token, status, done.Command, done.Count);
            }
        }

        private void Error(int number, string message)
        {
            FlushDone(true);
            // Every error goes out with state 1 and severity 16. SQL Server's own severities vary
            // by error: a deadlock (1205) is severity 13, for example.
            _tokens.Error(number, 1, 16, message);
            _failed = true;
        }

        private bool PostgresError(PostgresException e)
        {
            string message = e.MessageText + (string.IsNullOrEmpty(e.Detail) ? "" : " " + e.Detail);
            Error(ErrorNumber(e), message);
            return false;
        }

        /// <summary>The SQL Server number of a PostgreSQL error, for the numbers code tests.</summary>
        private int ErrorNumber(PostgresException e)
        {
            switch (e.SqlState)
            {
                case "23505":
                    // A PRIMARY KEY or UNIQUE constraint is 2627; a unique index alone is 2601.
                    using (var command = new NpgsqlCommand("SELECT count(*) FROM pg_constraint WHERE conname = $1", _pg, _tx))
                    {
                        command.Parameters.Add(new NpgsqlParameter { Value = e.ConstraintName ?? "" });
                        return Convert.ToInt64(command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0 ? 2627 : 2601;
                    }
                case "42P01": return 208;
                case "42703": return 207;
                case "42883": return 195;
                case "23503":
                case "23514": return 547;
                case "23502": return 515;
                case "22001": return 8152;
                case "42601": return 102;
                case "42P07":
                case "42710": return 2714;
                case "3D000": return 911;
                case "42P04": return 1801;
                case "22012": return 8134;
                case "40P01": return 1205;
                case "22P02": return 245;
                case "22003": return 8115;
                case "22007":
                case "22008": return 241;
                case "42804": return 206;
                case "42501": return 229;
                // Any PostgreSQL state not listed is reported as 50000, the number SQL Server uses
                // for user-raised messages, not as the error SQL Server itself would give.
                default: return 50000;
            }
        }

        public string IdentityColumn(string table)
        {
            if (table.Length == 0) return null;
            string key = _database.ToLowerInvariant() + "|" + table;
            if (_server.IdentityColumns.TryGetValue(key, out string known))
            {
                return known.Length == 0 ? null : known;
            }
            using (var command = new NpgsqlCommand("SELECT to_regclass($1) IS NOT NULL, (SELECT attname FROM pg_attribute WHERE attrelid = to_regclass($1) AND attidentity <> '' AND NOT attisdropped LIMIT 1)", _pg, _tx))
            {
                command.Parameters.Add(new NpgsqlParameter { Value = table });
                using (var reader = command.ExecuteReader())
                {
                    reader.Read();
                    string column = reader.IsDBNull(1) ? "" : reader.GetString(1);
                    if (reader.GetBoolean(0)) _server.IdentityColumns[key] = column;
                    return column.Length == 0 ? null : column;
                }
            }
        }
    }
}
