// Stands in for SQL Server: turns the T-SQL that this code base sends into PostgreSQL. Only the
// constructs the code uses are rewritten: [bracketed] names, N'..' literals, @parameters, TOP,
// DELETE/UPDATE TOP (n), table hints, IF, OUTPUT and EF Core's MERGE, ISNULL, COUNT (int as in SQL Server), SCOPE_IDENTITY()
// and @@ globals, INFORMATION_SCHEMA, CAST/CONVERT types and the DDL of CREATE/ALTER TABLE.
// Names fold to lower case, quoted or not, so that they stay case-insensitive as in SQL Server.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServer
{
    internal enum TokenKind { Word, Quoted, String, Number, Hex, Variable, Global, Symbol, Raw }

    internal sealed class Token
    {
        public TokenKind Kind;
        public string Text;

        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public bool Is(string word) => Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        public bool IsSymbol(string symbol) => Kind == TokenKind.Symbol && Text == symbol;
        public bool IsName => Kind == TokenKind.Word || Kind == TokenKind.Quoted;
        public override string ToString() => Text;
    }

    /// <summary>What the session does with one statement.</summary>
    internal enum StatementAction { Execute, Ignore, NoCountOn, NoCountOff, Begin, Commit, Rollback, Save, Use, CreateDatabase, DropDatabase, Silent }

    internal sealed class Statement
    {
        public StatementAction Action = StatementAction.Execute;
        public string Sql;
        public string Argument;
        public readonly List<string> Parameters = new List<string>();
        public readonly List<string> After = new List<string>();
        public bool ReturnsIdentity;
        public ushort Command;
        public readonly Dictionary<string, string> Names = new Dictionary<string, string>();
        /// <summary>Table and column names as CREATE/ALTER TABLE spell them.</summary>
        public readonly List<string> Spellings = new List<string>();
    }

    /// <summary>What the rewriter asks of the session it rewrites for.</summary>
    internal interface IRewriteContext
    {
        decimal? LastIdentity { get; }
        long LastRowCount { get; }
        int TransactionCount { get; }
        int ProcessId { get; }
        string Version { get; }
        /// <summary>The identity column of a table (its PostgreSQL name), or null.</summary>
        string IdentityColumn(string table);
    }

    internal static class SqlRewriter
    {
        private static readonly HashSet<string> PostgresOnlyReserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "analyse", "analyze", "array", "asymmetric", "both", "concurrently", "do", "freeze", "ilike", "lateral", "leading",
            "limit", "localtime", "localtimestamp", "notnull", "overlaps", "placing", "returning", "similar", "symmetric",
            "trailing", "variadic", "verbose", "window"
        };

        /// <summary>
        /// SQL Server acts on these options: SET ROWCOUNT n caps the rows a statement affects,
        /// LOCK_TIMEOUT limits lock waits, and DATEFORMAT and LANGUAGE change how date strings
        /// parse. Here they are accepted and have no effect.
        /// </summary>
        private static readonly HashSet<string> Ignored = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ANSI_NULLS", "ANSI_PADDING", "ANSI_WARNINGS", "ANSI_NULL_DFLT_ON", "ARITHABORT", "CONCAT_NULL_YIELDS_NULL", "QUOTED_IDENTIFIER",
            "NUMERIC_ROUNDABORT", "XACT_ABORT", "IMPLICIT_TRANSACTIONS", "DATEFORMAT", "DATEFIRST", "LANGUAGE", "TEXTSIZE", "LOCK_TIMEOUT",
            "DEADLOCK_PRIORITY", "NO_BROWSETABLE", "STATISTICS", "CURSOR_CLOSE_ON_COMMIT", "ROWCOUNT"
        };

        // ---- lexer --------------------------------------------------------------------------

        public static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '-' && next == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                }
                else if (c == '/' && next == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (sql[i] == '/' && i + 1 < sql.Length && sql[i + 1] == '*') { depth++; i += 2; }
                        else if (sql[i] == '*' && i + 1 < sql.Length && sql[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (depth > 0 && i < sql.Length);
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && next == '\''))
                {
                    i += c == '\'' ? 1 : 2;
                    tokens.Add(new Token(TokenKind.String, Delimited(sql, ref i, '\'')));
                }
                else if (c == '[' || c == '"')
                {
                    i++;
                    tokens.Add(new Token(TokenKind.Quoted, Delimited(sql, ref i, c == '[' ? ']' : '"')));
                }
                else if (c == '0' && (next == 'x' || next == 'X'))
                {
                    int start = i += 2;
                    while (i < sql.Length && Uri.IsHexDigit(sql[i])) i++;
                    tokens.Add(new Token(TokenKind.Hex, sql.Substring(start, i - start)));
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
                {
                    int start = i;
                    while (i < sql.Length && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < sql.Length && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < sql.Length && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < sql.Length && char.IsDigit(sql[i])) i++;
                    }
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@')
                {
                    bool global = next == '@';
                    int start = i += global ? 2 : 1;
                    while (i < sql.Length && IsNameChar(sql[i])) i++;
                    tokens.Add(new Token(global ? TokenKind.Global : TokenKind.Variable, sql.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int start = i;
                    while (i < sql.Length && IsNameChar(sql[i])) i++;
                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < sql.Length ? sql.Substring(i, 2) : "";
                    bool pair = two == "<>" || two == "!=" || two == ">=" || two == "<=" || two == "!<" || two == "!>" || two == "||";
                    tokens.Add(new Token(TokenKind.Symbol, pair ? two : c.ToString()));
                    i += pair ? 2 : 1;
                }
            }
            return tokens;
        }

        private static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$' || c == '@';

        private static string Delimited(string sql, ref int i, char close)
        {
            var sb = new StringBuilder();
            while (i < sql.Length)
            {
                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close)
                    {
                        sb.Append(close);
                        i += 2;
                        continue;
                    }
                    i++;
                    return sb.ToString();
                }
                sb.Append(sql[i++]);
            }
            throw new FormatException("Unclosed quotation mark after the character string '" + sb + "'.");
        }

        /// <summary>Splits a batch into statements at its semicolons.</summary>
        public static List<List<Token>> Split(string sql)
        {
            // SQL Server does not need semicolons between statements. Here, statements with no
            // semicolon between them stay in one token list and are rewritten as a single
            // statement.
            var statements = new List<List<Token>>();
            var current = new List<Token>();
            foreach (var token in Tokenize(sql))
            {
                if (token.IsSymbol(";"))
                {
                    if (current.Count > 0) statements.Add(current);
                    current = new List<Token>();
                }
                else
                {
                    current.Add(token);
                }
            }
            if (current.Count > 0) statements.Add(current);
            return statements;
        }

        // ---- statements ---------------------------------------------------------------------

        public static Statement Rewrite(List<Token> source, IRewriteContext context)
        {
            var t = new List<Token>(source);
            var s = new Statement();
            foreach (var token in t.Where(x => x.IsName))
            {
                s.Names[token.Text.ToLowerInvariant()] = token.Text;
            }
            if (Local(t, s))
            {
                return s;
            }

            RemoveHints(t);
            if ((t[0].Is("DELETE") || t[0].Is("UPDATE")) && t.Count > 2 && t[1].Is("TOP"))
            {
                t = LimitedDelete(t);
            }
            Top(t);
            Functions(t, context);
            Casts(t);
            if (t[0].Is("CREATE") && t.Count > 2 && t[1].Is("TABLE"))
            {
                t = CreateTable(t, s);
            }
            else if (t[0].Is("ALTER") && t.Count > 2 && t[1].Is("TABLE"))
            {
                t = AlterTable(t, s);
                if (t == null)
                {
                    s.Action = StatementAction.Ignore;
                    return s;
                }
            }
            else if (t[0].Is("CREATE") || (t[0].Is("DROP") && t.Count > 3 && t[1].Is("INDEX")))
            {
                t = StorageClauses(t);
            }

            if (t[0].Is("MERGE"))
            {
                t = Merge(t);
            }
            var output = Output(t);
            s.Command = t[0].Is("SELECT") ? TdsTokens.CmdSelect : t[0].Is("INSERT") ? TdsTokens.CmdInsert
                : t[0].Is("UPDATE") ? TdsTokens.CmdUpdate : t[0].Is("DELETE") ? TdsTokens.CmdDelete : (ushort)0;
            if (t[0].Is("INSERT"))
            {
                int at = t.Count > 1 && t[1].Is("INTO") ? 2 : 1;
                string table = Render(QualifiedName(t, at, out _), null);
                string identity = context.IdentityColumn(table);
                if (identity != null && output == null)
                {
                    t.Add(Raw("RETURNING " + Quote(identity)));
                    s.ReturnsIdentity = true;
                }
            }
            if (output != null)
            {
                t.Add(Raw("RETURNING"));
                t.AddRange(output);
            }
            s.Sql = Render(t, s.Parameters);
            return s;
        }

        private static readonly string[] StatementStarts = { "BEGIN", "SELECT", "INSERT", "UPDATE", "DELETE", "MERGE", "ALTER", "CREATE", "DROP", "EXEC", "EXECUTE", "SET", "PRINT", "RETURN", "DECLARE", "TRUNCATE" };

        /// <summary>Where the condition of IF cond statement ends: the first statement keyword
        /// outside parentheses.</summary>
        public static int ConditionEnd(List<Token> t)
        {
            int at = FindTop(t, 1, t.Count, x => x.Kind == TokenKind.Word && StatementStarts.Contains(x.Text, StringComparer.OrdinalIgnoreCase));
            if (at < 2) throw new FormatException("Incorrect syntax near 'IF'.");
            return at;
        }

        /// <summary>Takes the OUTPUT INSERTED.x, DELETED.x, 1 clause out of an INSERT, UPDATE or
        /// DELETE; it comes back as RETURNING (null when there is none).</summary>
        private static List<Token> Output(List<Token> t)
        {
            int at = t[0].Is("INSERT") || t[0].Is("UPDATE") || t[0].Is("DELETE") ? FindTop(t, 1, t.Count, x => x.Is("OUTPUT")) : -1;
            if (at < 0) return null;
            int end = FindTop(t, at + 1, t.Count, x => x.Is("VALUES") || x.Is("SELECT") || x.Is("DEFAULT") || x.Is("WHERE") || x.Is("FROM") || x.Is("INTO"));
            if (end < 0) end = t.Count;
            // SQL Server accepts OUTPUT ... INTO a table or table variable, but here that form
            // throws. Only a bare OUTPUT list is turned into RETURNING.
            if (end < t.Count && t[end].Is("INTO")) throw new NotSupportedException("The SQL Server stand-in does not support OUTPUT ... INTO.");
            var output = t.GetRange(at + 1, end - at - 1);
            t.RemoveRange(at, end - at);
            output.RemoveAll(x => x.IsSymbol(".") || x.Is("INSERTED") || x.Is("DELETED"));
            return output;
        }

        /// <summary>The MERGE t USING (VALUES ..) AS i (cols) ON 1=0 WHEN NOT MATCHED THEN INSERT
        /// (cols) VALUES (i.cols) OUTPUT INSERTED.x, i._Position that inserts several rows: an
        /// INSERT .. SELECT in the order of the rows, each returned row with its position.</summary>
        private static List<Token> Merge(List<Token> t)
        {
            int at = t[1].Is("INTO") ? 2 : 1;
            var table = QualifiedName(t, at, out int after);
            int source = after + 1;
            int sourceEnd = MatchParen(t, source);
            int alias = sourceEnd + 2;
            int columnsEnd = MatchParen(t, alias + 1);
            int insert = FindTop(t, columnsEnd + 1, t.Count, x => x.Is("INSERT"));
            int values = FindTop(t, insert, t.Count, x => x.Is("VALUES"));
            int output = FindTop(t, values, t.Count, x => x.Is("OUTPUT"));
            // SQL Server runs any MERGE (WHEN MATCHED, DELETE, other sources and join conditions).
            // Here only the multi-row INSERT shape from the summary is accepted; anything else
            // throws.
            if (insert < 0 || values < 0 || output < 0 || !t[sourceEnd + 1].Is("AS"))
            {
                throw new NotSupportedException("The SQL Server stand-in supports MERGE only for EF Core's multi-row INSERT.");
            }
            var position = t[columnsEnd - 1];
            var returned = Elements(t, output + 1, t.Count);
            var result = new List<Token> { Raw("WITH") };
            result.AddRange(t.GetRange(alias, columnsEnd - alias + 1));
            result.Add(Raw("AS"));
            result.AddRange(t.GetRange(source, sourceEnd - source + 1));
            result.Add(Raw(", tds_merge AS (INSERT INTO"));
            result.AddRange(table);
            result.AddRange(t.GetRange(insert + 1, values - insert - 1));
            result.Add(Raw("SELECT"));
            var selected = t.GetRange(values + 1, output - values - 1);
            result.AddRange(selected.GetRange(1, selected.Count - 2));
            result.Add(Raw("FROM"));
            result.Add(t[alias]);
            result.Add(Raw("ORDER BY"));
            result.Add(position);
            result.Add(Raw("RETURNING"));
            var inserted = returned.Where(x => x[0].Is("INSERTED")).Select(x => x[2]).ToList();
            for (int i = 0; i < inserted.Count; i++)
            {
                if (i > 0) result.Add(new Token(TokenKind.Symbol, ","));
                result.Add(inserted[i]);
            }
            result.Add(Raw(") SELECT"));
            for (int i = 0; i < returned.Count; i++)
            {
                if (i > 0) result.Add(new Token(TokenKind.Symbol, ","));
                if (returned[i][0].Is("INSERTED")) result.Add(returned[i][2]);
                else result.Add(Raw("CAST(row_number() OVER () - 1 AS int) AS " + Quote(position.Text)));
            }
            result.Add(Raw("FROM tds_merge"));
            return result;
        }

        /// <summary>Statements the session handles itself: SET options, transactions, USE and
        /// the database-level commands.</summary>
        private static bool Local(List<Token> t, Statement s)
        {
            Token Word(int i) => i < t.Count ? t[i] : new Token(TokenKind.Symbol, "");
            if (t[0].Is("SET") && Word(1).Is("NOCOUNT"))
            {
                s.Action = Word(2).Is("ON") ? StatementAction.NoCountOn : StatementAction.NoCountOff;
            }
            else if (t[0].Is("SET") && Word(1).Is("IDENTITY_INSERT"))
            {
                // SQL Server refuses explicit values for an identity column while IDENTITY_INSERT
                // is OFF. It also allows ON for only one table per session. Here ON is ignored.
                // Identities are made GENERATED BY DEFAULT by Element, so explicit values are
                // accepted whether or not ON was set.
                s.Action = StatementAction.Ignore;
                if (Word(t.Count - 1).Is("OFF"))
                {
                    s.Action = StatementAction.Silent;
                    s.Argument = Render(t.GetRange(2, t.Count - 3), null);
                }
            }
            else if (t[0].Is("SET") && Word(1).Is("TRANSACTION"))
            {
                // SQL Server has a distinct SNAPSHOT level; here it becomes PostgreSQL's
                // REPEATABLE READ, which is also snapshot based. PostgreSQL also runs READ
                // UNCOMMITTED as READ COMMITTED, so dirty reads that SQL Server allows at that
                // level do not occur.
                s.Sql = "SET SESSION CHARACTERISTICS AS " + Render(t.GetRange(1, t.Count - 1), null).Replace("SNAPSHOT", "REPEATABLE READ");
                s.Action = StatementAction.Silent;
            }
            else if (t[0].Is("SET") && Word(1).Kind == TokenKind.Word && Ignored.Contains(Word(1).Text))
            {
                s.Action = StatementAction.Ignore;
            }
            else if (t[0].Is("USE"))
            {
                s.Action = StatementAction.Use;
                s.Argument = t[1].Text;
            }
            else if (t[0].Is("BEGIN") && (Word(1).Is("TRAN") || Word(1).Is("TRANSACTION")))
            {
                s.Action = StatementAction.Begin;
            }
            else if ((t[0].Is("COMMIT") || t[0].Is("ROLLBACK")) && t.Count <= 3)
            {
                s.Action = t[0].Is("COMMIT") ? StatementAction.Commit : StatementAction.Rollback;
                s.Argument = t.Count > 2 || (t.Count == 2 && !Word(1).Is("TRAN") && !Word(1).Is("TRANSACTION") && !Word(1).Is("WORK")) ? t[t.Count - 1].Text : null;
            }
            else if (t[0].Is("SAVE") && t.Count == 3)
            {
                s.Action = StatementAction.Save;
                s.Argument = t[2].Text;
            }
            else if ((t[0].Is("CREATE") || t[0].Is("DROP")) && Word(1).Is("DATABASE"))
            {
                // CREATE DATABASE options (files, collation) are left to PostgreSQL's defaults.
                bool create = t[0].Is("CREATE");
                bool ifExists = !create && Word(2).Is("IF");
                s.Action = create ? StatementAction.CreateDatabase : StatementAction.DropDatabase;
                s.Argument = t[ifExists ? 4 : 2].Text.ToLowerInvariant();
                s.Sql = (create ? "CREATE DATABASE " : ifExists ? "DROP DATABASE IF EXISTS " : "DROP DATABASE ") + Quote(s.Argument);
            }
            else if (t[0].Is("ALTER") && Word(1).Is("DATABASE"))
            {
                // Only the compatibility level is kept (sys.databases reads it back); other options
                // (recovery model, snapshot isolation, ...) mean nothing to PostgreSQL.
                int level = t.FindIndex(x => x.Is("COMPATIBILITY_LEVEL"));
                s.Action = StatementAction.Ignore;
                if (level > 0 && level + 2 < t.Count)
                {
                    s.Action = StatementAction.Silent;
                    s.Sql = "UPDATE sys.options SET compatibility_level = " + int.Parse(t[level + 2].Text, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>WITH (NOLOCK), WITH (UPDLOCK, ROWLOCK), WITH (PAD_INDEX = OFF, ...) and
        /// WITH CHECK / NOCHECK have no PostgreSQL counterpart.</summary>
        private static void RemoveHints(List<Token> t)
        {
            // SQL Server acts on these hints: NOLOCK reads uncommitted rows, and UPDLOCK and
            // ROWLOCK change the locks taken. Here they are dropped, so statements get
            // PostgreSQL's own locking. Dropping WITH NOCHECK before ADD means PostgreSQL
            // validates existing rows against the new constraint, where SQL Server would skip
            // them.
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (t[i].Is("WITH") && t[i + 1].IsSymbol("("))
                {
                    t.RemoveRange(i, MatchParen(t, i + 1) - i + 1);
                    i--;
                }
                else if (t[i].Is("WITH") && (t[i + 1].Is("CHECK") || t[i + 1].Is("NOCHECK")) && i + 2 < t.Count && t[i + 2].Is("ADD"))
                {
                    t.RemoveRange(i, 2);
                }
            }
        }

        /// <summary>DELETE TOP (n) FROM t WHERE c and UPDATE TOP (n) t SET .. WHERE c act on at
        /// most n rows, picked by their row ids.</summary>
        private static List<Token> LimitedDelete(List<Token> t)
        {
            int at = 2;
            var limit = TopExpression(t, ref at);
            bool delete = t[0].Is("DELETE");
            if (delete && t[at].Is("FROM")) at++;
            var table = QualifiedName(t, at, out int after);
            int where = FindTop(t, after, t.Count, x => x.Is("WHERE"));
            var result = new List<Token> { t[0] };
            if (delete) result.Add(Raw("FROM"));
            result.AddRange(t.GetRange(at, (where < 0 ? t.Count : where) - at));
            result.Add(Raw("WHERE ctid = ANY(ARRAY(SELECT ctid FROM"));
            result.AddRange(table);
            if (where >= 0) result.AddRange(t.GetRange(where, t.Count - where));
            result.Add(Raw("LIMIT"));
            result.AddRange(limit);
            result.Add(Raw("))"));
            return result;
        }

        /// <summary>SELECT [DISTINCT] TOP n|(expr) ... becomes ... LIMIT n at the end of that query.</summary>
        private static void Top(List<Token> t)
        {
            for (int i = 1; i < t.Count; i++)
            {
                if (!t[i].Is("TOP") || !(t[i - 1].Is("SELECT") || t[i - 1].Is("DISTINCT") || t[i - 1].Is("ALL")))
                {
                    continue;
                }
                int at = i + 1;
                var limit = TopExpression(t, ref at);
                t.RemoveRange(i, at - i);
                int end = i;
                int depth = 0;
                for (; end < t.Count; end++)
                {
                    if (t[end].IsSymbol("(")) depth++;
                    else if (t[end].IsSymbol(")") && --depth < 0) break;
                    else if (depth == 0 && (t[end].Is("UNION") || t[end].Is("EXCEPT") || t[end].Is("INTERSECT") || t[end].Is("FOR"))) break;
                }
                var insert = new List<Token> { Raw("LIMIT") };
                insert.AddRange(limit);
                t.InsertRange(end, insert);
            }
        }

        private static List<Token> TopExpression(List<Token> t, ref int at)
        {
            List<Token> limit;
            if (t[at].IsSymbol("("))
            {
                int close = MatchParen(t, at);
                limit = t.GetRange(at, close - at + 1);
                at = close + 1;
            }
            else
            {
                limit = new List<Token> { t[at++] };
            }
            if (at < t.Count && t[at].Is("PERCENT"))
            {
                // SQL Server supports TOP (n) PERCENT; here it throws.
                throw new NotSupportedException("The SQL Server stand-in does not support TOP ... PERCENT.");
            }
            return limit;
        }

        private static void Functions(List<Token> t, IRewriteContext context)
        {
            for (int i = 0; i < t.Count; i++)
            {
                bool call = i + 1 < t.Count && t[i + 1].IsSymbol("(");
                if (call && t[i].Is("ISNULL"))
                {
                    // SQL Server's ISNULL returns the type of its first argument and may truncate
                    // the second to fit. COALESCE instead resolves a common type of all arguments,
                    // so result types can differ.
                    t[i] = Raw("COALESCE");
                }
                else if (call && t[i].Is("COUNT_BIG"))
                {
                    t[i] = Raw("COUNT");
                }
                else if (call && t[i].Is("COUNT") && (i == 0 || !t[i - 1].IsSymbol(".")))
                {
                    // SQL Server's COUNT is an int; PostgreSQL's a bigint, which (int) casts of
                    // ExecuteScalar would refuse.
                    int close = MatchParen(t, i + 1);
                    if (close + 2 < t.Count && t[close + 1].Is("OVER") && t[close + 2].IsSymbol("("))
                    {
                        close = MatchParen(t, close + 2);
                    }
                    t.Insert(close + 1, Raw("AS int)"));
                    t.Insert(i, Raw("CAST("));
                    i++;
                }
                else if (call && t[i].Is("SERVERPROPERTY") && i + 2 < t.Count && t[i + 2].Kind == TokenKind.String && t[i + 2].Text.Equals("EngineEdition", StringComparison.OrdinalIgnoreCase))
                {
                    // An int property: EF Core compares it with a number.
                    t.Insert(MatchParen(t, i + 1) + 1, Raw("AS int)"));
                    t.Insert(i, Raw("CAST("));
                    i++;
                }
                else if (call && t[i].Is("SCOPE_IDENTITY") && t[i + 2].IsSymbol(")"))
                {
                    t.RemoveRange(i + 1, 2);
                    t[i] = Identity(context);
                }
                else if (t[i].Kind == TokenKind.Global)
                {
                    switch (t[i].Text.ToUpperInvariant())
                    {
                        // In SQL Server, @@IDENTITY also sees identity values inserted by triggers
                        // in other scopes, while SCOPE_IDENTITY() does not. Here both take the
                        // session's LastIdentity, so they always give the same value.
                        case "IDENTITY": t[i] = Identity(context); break;
                        case "ROWCOUNT": t[i] = Raw(context.LastRowCount.ToString(CultureInfo.InvariantCulture)); break;
                        case "TRANCOUNT": t[i] = Raw(context.TransactionCount.ToString(CultureInfo.InvariantCulture)); break;
                        case "SPID": t[i] = Raw(context.ProcessId.ToString(CultureInfo.InvariantCulture)); break;
                        // SQL Server's @@ERROR gives the error number of the previous statement;
                        // here it is always 0.
                        case "ERROR": t[i] = Raw("0"); break;
                        case "VERSION": t[i] = new Token(TokenKind.String, context.Version); break;
                        // SQL Server defines many more @@ functions (for example @@SERVERNAME or
                        // @@FETCH_STATUS); any global not listed here throws.
                        default: throw new NotSupportedException("The SQL Server stand-in does not support @@" + t[i].Text + ".");
                    }
                }
                else if (t[i].IsName && t[i].Text.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase) && i + 1 < t.Count && t[i + 1].IsSymbol("."))
                {
                    t[i] = Raw("tds_information_schema");
                }
            }
        }

        private static Token Identity(IRewriteContext context)
        {
            var value = context.LastIdentity;
            return Raw("CAST(" + (value.HasValue ? value.Value.ToString(CultureInfo.InvariantCulture) : "NULL") + " AS numeric(38,0))");
        }

        /// <summary>Maps the type of CAST(x AS type) and turns CONVERT(type, x[, style]) into a CAST.</summary>
        private static void Casts(List<Token> t)
        {
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!t[i + 1].IsSymbol("(") || !(t[i].Is("CAST") || t[i].Is("CONVERT") || t[i].Is("TRY_CAST") || t[i].Is("TRY_CONVERT")))
                {
                    continue;
                }
                int close = MatchParen(t, i + 1);
                if (t[i].Is("CAST") || t[i].Is("TRY_CAST"))
                {
                    int at = FindTop(t, i + 2, close, x => x.Is("AS"));
                    if (at > 0)
                    {
                        string type = MapType(t.GetRange(at + 1, close - at - 1), out _);
                        t.RemoveRange(at + 1, close - at - 1);
                        t.Insert(at + 1, Raw(type));
                    }
                    // SQL Server's TRY_CAST and TRY_CONVERT return NULL when the conversion fails.
                    // Here they become a plain CAST, so a failed conversion raises an error
                    // instead.
                    t[i] = Raw("CAST");
                }
                else
                {
                    int comma = FindTop(t, i + 2, close, x => x.IsSymbol(","));
                    int style = FindTop(t, comma + 1, close, x => x.IsSymbol(","));
                    string type = MapType(t.GetRange(i + 2, comma - i - 2), out _);
                    // The style argument of CONVERT is dropped, so SQL Server's date and number
                    // formatting styles have no effect. The value is cast with PostgreSQL's
                    // default text format.
                    var expression = t.GetRange(comma + 1, (style < 0 ? close : style) - comma - 1);
                    var cast = new List<Token> { Raw("CAST(") };
                    cast.AddRange(expression);
                    cast.Add(Raw("AS " + type + ")"));
                    t.RemoveRange(i, close - i + 1);
                    t.InsertRange(i, cast);
                }
            }
        }

        /// <summary>CREATE TABLE: column types, IDENTITY, and no storage clauses; a rowversion
        /// column gets a trigger that stamps every insert and update.</summary>
        private static List<Token> CreateTable(List<Token> t, Statement s)
        {
            var name = QualifiedName(t, 2, out int open);
            var result = t.GetRange(0, open);
            if (name.Count > 0) s.Spellings.Add(name[name.Count - 1].Text);
            if (open < t.Count && t[open].IsSymbol("("))
            {
                int close = MatchParen(t, open);
                result.Add(t[open]);
                var elements = Elements(t, open + 1, close);
                for (int e = 0; e < elements.Count; e++)
                {
                    if (e > 0) result.Add(new Token(TokenKind.Symbol, ","));
                    result.AddRange(Element(elements[e], name, s));
                }
                result.Add(t[close]);
                result.AddRange(t.GetRange(close + 1, t.Count - close - 1));
            }
            return StorageClauses(result);
        }

        /// <summary>ALTER TABLE: ADD columns one by one, ALTER COLUMN type and nullability,
        /// ADD CONSTRAINT .. DEFAULT .. FOR col, DROP COLUMN a, b; [NO]CHECK CONSTRAINT is dropped
        /// (null return).</summary>
        private static List<Token> AlterTable(List<Token> t, Statement s)
        {
            var name = QualifiedName(t, 2, out int at);
            var result = t.GetRange(0, at);
            if (at >= t.Count || t[at].Is("CHECK") || t[at].Is("NOCHECK"))
            {
                // In SQL Server, ALTER TABLE ... NOCHECK CONSTRAINT disables a foreign key or
                // check constraint until CHECK CONSTRAINT re-enables it. Here both are ignored, so
                // the constraint stays enforced throughout.
                return null;
            }
            if (t[at].Is("ADD"))
            {
                var elements = Elements(t, at + 1, t.Count);
                for (int e = 0; e < elements.Count; e++)
                {
                    var element = elements[e];
                    if (e > 0) result.Add(new Token(TokenKind.Symbol, ","));
                    int forAt = element.FindIndex(x => x.Is("FOR"));
                    int defaultAt = element.FindIndex(x => x.Is("DEFAULT"));
                    if (element[0].Is("CONSTRAINT") && defaultAt > 0 && forAt > defaultAt)
                    {
                        result.Add(Raw("ALTER COLUMN"));
                        result.AddRange(element.GetRange(forAt + 1, element.Count - forAt - 1));
                        result.Add(Raw("SET DEFAULT"));
                        result.AddRange(element.GetRange(defaultAt + 1, forAt - defaultAt - 1));
                        continue;
                    }
                    result.Add(Raw("ADD"));
                    result.AddRange(Element(element, name, s));
                }
                if (s.After.Count > 0)
                {
                    s.After.Add("UPDATE " + Render(name, null) + " SET " + Quote(s.Argument) + " = NULL");
                }
            }
            else if (t[at].Is("ALTER") && at + 2 < t.Count && t[at + 1].Is("COLUMN"))
            {
                var column = t[at + 2];
                int typeEnd = at + 3;
                if (typeEnd < t.Count && t[typeEnd].IsName) typeEnd++;
                if (typeEnd < t.Count && t[typeEnd].IsSymbol("(")) typeEnd = MatchParen(t, typeEnd) + 1;
                string type = MapType(t.GetRange(at + 3, typeEnd - at - 3), out _);
                string col = Render(new List<Token> { column }, null);
                result.Add(Raw("ALTER COLUMN " + col + " TYPE " + type + " USING " + col + "::" + type));
                if (typeEnd < t.Count)
                {
                    bool notNull = t[typeEnd].Is("NOT");
                    result.Add(Raw(", ALTER COLUMN " + col + (notNull ? " SET NOT NULL" : " DROP NOT NULL")));
                }
            }
            else if (t[at].Is("DROP") && at + 1 < t.Count && t[at + 1].Is("COLUMN"))
            {
                var elements = Elements(t, at + 2, t.Count);
                for (int e = 0; e < elements.Count; e++)
                {
                    if (e > 0) result.Add(new Token(TokenKind.Symbol, ","));
                    result.Add(Raw("DROP COLUMN"));
                    result.AddRange(elements[e]);
                }
            }
            else
            {
                result.AddRange(t.GetRange(at, t.Count - at));
            }
            return StorageClauses(result);
        }

        /// <summary>One element of a table definition: a column (type mapped, IDENTITY made a
        /// PostgreSQL identity) or a constraint (no ASC/DESC in its key list).</summary>
        private static List<Token> Element(List<Token> element, List<Token> table, Statement s)
        {
            var result = new List<Token>();
            int i = 0;
            bool constraint = element[0].Is("CONSTRAINT") || element[0].Is("PRIMARY") || element[0].Is("UNIQUE")
                || element[0].Is("FOREIGN") || element[0].Is("CHECK") || element[0].Is("INDEX");
            if (!constraint && element.Count > 1 && !element[1].Is("AS"))
            {
                result.Add(element[0]);
                s.Spellings.Add(element[0].Text);
                int typeEnd = 2;
                if (typeEnd < element.Count && element[typeEnd].IsSymbol("(")) typeEnd = MatchParen(element, typeEnd) + 1;
                string type = MapType(element.GetRange(1, typeEnd - 1), out bool rowVersion);
                result.Add(Raw(type));
                if (rowVersion)
                {
                    string column = element[0].Text.ToLowerInvariant();
                    s.Argument = column;
                    s.After.Add("CREATE TRIGGER " + Quote("tds_rowversion_" + column) + " BEFORE INSERT OR UPDATE ON " + Render(table, null)
                        + " FOR EACH ROW EXECUTE FUNCTION sys.bump_rowversion('" + column.Replace("'", "''") + "')");
                }
                i = typeEnd;
            }
            bool inKey = false;
            int keyDepth = 0;
            for (; i < element.Count; i++)
            {
                var token = element[i];
                if (token.Is("IDENTITY"))
                {
                    string seed = "1", step = "1";
                    if (i + 1 < element.Count && element[i + 1].IsSymbol("("))
                    {
                        int close = MatchParen(element, i + 1);
                        var args = element.GetRange(i + 2, close - i - 2).Where(x => !x.IsSymbol(",")).Select(x => x.Text).ToList();
                        if (args.Count == 2) { seed = args[0]; step = args[1]; }
                        i = close;
                    }
                    result.Add(Raw("GENERATED BY DEFAULT AS IDENTITY (START WITH " + seed + " INCREMENT BY " + step + ")"));
                    continue;
                }
                if (token.Is("COLLATE"))
                {
                    // A column's COLLATE clause is skipped together with its collation name, so
                    // the column keeps the database's default collation. Comparison and sorting
                    // can then differ from what SQL Server would give for that column.
                    i++;
                    continue;
                }
                if ((token.Is("KEY") && i > 0 && element[i - 1].Is("PRIMARY")) || token.Is("UNIQUE"))
                {
                    inKey = true;
                    keyDepth = 0;
                }
                else if (inKey && token.IsSymbol("(")) keyDepth++;
                else if (inKey && token.IsSymbol(")") && --keyDepth == 0) inKey = false;
                else if (inKey && keyDepth > 0 && (token.Is("ASC") || token.Is("DESC"))) continue;
                result.Add(token);
            }
            return result;
        }

        /// <summary>CLUSTERED/NONCLUSTERED, ON [PRIMARY], TEXTIMAGE_ON and index options go;
        /// DROP INDEX ix ON t becomes DROP INDEX ix.</summary>
        private static List<Token> StorageClauses(List<Token> t)
        {
            var result = new List<Token>();
            for (int i = 0; i < t.Count; i++)
            {
                var token = t[i];
                if (token.Is("CLUSTERED") || token.Is("NONCLUSTERED") || token.Is("ROWGUIDCOL") || token.Is("SPARSE"))
                {
                    continue;
                }
                if (token.Is("TEXTIMAGE_ON") || token.Is("FILESTREAM_ON"))
                {
                    i++;
                    continue;
                }
                if (token.Is("ON") && i > 0 && t[i - 1].IsSymbol(")") && i + 1 < t.Count && t[i + 1].IsName
                    && (i + 2 == t.Count || t[i + 2].IsSymbol(",") || t[i + 2].IsSymbol(")") || t[i + 2].Is("TEXTIMAGE_ON") || t[i + 2].Is("FILESTREAM_ON")))
                {
                    i++;
                    continue;
                }
                if (token.Is("ON") && t[0].Is("DROP") && t[1].Is("INDEX"))
                {
                    break;
                }
                result.Add(token);
            }
            return result;
        }

        /// <summary>Maps a T-SQL type (with its arguments) to PostgreSQL.</summary>
        public static string MapType(List<Token> type, out bool rowVersion)
        {
            rowVersion = false;
            string name = type[0].Text.ToLowerInvariant();
            var args = type.Skip(1).Where(x => !x.IsSymbol("(") && !x.IsSymbol(")") && !x.IsSymbol(",")).Select(x => x.Text.ToLowerInvariant()).ToList();
            string first = args.Count > 0 ? args[0] : null;
            string Sized(string pg) => first == null ? pg : pg + "(" + string.Join(",", args) + ")";
            switch (name)
            {
                case "nvarchar":
                case "varchar":
                    return first == "max" ? "text" : Sized("varchar");
                case "sysname": return "varchar(128)";
                case "nchar":
                case "char": return Sized("char");
                case "ntext":
                case "text":
                case "xml":
                case "sql_variant": return "text";
                case "datetime": return "timestamp(3)";
                case "smalldatetime": return "timestamp(0)";
                // SQL Server's datetime2 allows up to 7 fractional digits (100 ns), but
                // PostgreSQL's timestamp allows at most 6. datetime2(7), which EF Core uses,
                // becomes timestamp(6) and loses the last digit.
                case "datetime2": return first == null ? "timestamp" : "timestamp(" + Math.Min(int.Parse(first, CultureInfo.InvariantCulture), 6) + ")";
                case "datetimeoffset": return "timestamptz";
                case "time": return "time";
                case "bit": return "boolean";
                case "tinyint": return "smallint";
                // SQL Server orders uniqueidentifier values by their byte groups starting from the
                // last six bytes. PostgreSQL's uuid orders them byte by byte from the start, so
                // ORDER BY on such a column gives a different order.
                case "uniqueidentifier": return "uuid";
                case "varbinary":
                case "binary":
                case "image": return "bytea";
                case "timestamp":
                case "rowversion":
                    rowVersion = true;
                    return "bytea";
                case "float": return first != null && int.Parse(first, CultureInfo.InvariantCulture) <= 24 ? "real" : "double precision";
                case "money": return "numeric(19,4)";
                case "smallmoney": return "numeric(10,4)";
                default: return Sized(name);
            }
        }

        // ---- helpers ------------------------------------------------------------------------

        public static Token Raw(string text) => new Token(TokenKind.Raw, text);

        public static string Quote(string name) => "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";

        public static int MatchParen(List<Token> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")") && --depth == 0) return i;
            }
            throw new FormatException("Incorrect syntax: unbalanced parentheses.");
        }

        /// <summary>The first token in [from, to) at parenthesis depth 0 that matches.</summary>
        private static int FindTop(List<Token> t, int from, int to, Func<Token, bool> match)
        {
            int depth = 0;
            for (int i = from; i < to; i++)
            {
                if (depth == 0 && match(t[i])) return i;
                if (t[i].IsSymbol("(")) depth++;
                else if (t[i].IsSymbol(")")) depth--;
            }
            return -1;
        }

        /// <summary>The comma-separated elements in [from, to) at depth 0.</summary>
        private static List<List<Token>> Elements(List<Token> t, int from, int to)
        {
            var elements = new List<List<Token>>();
            while (from < to)
            {
                int comma = FindTop(t, from, to, x => x.IsSymbol(","));
                int end = comma < 0 ? to : comma;
                if (end > from) elements.Add(t.GetRange(from, end - from));
                from = end + 1;
            }
            return elements;
        }

        /// <summary>A name such as [dbo].[T], dbo.T or T starting at <paramref name="at"/>.</summary>
        private static List<Token> QualifiedName(List<Token> t, int at, out int after)
        {
            var name = new List<Token>();
            after = at;
            while (after < t.Count && t[after].IsName)
            {
                name.Add(t[after++]);
                if (after < t.Count && t[after].IsSymbol("."))
                {
                    name.Add(t[after++]);
                }
                else
                {
                    break;
                }
            }
            return name;
        }

        /// <summary>Writes tokens as PostgreSQL; @variables become $1, $2, ... in the order of
        /// <paramref name="parameters"/>, which collects their names.</summary>
        public static string Render(List<Token> t, List<string> parameters)
        {
            var sb = new StringBuilder();
            Token previous = null;
            foreach (var token in t)
            {
                bool tight = previous != null && (token.IsSymbol(",") || token.IsSymbol(")") || token.IsSymbol(".") || previous.IsSymbol("(") || previous.IsSymbol("."));
                if (previous != null && !tight) sb.Append(' ');
                switch (token.Kind)
                {
                    case TokenKind.Word:
                        sb.Append(PostgresOnlyReserved.Contains(token.Text) ? Quote(token.Text) : token.Text);
                        break;
                    case TokenKind.Quoted:
                        sb.Append(Quote(token.Text));
                        break;
                    case TokenKind.String:
                        sb.Append('\'').Append(token.Text.Replace("'", "''")).Append('\'');
                        break;
                    case TokenKind.Hex:
                        sb.Append("'\\x").Append(token.Text).Append("'::bytea");
                        break;
                    case TokenKind.Variable:
                        if (parameters == null) throw new NotSupportedException("Variables are not allowed here.");
                        int index = parameters.FindIndex(p => string.Equals(p, token.Text, StringComparison.OrdinalIgnoreCase));
                        if (index < 0)
                        {
                            parameters.Add(token.Text);
                            index = parameters.Count - 1;
                        }
                        sb.Append('$').Append(index + 1);
                        break;
                    case TokenKind.Global:
                        throw new NotSupportedException("The SQL Server stand-in does not support @@" + token.Text + ".");
                    default:
                        sb.Append(token.Text);
                        break;
                }
                previous = token;
            }
            return sb.ToString();
        }
    }
}
