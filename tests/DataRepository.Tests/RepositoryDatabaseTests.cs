/*
 * Runs the repository's MediatR requests against a real SQL Server database, using the container
 * from RepositoryPipelineTests.BuildContainer on an open SqlConnection. ProductDatabase starts a
 * TdsServer, drops and recreates the test database through master, and runs CreateDB.sql on it.
 * All tests in the class then share that one database. Each test opens its own connection, seeds
 * rows with raw SQL, sends requests through the mediator and checks the results or reads the rows
 * back. Because the database is shared, a test deletes the rows of every table it seeds before
 * inserting.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;
using Autofac;
using MediatR;
using Pelrobex.Data.Model.SchedulingOptions;
using SqlServer;
using Xunit;

namespace DataRepository.Tests
{
    /// <summary>
    /// The repository's handlers over a product database made by 077's CreateDB.sql on the SQL Server stand-in
    /// (started in-process), joined as in <see cref="RepositoryPipelineTests"/>, for tenant 1.
    /// </summary>
    public class RepositoryDatabaseTests : IClassFixture<RepositoryDatabaseTests.ProductDatabase>
    {
        /// <summary>
        /// Given by xUnit through IClassFixture: one instance is built before the first test of the
        /// class and disposed after the last.
        /// </summary>
        private readonly ProductDatabase _database;

        public RepositoryDatabaseTests(ProductDatabase database)
        {
            _database = database;
        }

        /// <summary>
        /// The theory runs once per entry, with the request as its single object argument. Each
        /// request names an id for which the test expects the freshly created database to return
        /// nothing.
        /// </summary>
        public static IEnumerable<object[]> RequestsForNothingStored => new[]
        {
            new object[] { new Pelrobex.Data.Repository.Function.GetByIdRequest(0) },
            new object[] { new Pelrobex.Data.Repository.CustomPropertySets.GetByIdRequest(0, true) },
            new object[] { new Pelrobex.Data.Repository.CustomPropertySets.GetCustomPropertySetRequest(0) },
            new object[] { new Pelrobex.Data.Repository.Ftp.GetByIdRequest(string.Empty) },
            new object[] { new Pelrobex.Data.Repository.CustomProperties.GetPropertyByIdRequest(999) },
            new object[] { new Pelrobex.Data.Repository.Lookups.LookupGetByIdRequest("NOLOOKUP") },
            new object[] { new Pelrobex.Data.Repository.Lookups.LookupTableGetByIdRequest("NOTABLE") },
            new object[] { new Pelrobex.Data.Repository.WebBehaviours.GetWebBehaviourByIdRequest("NOBEHAVIOUR") },
        };

        [Theory]
        [MemberData(nameof(RequestsForNothingStored))]
        public async Task GettingByAnIdThatNamesNothingGivesNoResult(object request)
        {
            // Declared before the container so it is disposed after it, because the container's
            // session is opened on this connection.
            using var connection = _database.Open();
            using var container = RepositoryPipelineTests.BuildContainer(connection);

            // Send(object) dispatches on the request's runtime type, so one theory covers every
            // request type. The handler must return null for an unknown id, not throw.
            Assert.Null(await container.Resolve<IMediator>().Send(request));
        }

        [Fact]
        public async Task SchedulingOptionsSavedWithoutAnIdUpdateTheStoredRow()
        {
            using var connection = _database.Open();
            // Leaves exactly one SCHEDOPTS row, with tenant 1, ID 1, PAUSESCHED 0 and
            // AUDITRETAINDAYS 365, so the command below has one stored row to act on.
            new SqlCommand("DELETE FROM SCHEDOPTS; INSERT INTO SCHEDOPTS (ID, TENANTID, PAUSESCHED, RUNNOWBLACKOUT, AUDITRETAINDAYS) VALUES (1, 1, 0, 1, 365)", connection).ExecuteNonQuery();
            // Disposing the container here ends its lifetime scope, and with it the per-scope
            // session, before the rows are read back on the same connection.
            using (var container = RepositoryPipelineTests.BuildContainer(connection))
            {
                var saved = await container.Resolve<IMediator>().Send(new Pelrobex.Data.Repository.SchedulingOptions.AddUpdateCommand(
                    new SchedulingOptionsDto { Id = 0, PauseSchedules = true, AllowRunNowInBlackout = true, AuditRetainedDays = 30 }));
                // The seeded row's ID is returned, even though the command carried Id 0.
                Assert.Equal(1, saved.Id);
            }

            using var reader = new SqlCommand("SELECT ID, PAUSESCHED, AUDITRETAINDAYS FROM SCHEDOPTS WHERE TENANTID = 1", connection).ExecuteReader();
            Assert.True(reader.Read());
            // Worked values: the seeded row (1, false, 365) must now read (1, true, 30).
            Assert.Equal((1, true, 30), (reader.GetInt32(0), reader.GetBoolean(1), reader.GetInt32(2)));
            // A second row would mean the command inserted a new row instead of updating the
            // stored one.
            Assert.False(reader.Read());
        }

        [Fact]
        public async Task ALookupTableListedForOneOfItsJobsOpensById()
        {
            using var connection = _database.Open();
            // ADMIN, the container's user, is authorised only on JOBA. SHARED is linked to both
            // JOBA and JOBB, so the listing can reach the same table through more than one job.
            new SqlCommand("DELETE FROM LOOKUPSEC; DELETE FROM USERAUTH; DELETE FROM LOOKUPTABLES; DELETE FROM JOBDETAIL;"
                + " INSERT INTO JOBDETAIL (JOBID, TENANTID, NEXTNO) VALUES ('JOBA', 1, 1), ('JOBB', 1, 1);"
                + " INSERT INTO USERAUTH (JOBID, TENANTID, USERID, ROLEID) VALUES ('JOBA', 1, 'ADMIN', 2);"
                + " INSERT INTO LOOKUPTABLES (LOOKUPID, TENANTID) VALUES ('SHARED', 1);"
                + " INSERT INTO LOOKUPSEC (JOBID, LOOKUPID, TENANTID) VALUES ('JOBA', 'SHARED', 1), ('JOBB', 'SHARED', 1)", connection).ExecuteNonQuery();
            using var container = RepositoryPipelineTests.BuildContainer(connection);
            var mediator = container.Resolve<IMediator>();

            Assert.Contains(await mediator.Send(new Pelrobex.Data.Repository.Lookups.LookupTableGetAllRequest()), t => t.LookupId == "SHARED");
            // The result is dereferenced directly, so a null from the by-id handler fails the test
            // with an exception.
            Assert.Equal("SHARED", (await mediator.Send(new Pelrobex.Data.Repository.Lookups.LookupTableGetByIdRequest("SHARED"))).LookupId);
        }

        /// <summary>
        /// Starts the server, replaces any earlier copy of the database, and runs the creation
        /// script once. Open then hands out connections to it.
        /// </summary>
        public sealed class ProductDatabase : IDisposable
        {
            private const string Name = "DataRepositoryTests";
            /// <summary>
            /// SQLSERVER_POSTGRES, when set, replaces TdsServer.DefaultPostgres. The port in use is
            /// read later from _server.Port.
            /// </summary>
            private readonly TdsServer _server = new TdsServer(0, Environment.GetEnvironmentVariable("SQLSERVER_POSTGRES") ?? TdsServer.DefaultPostgres);

            public ProductDatabase()
            {
                // Must run before Open, because the connection string embeds _server.Port.
                _server.Start();
                using (var master = Open("master"))
                {
                    // IF EXISTS lets the first run succeed, while a database left by an earlier
                    // run is dropped before it is created again.
                    new SqlCommand("DROP DATABASE IF EXISTS " + Name, master).ExecuteNonQuery();
                    new SqlCommand("CREATE DATABASE " + Name, master).ExecuteNonQuery();
                }
                using var connection = Open();
                // The script is read from the test output folder and sent as one batch.
                new SqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")), connection).ExecuteNonQuery();
            }

            /// <summary>
            /// Returns a connection that is already open. The caller owns it and must dispose it.
            /// The "master" catalog is used only to drop and create the database.
            /// </summary>
            public SqlConnection Open(string database = Name)
            {
                var connection = new SqlConnection("Data Source=127.0.0.1," + _server.Port + ";Initial Catalog=" + database
                    + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes");
                connection.Open();
                return connection;
            }

            public void Dispose() => _server.Dispose();
        }
    }
}
