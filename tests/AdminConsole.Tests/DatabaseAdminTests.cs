// 043's DatabaseAdmin probing a database on the SQL Server stand-in, and the panel state the
// console's presenters make of the probe. They need the stand-in running (stubs/SqlServer/start.sh);
// SQLSERVER_PORT names its port (default 1433).
using System;
using System.Data.SqlClient;
using System.IO;
using System.Threading.Tasks;
using ImanAdminConsole.Presentation;
using ImanAdminConsole.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Pelrobex.Utils.DBEvolution;
using Xunit;

namespace AdminConsole.Tests
{
    public sealed class DatabaseAdminTests
    {
        private const string Database = "AdminConsoleTests";
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";

        private static string ConnectionString(string database = Database)
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        private static void Execute(string database, string sql)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// All four factories are null. The probe and the version check below take their connection
        /// only from the string passed to them.
        /// </summary>
        private static DatabaseAdmin Admin() => new DatabaseAdmin(null, null, null, null, NullLogger<DatabaseAdmin>.Instance);

        [Fact]
        public async Task ProbeOffersCreateForAnEmptyDatabaseAndNothingOnceTheSchemaIsCurrent()
        {
            // Starting from a dropped and recreated database guarantees that the first probe sees
            // no schema.
            Execute("master", "DROP DATABASE IF EXISTS " + Database);
            Execute("master", "CREATE DATABASE " + Database);
            using (DatabaseAdmin admin = Admin())
            {
                DatabaseProbe empty = await admin.ProbeAsync(ConnectionString());
                SqlSupportView sql = SqlSupportPresenter.Evaluate(empty.SqlVersion, empty.CompatibilityLevel);
                Assert.True(sql.IsSupported);
                // An empty database reads as NotCreated, which lets the presenter offer Create and
                // not Update.
                Assert.Equal(IManDBVersion.NotCreated, empty.DbVersion);
                DbCreateStatusView notCreated = DbCreateStatusPresenter.Evaluate(empty.DbVersion, sql.IsSupported, sql.CompatibilityLevelRaisePending);
                Assert.Equal(DbCreateStatusKind.NotCreated, notCreated.Kind);
                Assert.True(notCreated.CreateEnabled);
                Assert.False(notCreated.UpdateEnabled);

                // The whole create script runs as one batch. After it, the same admin reports
                // Version6_07, so each probe reads the version again.
                Execute(Database, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "CreateDB.sql")));

                DatabaseProbe created = await admin.ProbeAsync(ConnectionString());
                Assert.Equal(IManDBVersion.Version6_07, created.DbVersion);
                Assert.Equal(IManDBVersion.Version6_07, await admin.DetermineDbVersionAsync(ConnectionString()));
                // Passes true and false directly rather than a new presenter result: a supported
                // server with no compatibility-level raise pending.
                DbCreateStatusView current = DbCreateStatusPresenter.Evaluate(created.DbVersion, true, false);
                Assert.Equal(DbCreateStatusKind.Current, current.Kind);
                Assert.False(current.CreateEnabled);
            }
        }

        [Fact]
        public async Task ProbeOfAMissingServerThrows()
        {
            using (DatabaseAdmin admin = Admin())
            {
                // No server listens on port 1, and Connect Timeout=2 limits the wait to about two
                // seconds. ThrowsAnyAsync also accepts subclasses of SqlException.
                await Assert.ThrowsAnyAsync<SqlException>(() => admin.ProbeAsync("Data Source=127.0.0.1,1;Initial Catalog=x;User Id=sa;Password=unused;Connect Timeout=2"));
            }
        }
    }
}
