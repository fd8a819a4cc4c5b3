// Tests of 022 (Pelrobex.Utils.Data): the dialect and database class a connection string yields, and
// the DB writer's path (parameterised insert, identity, transaction) through OdbcDatabase against the
// SQL Server stand-in (stubs/SqlServer) with the FreeTDS ODBC driver (Debian's tdsodbc), and the
// engine version / compatibility level check through SqlClient. They need a PostgreSQL on 127.0.0.1
// (stubs/SqlServer/start.sh --postgres-only starts one); SQLSERVER_POSTGRES overrides the Npgsql
// connection string.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Repository.DbConnection;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Data.Dialect;
using SqlServer;
using Xunit;
using SqlServerDialect = Pelrobex.Utils.Data.Dialect.SqlServer;

namespace UtilsData.Tests
{
    public sealed class StandInFixture : IDisposable
    {
        /// <summary>
        /// This name is the default catalog for OpenSql and the catalog in the ODBC string. The
        /// database is dropped and recreated at each fixture start, so a table left by an earlier
        /// run cannot make the insert test's CREATE TABLE fail.
        /// </summary>
        public const string Database = "UtilsDataTests";
        private readonly TdsServer _server;

        public StandInFixture()
        {
            // Port 0 is passed in and the connection strings read _server.Port afterwards, so they
            // are only usable once Start has run.
            _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            // The admin statements run against master because the test database may not exist yet,
            // and a database cannot be dropped while connected to it.
            using (var master = OpenSql("master"))
            {
                new SqlCommand("DROP DATABASE IF EXISTS " + Database, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + Database, master).ExecuteNonQuery();
            }
        }

        /// <summary>A user database as the DB reader/writer reach it: an ODBC driver string.</summary>
        public string OdbcConnectionString => "Driver={FreeTDS};Server=127.0.0.1;Port=" + _server.Port + ";Database=" + Database + ";Uid=sa;Pwd=unused;TDS_Version=7.4;";

        public SqlConnection OpenSql(string database = Database)
        {
            var connection = new SqlConnection("Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;");
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Only the server is stopped here; the database stays until the next fixture start drops
        /// it.
        /// </summary>
        public void Dispose() => _server.Dispose();
    }

    public sealed class UtilsDataTests : IClassFixture<StandInFixture>
    {
        private readonly StandInFixture _fixture;

