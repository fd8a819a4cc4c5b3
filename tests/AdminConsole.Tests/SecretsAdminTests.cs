// 043's SecretsAdmin over a product database on the SQL Server stand-in (SQLSERVER_PORT, default 1433): the key
// hierarchy made by Initialise opens on its server, is locked on a server whose machine store lacks the certificate,
// and is recovered there with its recovery code only.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using ImanAdminConsole.Services;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Keys;
using Pelrobex.Utils.Secrets.Recovery;
using Pelrobex.Utils.Windows.Implementation.Secrets;
using Pelrobex.Utils.Windows.Secrets;
using Xunit;

namespace AdminConsole.Tests
{
    public sealed class SecretsAdminTests
    {
        private const string Database = "AdminConsoleSecretsTests";
        private static readonly string Port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";

        /// <summary>
        /// TrustServerCertificate=Yes lets Encrypt=Yes connect without validating the server's
        /// certificate.
        /// </summary>
        private static string ConnectionString(string database)
            => "Data Source=127.0.0.1," + Port + ";Initial Catalog=" + database + ";User Id=sa;Password=unused;Encrypt=Yes;TrustServerCertificate=Yes";

        private static void Execute(string database, string sql)
        {
            using (var connection = new SqlConnection(ConnectionString(database)))
            {
                connection.Open();
                new SqlCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>One server's machine certificate store.</summary>
        private sealed class MachineStore : ICertificateStore
        {
            /// <summary>
            /// Keyed by thumbprint without regard to case, so a thumbprint in lower-case hex still
            /// finds the entry; Find gives null, not an exception, when it is absent.
            /// </summary>
            private readonly Dictionary<string, X509Certificate2> _certificates = new Dictionary<string, X509Certificate2>(StringComparer.OrdinalIgnoreCase);
            public X509Certificate2 Find(string thumbprint) => _certificates.TryGetValue(thumbprint, out X509Certificate2 found) ? found : null;
            /// <summary>
            /// Adding a certificate whose thumbprint is already present replaces the old one.
            /// </summary>
            public void Add(X509Certificate2 certificate) => _certificates[certificate.Thumbprint] = certificate;
            public bool Remove(string thumbprint) => _certificates.Remove(thumbprint);
        }

        private static SecretsAdmin OnServer(ICertificateStore machineStore)
        {
            string connectionString = ConnectionString(Database);
            // Each call makes a fresh SecretsAdmin. Both stores read the same connection string
            // through delegates, and the reset report factory always returns an empty list.
            return new SecretsAdmin(new SqlSecretKeyStore(() => connectionString), machineStore, new SqlEscrowStore(() => connectionString),
                () => new List<SecretResetReportLine>(), Database, KekAccessPolicy.ForIManServiceAccount);
        }

        [Fact]
        public void InitialisedHierarchyIsRecoveredOnAnotherServerWithItsRecoveryCodeAndAWrongCodeIsRefused()
        {
            // Dropping first means a database left by an earlier run can't make the NotInitialised
            // check fail.
            Execute("master", "DROP DATABASE IF EXISTS " + Database);
            Execute("master", "CREATE DATABASE " + Database);
            Execute(Database, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateDB.sql")));

            SecretsAdmin first = OnServer(new MachineStore());
            Assert.Equal(KeyHierarchyState.NotInitialised, first.Status().State);
            InitialisationResult initialised = first.Initialise();
            Assert.Equal(KeyHierarchyState.Ready, first.Status().State);
            // Initialise makes one key per scope in SecretManifest.Scopes.
            Assert.Equal(SecretManifest.Scopes.Count, first.Status().KeyCount);
            Assert.True(first.HasEscrow());
            Assert.Throws<InvalidOperationException>(() => first.Initialise());

            // The same database from a server whose machine store lacks the key encryption key.
            SecretsAdmin second = OnServer(new MachineStore());
            // The new MachineStore is empty, so the certificate made by the first Initialise is
            // missing here.
            Assert.True(second.Status().IsLocked);
            Assert.Throws<SecretProtectionException>(() => second.Recover(RecoveryCode.Generate()));
            Assert.Throws<SecretProtectionException>(() => second.Recover("not a code"));
            Assert.True(second.Status().IsLocked);

            InitialisationResult recovered = second.Recover(initialised.RecoveryCode);
            Assert.Equal(KeyHierarchyState.Ready, second.Status().State);
            // Recovery keeps the same key encryption key locator.
            Assert.Equal(initialised.KekLocator, recovered.KekLocator);
            // The code shown once is used up: recovery escrows under a new one.
            Assert.NotEqual(initialised.RecoveryCode, recovered.RecoveryCode);
        }
    }
}
