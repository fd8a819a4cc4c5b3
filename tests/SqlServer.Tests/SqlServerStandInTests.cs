// Tests of the SQL Server stand-in (stubs/SqlServer) through SqlClient, as the product reaches its
// database. They need a PostgreSQL on 127.0.0.1 (stubs/SqlServer/start.sh starts one);
// SQLSERVER_POSTGRES overrides the Npgsql connection string.
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using SqlServer;
using Xunit;

namespace SqlServer.Tests
{
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>
        /// Used as the default catalog for Open and concatenated into the DROP and CREATE
        /// statements. The Entity Framework test also spells it out in its ALTER DATABASE, so a
        /// rename has to follow there.
        /// </summary>
        public const string Database = "SqlServerTests";
        private readonly TdsServer _server;

        public StandInFixture()
        {
            // The PostgreSQL connection string comes from SQLSERVER_POSTGRES when that is set,
            // else from DefaultPostgres. Connection strings take the port from Port rather than
            // from the 0 passed here.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            // Connects to master with no options, so neither encryption nor MARS is requested.
            // DROP IF EXISTS before CREATE lets a run start empty even if a database of that name
            // is already there.
            using (var master = Open("master", ""))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + Database, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + Database, master).ExecuteNonQuery();
            }
        }

        /// <summary>The form of the product's connection strings (022 PelrobexDatabaseUtilities, 038 SessionBuilderBase).</summary>
        public string ConnectionString(string database, string options = "Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True")
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;" + options;

        /// <summary>
        /// Returns a connection already opened, which the caller owns and must dispose. The default
        /// options match ConnectionString's, so tests get encryption and MARS unless they pass
        /// otherwise.
        /// </summary>
        public SqlConnection Open(string database = Database, string options = "Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True")
        {
            var connection = new SqlConnection(ConnectionString(database, options));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Stops the server only. The test database stays in PostgreSQL until the next fixture's
        /// constructor drops it.
        /// </summary>
        public void Dispose() => _server.Dispose();
    }

    /// <summary>
    /// xUnit builds one StandInFixture before the first test of this class, passes it to each test
    /// instance's constructor and disposes it after the last test.
    /// </summary>
    public sealed class SqlServerStandInTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _fixture;

        public SqlServerStandInTests(StandInFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ParameterisedInsertReadsBackWithSqlServerTypes()
        {
            using (var c = _fixture.Open())
            {
                new SqlCommand("CREATE TABLE [dbo].[ROUNDTRIP] ([ID] [int] IDENTITY(1,1) NOT NULL, [NAME] [nvarchar](50) NOT NULL, [ENABLED] [bit] NOT NULL, "
                    + "[CREATED] [datetime] NOT NULL, [AMOUNT] [decimal](18, 2) NULL, [UID] [uniqueidentifier] NULL, [DATA] [varbinary](max) NULL, [NOTE] [nvarchar](max) NULL, "
                    + "CONSTRAINT [PK_ROUNDTRIP] PRIMARY KEY CLUSTERED ([ID] ASC) WITH (PAD_INDEX = OFF) ON [PRIMARY]) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]", c).ExecuteNonQuery();
                var uid = Guid.NewGuid();
                // One batch inserts and then selects SCOPE_IDENTITY cast to int. ExecuteScalar
                // returns the first column of that SELECT's row, and the (int) unboxing needs an
                // int, not a long or a decimal.
                var insert = new SqlCommand("INSERT INTO dbo.ROUNDTRIP (NAME, ENABLED, CREATED, AMOUNT, UID, DATA, NOTE) VALUES (@name, @enabled, @created, @amount, @uid, @data, @note); "
                    + "SELECT CAST(SCOPE_IDENTITY() AS int)", c);
                insert.Parameters.AddWithValue("@name", "Widget ü");
                insert.Parameters.AddWithValue("@enabled", true);
                // Given SqlDbType.DateTime explicitly, so the value goes as datetime and must read
                // back equal to the second.
                insert.Parameters.Add("@created", SqlDbType.DateTime).Value = new DateTime(2024, 5, 6, 7, 8, 9);
                insert.Parameters.AddWithValue("@amount", 12.5m);
                insert.Parameters.AddWithValue("@uid", uid);
                insert.Parameters.AddWithValue("@data", new byte[] { 1, 2, 3 });
                // 5000 characters is past 4000, the longest non-max nvarchar length, so SqlClient
                // sends this parameter as nvarchar(max).
                insert.Parameters.AddWithValue("@note", new string('x', 5000));
                int id = (int)insert.ExecuteScalar();

                // Combines TOP, the NOLOCK table hint and an N'' literal in LIKE with a parameter
                // in one query.
                var select = new SqlCommand("SELECT TOP 1 * FROM [dbo].[ROUNDTRIP] WITH (NOLOCK) WHERE [ID] = @id AND NAME LIKE N'Widget%'", c);
                select.Parameters.AddWithValue("@id", id);
                using (var r = select.ExecuteReader())
                {
                    Assert.True(r.Read());
                    // Ordinal 1 is NAME because ID is ordinal 0, and the reader must report column
                    // names in the upper case they were declared with.
                    Assert.Equal("NAME", r.GetName(1));
                    Assert.Equal("Widget ü", r["NAME"]);
                    Assert.True(r.GetBoolean(2));
                    Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), r.GetDateTime(3));
                    // Decimal equality ignores scale, so 12.50m matches the 12.5 inserted,
                    // whatever scale the column returns.
                    Assert.Equal(12.50m, r.GetDecimal(4));
                    Assert.Equal(uid, r.GetGuid(5));
                    Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])r["DATA"]);
                    Assert.Equal(5000, r.GetString(7).Length);
                    // The table holds only the one inserted row, so a second Read must return
                    // false.
                    Assert.False(r.Read());
                }
                // Compares the bit column with the integer 1. The single row has ENABLED true, so
                // the count is 1.
                Assert.Equal(1, (int)new SqlCommand("SELECT COUNT(*) FROM ROUNDTRIP WHERE ENABLED = 1", c).ExecuteScalar());
            }
        }

        [Fact]
        public void RollbackUndoesTheTransactionAndAFailedStatementOnlyItself()
        {
            using (var c = _fixture.Open())
            {
                new SqlCommand("CREATE TABLE TXTEST (ID int NOT NULL PRIMARY KEY, NAME nvarchar(20) NULL)", c).ExecuteNonQuery();
                using (var tx = c.BeginTransaction())
                {
                    Assert.Equal(1, new SqlCommand("INSERT INTO TXTEST (ID, NAME) VALUES (1, 'gone')", c, tx).ExecuteNonQuery());
                    tx.Rollback();
                }
                // A count of 0 shows the rolled-back row is gone. Here and below, the (int) cast
                // also requires COUNT(*) to come back as an int.
                Assert.Equal(0, (int)new SqlCommand("SELECT COUNT(*) FROM TXTEST", c).ExecuteScalar());

                using (var tx = c.BeginTransaction())
                {
                    new SqlCommand("INSERT INTO TXTEST (ID) VALUES (2)", c, tx).ExecuteNonQuery();
                    // A second ID 2 breaks the primary key. The exception must leave the
                    // transaction usable, so ID 3 still goes in and Commit keeps 2 and 3, which
                    // the count of 2 below checks.
                    Assert.Throws<SqlException>(() => new SqlCommand("INSERT INTO TXTEST (ID) VALUES (2)", c, tx).ExecuteNonQuery());
                    new SqlCommand("INSERT INTO TXTEST (ID) VALUES (3)", c, tx).ExecuteNonQuery();
                    tx.Commit();
                }
                Assert.Equal(2, (int)new SqlCommand("SELECT COUNT(*) FROM TXTEST", c).ExecuteScalar());
            }
        }

        [Fact]
        public void BackendErrorsSurfaceAsSqlExceptionsWithTheNumbersTheCodeTests()
        {
            using (var c = _fixture.Open())
            {
                new SqlCommand("CREATE TABLE DUPTEST (ID int NOT NULL, CONSTRAINT PK_DUPTEST PRIMARY KEY (ID))", c).ExecuteNonQuery();
                new SqlCommand("INSERT INTO DUPTEST VALUES (1)", c).ExecuteNonQuery();
                // The duplicate key must surface as SqlException number 2627, and the unknown
                // table below as 208.
                var duplicate = Assert.Throws<SqlException>(() => new SqlCommand("INSERT INTO DUPTEST VALUES (1)", c).ExecuteNonQuery());
                Assert.Equal(2627, duplicate.Number);
                var missing = Assert.Throws<SqlException>(() => new SqlCommand("SELECT * FROM NOSUCHTABLE", c).ExecuteScalar());
                Assert.Equal(208, missing.Number);
                // The refused duplicate left the one earlier row in place.
                Assert.Equal(1, (int)new SqlCommand("SELECT COUNT(*) FROM DUPTEST", c).ExecuteScalar());
            }
        }

        [Fact]
        public void CatalogQueriesOfTheDatabaseChecksAnswer()
        {
            using (var c = _fixture.Open())
            {
                // ExecuteScalar gives null when no row comes back, so before the CREATE the table
                // must not appear in sys.tables.
                Assert.Null(new SqlCommand("SELECT * FROM sys.tables WHERE name = 'AUDITLOG'", c).ExecuteScalar());
                new SqlCommand("CREATE TABLE [dbo].[AUDITLOG] ([ID] [int] NOT NULL)", c).ExecuteNonQuery();
                // Created as [AUDITLOG], the name comes back from sys.tables in lower case, yet
                // the WHERE on the upper-case name still matches. The first column of SELECT *
                // must be the name.
                Assert.Equal("auditlog", (string)new SqlCommand("SELECT * FROM sys.tables WHERE name = 'AUDITLOG'", c).ExecuteScalar());
                var exists = new SqlCommand("SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE [TABLE_NAME] = @table", c);
                exists.Parameters.Add(new SqlParameter("@table", "AUDITLOG"));
                // The same check through INFORMATION_SCHEMA, with the table name as a parameter,
                // must count exactly one table.
                Assert.Equal(1, (int)exists.ExecuteScalar());

                string version = (string)new SqlCommand("select SERVERPROPERTY('productversion')", c).ExecuteScalar();
                // SERVERPROPERTY('productversion') must answer with the server's ProductVersion
                // constant, as a string.
                Assert.Equal(TdsServer.ProductVersion, version);
                new SqlCommand("ALTER DATABASE CURRENT SET COMPATIBILITY_LEVEL = 130", c).ExecuteNonQuery();
                // Convert.ToInt32 accepts whatever integer type compatibility_level comes back as.
                // The value must be the 130 just set on the current database, found through
                // DB_NAME().
                Assert.Equal(130, Convert.ToInt32(new SqlCommand("SELECT compatibility_level FROM sys.databases WHERE name = DB_NAME()", c).ExecuteScalar()));
            }
        }

        [Fact]
        public void DeleteTopRemovesAtMostTheBatchSize()
        {
            using (var c = _fixture.Open())
            {
                new SqlCommand("CREATE TABLE PRUNE (ID int IDENTITY(1,1) PRIMARY KEY, TENANTID int NOT NULL, [TIMESTAMP] datetime NOT NULL)", c).ExecuteNonQuery();
                for (int i = 0; i < 5; i++)
                {
                    new SqlCommand("INSERT INTO PRUNE (TENANTID, [TIMESTAMP]) VALUES (7, '2020-01-01')", c).ExecuteNonQuery();
                }
                var delete = new SqlCommand("DELETE TOP (@batchSize) FROM dbo.PRUNE WHERE TENANTID = @tenantId AND [TIMESTAMP] < @cutoff", c);
                delete.Parameters.AddWithValue("@batchSize", 2);
                delete.Parameters.AddWithValue("@tenantId", 7);
                delete.Parameters.AddWithValue("@cutoff", new DateTime(2021, 1, 1));
                Assert.Equal(2, delete.ExecuteNonQuery());
                Assert.Equal(3, (int)new SqlCommand("SELECT COUNT(*) FROM PRUNE", c).ExecuteScalar());
            }
        }

        [Fact]
        public void EntityFrameworkCoreBatchesRun()
        {
            using (var c = _fixture.Open())
            {
                // EnsureCreated's checks, then SaveChanges' batches (EF Core SqlServer 10).
                new SqlCommand("IF SERVERPROPERTY('EngineEdition') <> 5\nBEGIN\n    ALTER DATABASE [SqlServerTests] SET READ_COMMITTED_SNAPSHOT ON;\nEND;", c).ExecuteNonQuery();
                new SqlCommand("CREATE TABLE [EfBlogs] ([Id] int NOT NULL IDENTITY, [Name] nvarchar(max) NULL, CONSTRAINT [PK_EfBlogs] PRIMARY KEY ([Id]));", c).ExecuteNonQuery();
                // Returns 1 because EfBlogs, just created, is a user table with no extended
                // property. The IF EXISTS ... SELECT 1 ELSE SELECT 0 form must yield a single
                // scalar.
                Assert.Equal(1, (int)new SqlCommand("IF EXISTS (SELECT * FROM [sys].[objects] o WHERE [o].[type] = 'U' AND [o].[is_ms_shipped] = 0 AND [o].[object_id] NOT IN "
                    + "(SELECT [ep].[major_id] FROM [sys].[extended_properties] AS [ep] WHERE [ep].[minor_id] = 0 AND [ep].[class] = 1)) SELECT 1 ELSE SELECT 0", c).ExecuteScalar());

                // With NOCOUNT on, the OUTPUT clause gives the only result. EfBlogs is new, so the
                // first identity is 1.
                var insert = new SqlCommand("SET IMPLICIT_TRANSACTIONS OFF;\nSET NOCOUNT ON;\nINSERT INTO [EfBlogs] ([Name])\nOUTPUT INSERTED.[Id]\nVALUES (@p0);", c);
                insert.Parameters.AddWithValue("@p0", "a");
                Assert.Equal(1, (int)insert.ExecuteScalar());
                // ON 1=0 never matches, so every source row is inserted. OUTPUT pairs each new Id
                // with its _Position, giving (2, 0) for b and (3, 1) for c, in that order.
                var merge = new SqlCommand("SET NOCOUNT ON;\nMERGE [EfBlogs] USING (\nVALUES (@p0, 0),\n(@p1, 1)) AS i ([Name], _Position) ON 1=0\nWHEN NOT MATCHED THEN\n"
                    + "INSERT ([Name])\nVALUES (i.[Name])\nOUTPUT INSERTED.[Id], i._Position;", c);
                merge.Parameters.AddWithValue("@p0", "b");
                merge.Parameters.AddWithValue("@p1", "c");
                using (var reader = merge.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal((2, 0), (reader.GetInt32(0), reader.GetInt32(1)));
                    Assert.True(reader.Read());
                    Assert.Equal((3, 1), (reader.GetInt32(0), reader.GetInt32(1)));
                }
                // Two statements run in one batch, each with OUTPUT 1: Id 2 is renamed to bb and
                // Id 3 is deleted. ExecuteScalar reads the 1 from the first result.
                var update = new SqlCommand("SET IMPLICIT_TRANSACTIONS OFF;\nSET NOCOUNT ON;\nUPDATE [EfBlogs] SET [Name] = @p0\nOUTPUT 1\nWHERE [Id] = @p1;\n"
                    + "DELETE FROM [EfBlogs]\nOUTPUT 1\nWHERE [Id] = @p2;", c);
                update.Parameters.AddWithValue("@p0", "bb");
                update.Parameters.AddWithValue("@p1", 2);
                update.Parameters.AddWithValue("@p2", 3);
                Assert.Equal(1, (int)update.ExecuteScalar());
                // What remains is a and bb, so MIN gives a and MAX gives bb, joined by + as in
                // T-SQL.
                Assert.Equal("a|bb", (string)new SqlCommand("SELECT MIN([Name]) + '|' + MAX([Name]) FROM [EfBlogs]", c).ExecuteScalar());
            }
        }

        [Fact]
        public void MarsRunsACommandWhileAReaderIsOpen()
        {
            using (var c = _fixture.Open())
            {
                new SqlCommand("CREATE TABLE MARSTEST (ID int NOT NULL, TXT nvarchar(max) NULL)", c).ExecuteNonQuery();
                // Inserts twenty rows with IDs 0 to 19, each carrying 4000 characters of text.
                for (int i = 0; i < 20; i++)
                {
                    var insert = new SqlCommand("INSERT INTO MARSTEST VALUES (@id, @txt)", c);
                    insert.Parameters.AddWithValue("@id", i);
                    insert.Parameters.AddWithValue("@txt", new string('m', 4000));
                    insert.ExecuteNonQuery();
                }
                int seen = 0;
                // This reader stays open while each loop pass runs another command on the same
                // connection. That needs the MultipleActiveResultSets=True which Open passes by
                // default.
                using (var reader = new SqlCommand("SELECT ID FROM MARSTEST ORDER BY ID", c).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var count = new SqlCommand("SELECT COUNT(*) FROM MARSTEST WHERE ID <= @id", c);
                        count.Parameters.AddWithValue("@id", reader.GetInt32(0));
                        // Rows arrive in ID order, so for ID i there are i + 1 IDs up to i. ID 0
                        // gives 1 and ID 19 gives 20, matching ++seen each time.
                        Assert.Equal(++seen, (int)count.ExecuteScalar());
                    }
                }
                Assert.Equal(20, seen);
            }
        }

        [Fact]
        public void MonoSqlClientLogsInAndQueries()
        {
            // A new GUID in the name gives each run its own directory for the compiled client.
            string dir = Path.Combine(Path.GetTempPath(), "sqlserver-standin-mono-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // A small client built and run under Mono's System.Data.SqlClient. It opens the
            // connection string given as its first argument, runs a parameterised query inside a
            // transaction, prints the scalar and rolls back.
            File.WriteAllText(Path.Combine(dir, "client.cs"), @"
using System; using System.Data.SqlClient;
class Client { static void Main(string[] a) {
  using (var c = new SqlConnection(a[0])) { c.Open();
    var cmd = new SqlCommand(""SELECT @n + ' ' + CAST(COUNT(*) AS nvarchar(10)) FROM sys.databases WHERE name = DB_NAME()"", c);
    cmd.Parameters.AddWithValue(""@n"", ""mono"");
    using (var tx = c.BeginTransaction()) { cmd.Transaction = tx; Console.Write(cmd.ExecuteScalar()); tx.Rollback(); } } } }");
            // mcs must compile the client without writing anything to standard error.
            Assert.Equal("", Run("mcs", "-r:System.Data -out:client.exe client.cs", dir).Error);
            // Runs once with no options, so no encryption or MARS, and once with encryption and
            // MARS on.
            foreach (string options in new[] { "", "Encrypt=true;TrustServerCertificate=true;MultipleActiveResultSets=True" })
            {
                var result = Run("mono", "client.exe \"" + _fixture.ConnectionString(StandInFixture.Database, options) + "\"", dir);
                // The current database appears once in sys.databases, so the query prints "mono",
                // a space and 1.
                Assert.Equal("mono 1", result.Output);
            }
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Starts the program in the given directory and returns after it has exited. Both streams
        /// are read to their end and trimmed, so a trailing newline does not affect comparisons.
        /// </summary>
        private static (string Output, string Error) Run(string program, string arguments, string directory)
        {
            var info = new ProcessStartInfo(program, arguments) { WorkingDirectory = directory, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                return (output.Trim(), error.Trim());
            }
        }
    }
}