        public UtilsDataTests(StandInFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// An unrecognised driver name (libtdsodbc.so) yields no dialect. The null-conditional
        /// reads in the body turn that null into a null type and a null schema, so it fits the same
        /// two assertions.
        /// </summary>
        [Theory]
        [InlineData("msodbcsql17.dll", typeof(SqlServerDialect), "dbo")]
        [InlineData("SQLNCLI11", typeof(SqlServerDialect), "dbo")]
        [InlineData("myodbc8w.dll", typeof(MySql), "")]
        [InlineData("psqlodbc35w.dll", typeof(PostgreSQL), "public")]
        [InlineData("SQORA32.DLL", typeof(Oracle), "")]
        [InlineData("Microsoft.ACE.OLEDB.12.0", typeof(Access), "")]
        [InlineData("aceodbc.dll", typeof(Access), "")]
        [InlineData("libtdsodbc.so", null, null)]
        public void DriverOrProviderNameChoosesTheDialect(string providerDriver, Type dialectType, string defaultSchema)
        {
            IDialect dialect = DialectFactory.GetDialect(providerDriver);
            Assert.Equal(dialectType, dialect?.GetType());
            Assert.Equal(defaultSchema, dialect?.DefaultSchema);
        }

        [Fact]
        public void ConnectionStringTypeChoosesTheDatabaseClassAndAManagedIdResolvesFirst()
        {
            // Id "42" is resolved through StoredConnections, standing in for the mediator, to an
            // OLE DB provider string.
            var factory = new ManagedDatabaseConnectionFactory(new StoredConnections { ["42"] = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=c:\\db.accdb" });
            // A Driver= string gives OdbcDatabase, and the managed id gives OleDbDatabase once its
            // stored Provider= string is fetched. A string with neither keyword throws
            // ConnectionTypeNotSupportedException.
            Assert.IsType<OdbcDatabase>(DatabaseFactory.GetDatabase(factory.GetDatabaseConnection("Driver={FreeTDS};Server=x")));
            Assert.IsType<OleDbDatabase>(DatabaseFactory.GetDatabase(factory.GetManagedDatabaseConnection("42")));
            Assert.Throws<ConnectionTypeNotSupportedException>(() => DatabaseFactory.GetDatabase(factory.GetDatabaseConnection("Data Source=x;Initial Catalog=y")));
        }

        [Fact]
        public void ParameterisedInsertGetsItsIdentityAndRollsBack()
        {
            var factory = new ManagedDatabaseConnectionFactory(new StoredConnections { ["7"] = _fixture.OdbcConnectionString });
            using (IDatabase db = DatabaseFactory.OpenDatabase(factory.GetManagedDatabaseConnection("7")))
            {
                // Parse separates the schema from the quoted table and drops the quotes.
                // EscapeEntity then double-quotes each part again, so the space in the table name
                // is kept.
                var table = NamespacedTable.Parse("dbo.\"Order Lines\"", db);
                Assert.Equal("Order Lines", table.Table);
                Assert.Equal("\"dbo\".\"Order Lines\"", table.EscapeEntity(db));
                // The table is created before the transaction starts, so it survives the rollback.
                // That lets the last query count zero rows instead of failing on a missing table.
                PelrobexDatabaseUtilities.ExecuteCommand((DbConnection)db.Connection,
                    "CREATE TABLE " + table.EscapeEntity(db) + " (ID int IDENTITY(1,1) PRIMARY KEY, NAME nvarchar(50) NOT NULL)");

                var traces = new RecordingTracer();
                using (DbTransaction transaction = db.StartTransaction())
                {
                    // With a transaction pending, the command must be given both the connection
                    // and that transaction, or ADO.NET refuses to run it.
                    DbCommand insert = db.GetCommand();
                    insert.Connection = (DbConnection)db.Connection;
                    insert.Transaction = transaction;
                    // ODBC binds parameters by position to the ? markers, so order matters and the
                    // name only shows up in the trace ("NAME - Widget").
                    insert.CommandText = "INSERT INTO " + table.EscapeEntity(db) + " (NAME) VALUES (?)";
                    DbParameter name = db.GetParameter();
                    name.ParameterName = "NAME";
                    name.Value = "Widget";
                    insert.Parameters.Add(name);

                    // The table is new with IDENTITY(1,1), so the first row's id is 1. The trace
                    // shows that the dialect runs the text with "; SELECT SCOPE_IDENTITY();"
                    // appended. The next asserts show that CommandText is afterwards back to the
                    // plain INSERT.
                    long id = new SqlServerDialect().Insert(insert, new DbTraceWriter(traces), "ID");

                    Assert.Equal(1, id);
                    Assert.Equal("INSERT INTO \"dbo\".\"Order Lines\" (NAME) VALUES (?)", insert.CommandText);
                    Assert.Equal(new[] { insert.CommandText + "; SELECT SCOPE_IDENTITY();", "NAME - Widget" + Environment.NewLine }, traces.Data);
                    // Passing the transaction lets this read see the row before it is committed.
                    using (DbDataReader reader = db.ExecuteReader(db.Connection, "SELECT NAME FROM " + table.EscapeEntity(db), 0, transaction))
                    {
                        Assert.True(reader.Read());
                        Assert.Equal("Widget", reader.GetString(0));
                    }
                    transaction.Rollback();
                }
                // QueryDatabase opens its own connection from the ODBC string after the rollback.
                // Zero rows shows the insert was undone.
                Assert.Equal(0, db.QueryDatabase(_fixture.OdbcConnectionString, "SELECT * FROM " + table.EscapeEntity(db)).Rows.Count);
            }
        }

        [Fact]
        public void CompatibilityLevelBelowTheMinimumIsRefusedAndCanBeRaised()
        {
            using (SqlConnection connection = _fixture.OpenSql())
            {
                // Level 120 is below the supported minimum, so EnsureSupportedDatabase throws
                // until the level is raised.
                PelrobexDatabaseUtilities.SetCompatibilityLevel(connection, 120);
                Assert.Throws<IManDatabaseVersionException>(() => PelrobexDatabaseUtilities.EnsureSupportedDatabase(connection));

                SQLServerVersionEnum version = PelrobexDatabaseUtilities.DetermineSQLVersion(connection);
                Assert.Equal(SQLServerVersionEnum.SQLServer2022, version);
                PelrobexDatabaseUtilities.SetCompatibilityLevel(connection, PelrobexDatabaseUtilities.HighestCompatibilityLevel(version));
                Assert.Equal(160, PelrobexDatabaseUtilities.DetermineCompatibilityLevel(connection));
                PelrobexDatabaseUtilities.EnsureSupportedDatabase(connection);
            }
        }

        /// <summary>The stored database connections the mediator hands out (038's GetByIdRequest).</summary>
        private sealed class StoredConnections : Dictionary<string, string>, IMediator
        {
            /// <summary>
            /// Only GetByIdRequest is handled; any other request fails the cast. An id missing from
            /// the dictionary throws KeyNotFoundException from the indexer. The remaining IMediator
            /// members throw NotSupportedException.
            /// </summary>
            public Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
            {
                var byId = (GetByIdRequest)(object)request;
                return Task.FromResult((TResponse)(object)new DbConnectionDto { Id = byId.DatabaseConnectionId, ConnectionString = this[byId.DatabaseConnectionId] });
            }

            public Task<object> Send(object request, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task Publish(object notification, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification => throw new NotSupportedException();
        }

        /// <summary>
        /// Keeps only the data argument of each trace, in call order, which is what the insert test
        /// compares.
        /// </summary>
        private sealed class RecordingTracer : ITracerSlim
        {
            public List<string> Data { get; } = new List<string>();

            public void WriteTrace(TraceType traceType, TraceLevel level, string traceName, string data) => Data.Add(data);
        }
    }
}
