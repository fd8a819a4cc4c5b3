// The schema script of 077 (src/Scripts/CreateDB.sql) applied through the SQL Server stand-in
// (stubs/SqlServer) with SqlClient, and 038's NHibernate configuration working on the result.
// They need a PostgreSQL on 127.0.0.1 (stubs/SqlServer/start.sh --postgres-only starts one);
// SQLSERVER_POSTGRES overrides the Npgsql connection string.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using NHibernate.Linq;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Repository.Workflow;
using SqlServer;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// All test classes in the collection share this instance. The constructor starts the server,
    /// recreates the database, runs the schema script and only then builds the session factory, so
    /// the mappings meet an existing schema. Dispose stops the server once, after the whole
    /// collection.
    /// </summary>
    public sealed class DatabaseFixture : IDisposable
    {
        /// <summary>
        /// Used both as the default Initial Catalog and, by concatenation, in the DROP and CREATE
        /// statements, so it must stay a plain identifier.
        /// </summary>
        public const string Database = "DatabaseTests";
        /// <summary>
        /// The entities saved by the tests set their TenantId themselves, because the session
        /// factory has no tenant listener.
        /// </summary>
        public const int TenantId = 1;
        /// <summary>
        /// ConnectionString reads its port from this server, so connections work only after Start.
        /// </summary>
        private readonly TdsServer _server;

        public DatabaseFixture()
        {
            _server = new TdsServer(0, System.Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);
            _server.Start();
            using (var master = Open("master"))
            {
                // Both statements run on master, because a database can't be dropped from a
                // connection to itself. Dropping first means each run begins from an empty schema.
                new SqlCommand("DROP DATABASE IF EXISTS " + Database, master).ExecuteNonQuery();
                new SqlCommand("CREATE DATABASE " + Database, master).ExecuteNonQuery();
            }
            using (var connection = Open())
            {
                // The script is read from the test output directory, so CreateDB.sql must be
                // copied there. It runs as a single command on the new database.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
            }
            SessionFactory = BuildSessionFactory();
        }

        /// <summary>
        /// One factory for the whole collection. Each test opens and disposes its own sessions.
        /// </summary>
        public ISessionFactory SessionFactory { get; }

        /// <summary>The form of the product's connection strings (038 SessionBuilderBase).</summary>
        public string ConnectionString(string database = Database)
            => "Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes;MultipleActiveResultSets=True";

        /// <summary>
        /// Returns an already opened connection that the caller must dispose. Pass "master" for
        /// server-level commands.
        /// </summary>
        public SqlConnection Open(string database = Database)
        {
            var connection = new SqlConnection(ConnectionString(database));
            connection.Open();
            return connection;
        }

        /// <summary>As SessionBuilderBase.BuildSessionFactory builds it, without its tenant listener (which refuses 038's workflow
        /// entities: their maps carry no TenantId): the entities carry their tenant themselves. The builder itself can't be used:
        /// it takes its connection string only through Encryption.DecryptString, whose key the code hides (shared/missing.md).</summary>
        private ISessionFactory BuildSessionFactory()
        {
            // FluentConfiguration supplies the mappings. DataBaseIntegration then replaces its
            // connection settings.
            var configuration = FluentConfigurator.FluentConfiguration(SessionBuilderType.ThreadStatic, null, null).BuildConfiguration();
            configuration.DataBaseIntegration(db =>
            {
                db.ConnectionString = ConnectionString();
                db.Dialect<MsSql2012Dialect>();
                db.BatchSize = 100;
                db.Timeout = 30;
                // With Hbm2DDLKeyWords.None, NHibernate does not query the server's reserved words
                // while the factory is built.
                db.KeywordsAutoImport = Hbm2DDLKeyWords.None;
            });
            return configuration.BuildSessionFactory();
        }

        public void Dispose() => _server.Dispose();
    }

    /// <summary>One database for every test class: they share the fixture and run one after another.</summary>
    [CollectionDefinition(nameof(DatabaseFixture))]
    public sealed class DatabaseCollection : ICollectionFixture<DatabaseFixture> { }

    /// <summary>
    /// Shares the database with the other classes of the collection, so rows saved here stay
    /// visible to them, and each test uses its own keys.
    /// </summary>
    [Collection(nameof(DatabaseFixture))]
    public sealed class CreateDatabaseTests
    {
        private readonly DatabaseFixture _fixture;

        public CreateDatabaseTests(DatabaseFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void ScriptCreatesTheDatabaseAtTheCurrentVersion()
        {
            using (var connection = _fixture.Open())
            {
                // The checks of 077 IManDatabaseUtils: created means AUDITLOG exists, the version is SYSOPTS.DBVERSION.
                Assert.NotNull(new SqlCommand("SELECT * FROM sys.tables WHERE name = 'AUDITLOG'", connection).ExecuteScalar());
                // The cast means DBVERSION is read back as text, so the version is compared as the
                // string "6.07".
                Assert.Equal("6.07", (string)new SqlCommand("SELECT DBVERSION FROM SYSOPTS", connection).ExecuteScalar());
                // The four columns are selected so that the query fails if any of them is missing.
                // Only KEKESCROW is checked, and it must still be NULL on a fresh database.
                using (var reader = new SqlCommand("SELECT TOP 1 KEKESCROW, KEKESCROWSALT, KEKESCROWKDF, KEKESCROWCREATEDUTC FROM dbo.SYSOPTS", connection).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.True(reader.IsDBNull(0));
                }
            }
        }

        [Fact]
        public void RepositorySessionSavesAndQueriesEntities()
        {
            int scheduleId;
            using (var session = _fixture.SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                var integration = new IntegrationInstance { IntegrationId = "JOB1", Description = "Nightly export", ConfigurationFile = "job1.xml", NextInstance = 1, TenantId = DatabaseFixture.TenantId };
                // The read-back expects exactly this one row, so saving the integration must also
                // save the items of its IntegrationSecurity collection.
                integration.IntegrationSecurity.Add(new IntegrationSecurity { UserId = "admin", RoleId = 2, ApplicationId = "IMan" });
                session.Save(integration);
                var schedule = new JobSchedule { JobId = "JOB1", Description = "Every hour", HourInterval = 1, StartDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2030, 1, 1), TenantId = DatabaseFixture.TenantId };
                // Save returns the generated key, which is used later with Get in a new session.
                scheduleId = (int)session.Save(schedule);
                var attachment = new WorkflowDocumentAttachment { Description = "Invoice", User = "admin", DocumentType = "pdf", TenantId = DatabaseFixture.TenantId };
                // Written as a stream and read back through DocumentBytes, which must give the
                // same three bytes.
                attachment.DocumentImage = new MemoryStream(new byte[] { 1, 2, 3 });
                session.Save(attachment);
                transaction.Commit();
                // A non-null Version after Commit shows that the version column is mapped and set
                // on insert.
                Assert.NotNull(schedule.Version);
            }

            // A new session, so the values come from the database and not from the first session's
            // cache.
            using (var session = _fixture.SessionFactory.OpenSession())
            {
                var integration = session.Query<IntegrationInstance>().Single(i => i.IntegrationId == "JOB1");
                Assert.Equal(DatabaseFixture.TenantId, integration.TenantId);
                Assert.Equal("Nightly export", integration.Description);
                Assert.Equal("admin", Assert.Single(integration.IntegrationSecurity).UserId);
                var schedule = session.Get<JobSchedule>(scheduleId);
                Assert.Equal("Every hour", schedule.Description);
                // Single holds only while no other test in the shared database saves an
                // attachment.
                Assert.Equal(new byte[] { 1, 2, 3 }, session.Query<WorkflowDocumentAttachment>().Single().DocumentBytes);
            }
        }

        [Fact]
        public void StaleEndpointUpdateIsRefusedInsteadOfOverwriting()
        {
            using (var session = _fixture.SessionFactory.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                session.Save(new HttpListenerEndpoint { HttpListenerEndpointId = "ORDERS", Description = "Orders", Route = "orders", TenantId = DatabaseFixture.TenantId, DateCreated = DateTimeOffset.UtcNow, DateUpdated = DateTimeOffset.UtcNow });
                transaction.Commit();
            }

            // Both sessions load the row before either changes it, so both hold the same version.
            using (var first = _fixture.SessionFactory.OpenSession())
            using (var second = _fixture.SessionFactory.OpenSession())
            {
                var mine = first.Query<HttpListenerEndpoint>().Single(e => e.HttpListenerEndpointId == "ORDERS");
                var theirs = second.Query<HttpListenerEndpoint>().Single(e => e.HttpListenerEndpointId == "ORDERS");
                using (var transaction = first.BeginTransaction())
                {
                    mine.Description = "Sales orders";
                    mine.DateUpdated = DateTimeOffset.UtcNow;
                    // Commit writes the change and advances the row's version.
                    transaction.Commit();
                }

                // theirs still carries the old version, so the UPDATE issued by Flush matches no
                // row and NHibernate throws instead of overwriting.
                theirs.Description = "Web orders";
                Assert.Throws<StaleObjectStateException>(() => second.Flush());
            }

            // The first writer's description survives.
            using (var session = _fixture.SessionFactory.OpenSession())
                Assert.Equal("Sales orders", session.Query<HttpListenerEndpoint>().Single(e => e.HttpListenerEndpointId == "ORDERS").Description);
        }
    }
}
