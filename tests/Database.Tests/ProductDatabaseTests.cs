// The product database created by 077's DBTransformer through the SQL Server stand-in, on the connection
// string the product reads: the encrypted DB_NET option of the config.xml that the registry names (MONO_REGISTRY_PATH
// points the registry at a temp folder), written with the product's own Encryption.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.DBEvolution;
using Pelrobex.Utils.Windows.Implementation;
using Xunit;

namespace Database.Tests
{
    [Collection(nameof(DatabaseFixture))]
    public sealed class ProductDatabaseTests
    {
        private const string ProductDatabase = "ProductDatabase";
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "product-db-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly string ConfigDir = Path.Combine(Root, "Config");
        private static readonly object Lock = new object();
        private static Creation _creation;

        private readonly DatabaseFixture _fixture;

        public ProductDatabaseTests(DatabaseFixture fixture)
        {
            _fixture = fixture;
        }

        private sealed class Creation
        {
            public IManDBVersion Version;
            public bool AfterSchemaRan;
            public readonly List<string> Messages = new List<string>();
            public KeyAdmin Keys = new KeyAdmin();
        }

        /// <summary>
        /// The product's provider (009 WindowsEncryptProvider) protects its key pair with the password of RAKy.dll, which is
        /// hidden, and does not yet implement IOnPremiseKeyAdmin: this one only counts the calls.
        /// </summary>
        private sealed class KeyAdmin : IOnPremiseKeyAdmin
        {
            public int Initialised;
            public bool IsInitialised => Initialised > 0;
            public bool IsAuthCertificatesInitialised => Initialised > 0;
            public bool IsHttpsCertificateInitialised => Initialised > 0;
            public void InitialiseKeys() => Initialised++;
            public void InitialiseAuthCertificates() => Initialised++;
            public void InitialiseHttpsCertificate() => Initialised++;
            public string EncryptString(string plainText) => throw new NotSupportedException();
            public string DecryptLegacyRsa(string cipherText) => throw new NotSupportedException();
        }

        /// <summary>
        /// Once for the class: the registry names the config folder, whose config.xml holds DB_NET, and the database is
        /// created from nothing by DBTransformer.CreateDB, as the admin console runs it, with a functionh.xml to migrate.
        /// </summary>
        private Creation Created()
        {
            lock (Lock)
            {
                if (_creation != null)
                    return _creation;
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
                Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, ConfigDir, RegistryValueKind.String);
                Directory.CreateDirectory(ConfigDir);
                Directory.CreateDirectory(Path.Combine(Root, "Work"));
                File.WriteAllText(Path.Combine(ConfigDir, GlobalResources.Application_Config_Xml),
                    $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(_fixture.ConnectionString(ProductDatabase))}\" />" +
                    $"<OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_WRK_PATH_OPT}\" value=\"{Path.Combine(Root, "Work")}\" /></OPTIONS></CONFIG>");
                File.WriteAllText(Path.Combine(ConfigDir, "functionh.xml"), "<FUNCTIONS><F>Function Twice(x)\r\nTwice = x * 2\r\nEnd Function</F></FUNCTIONS>");
                // An empty database: the session factory reads the server's keywords through it before CreateDB runs.
                using (var master = _fixture.Open("master"))
                {
                    new SqlCommand("DROP DATABASE IF EXISTS " + ProductDatabase, master).ExecuteNonQuery();
                    new SqlCommand("CREATE DATABASE " + ProductDatabase, master).ExecuteNonQuery();
                }

                var creation = new Creation();
                var configuration = new WindowsConfigurationProvider();
                ITenantProvider tenantProvider = new TenantProvider(new StaticMultitenantStrategy());
                EventHandler<MessagingEventArgs> onMessage = (sender, e) => creation.Messages.Add(e.Message);
                DBTransformer.StatusMessage += onMessage;
                Exception failure = null;
                // 038's MultitenantFilter names its filter once per thread, and the fixture's mappings took this thread's turn.
                var thread = new Thread(() =>
                {
                    try
                    {
                        using (var session = SessionBuilderFactory.GetBuilder(SessionBuilderType.NonHttp, tenantProvider, configuration).OpenSession())
                        {
                            var repository = new HibernateRepository(session, tenantProvider.GetTenant(), new NHibernateQueryModelCache());
                            creation.Version = DBTransformer.CreateDB(repository, null, configuration, creation.Keys, () => creation.AfterSchemaRan = true);
                        }
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                });
                thread.Start();
                thread.Join();
                DBTransformer.StatusMessage -= onMessage;
                if (failure != null)
                    throw failure;
                return _creation = creation;
            }
        }

        [Fact]
        public void CreateDBBuildsANewDatabaseAtTheCurrentVersionWithItsData()
        {
            Creation creation = Created();

            Assert.Equal(IManDBVersion.Version6_07, creation.Version);
            IManDatabaseUtils.CheckDatabaseVersionCurrent(new WindowsConfigurationProvider());
            Assert.True(creation.AfterSchemaRan);
            // The key pair step asks once; the certificate steps then find them made with it.
            Assert.Equal(1, creation.Keys.Initialised);
            Assert.Contains(creation.Messages, m => m.Contains("ISOCOUNTRY"));
            using (var connection = _fixture.Open(ProductDatabase))
            {
                Assert.Equal("France", new SqlCommand("SELECT ENG_NAME FROM ISOCOUNTRY WHERE NUMBER_CODE = 250", connection).ExecuteScalar());
                Assert.Equal("Twice", new SqlCommand("SELECT NAME FROM FUNCTIONS", connection).ExecuteScalar());
            }
            Assert.False(File.Exists(Path.Combine(ConfigDir, "functionh.xml")));
        }

        [Fact]
        public void UpdateDBRunsOnADatabaseAtTheCurrentVersionOnly()
        {
            Creation creation = Created();
            var configuration = new WindowsConfigurationProvider();
            using (var session = SessionBuilderFactory.CurrentBuilder.OpenSession())
            using (var connection = _fixture.Open(ProductDatabase))
            {
                var repository = new HibernateRepository(session, new TenantProvider(new StaticMultitenantStrategy()).GetTenant(), new NHibernateQueryModelCache());
                DBTransformer.UpdateDB(repository, configuration, creation.Keys, null);
                Assert.Equal(1, creation.Keys.Initialised);

                // No script of an earlier version ships, so an older database is refused.
                new SqlCommand("UPDATE SYSOPTS SET DBVERSION = '6.06'", connection).ExecuteNonQuery();
                try
                {
                    Assert.Throws<IManDatabaseVersionException>(() => DBTransformer.UpdateDB(repository, configuration, creation.Keys, null));
                }
                finally
                {
                    new SqlCommand("UPDATE SYSOPTS SET DBVERSION = '6.07'", connection).ExecuteNonQuery();
                }
            }
        }

        /// <summary>001 ConfFileUpdater as its console runs: the job id on standard input, its answers on standard output.</summary>
        private static string RunConfFileUpdater(string input)
        {
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input + Environment.NewLine));
            Console.SetOut(output);
            try
            {
                Assembly.Load("ConfFileUpdater").GetType("ConfFileUpdater.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        [Fact]
        public void ConfFileUpdaterRestampsTheHashCodesOfAStoredJob()
        {
            Created();
            // Stored as JobDefinitionLoader keeps a job: the definition file in the work folder, the JOBDETAIL row naming it.
            var jobDef = new Pelrobex.JobDefinition.JobDefinition { JobId = "REHASH" };
            TransformRecordDefinition record = jobDef.CreateTransform(null, "RDR00001", TransformTypes.eRead, (int)eInputReaderType.eCSVReader).CreateTransformRecord("Customer");
            record.CreateField("Code").Type = IntManFieldTypeEnum.eString;
            string file = Path.Combine(Root, "Work", "REHASH.xml");
            jobDef.SaveDocument(file);
            using (var session = SessionBuilderFactory.CurrentBuilder.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                session.Save(new IntegrationInstance { IntegrationId = "REHASH", Description = "Rehash", ConfigurationFile = "REHASH.xml", NextInstance = 1 });
                transaction.Commit();
            }

            Assert.Contains("Job [REHASH] successfully updated.", RunConfFileUpdater("REHASH"));

            // Every transform, record and field now carries a new hash code, an XML name (it names the data nodes of its record or field).
            TransformDefinition transform = new Pelrobex.JobDefinition.JobDefinition(file).Transforms.Single();
            TransformRecordDefinition storedRecord = transform.RecordDefById("Customer");
            Assert.NotEqual(record.HashCode, storedRecord.HashCode);
            Assert.All(new[] { transform.HashCode, storedRecord.HashCode, storedRecord.FieldByName("Code").HashCode }, hash => System.Xml.XmlConvert.VerifyName(hash));
        }

        [Theory]
        [InlineData("NOJOB", "Enter Job Id: |Job [NOJOB] is not valid.|")]
        [InlineData("", "Enter Job Id: |")]
        public void ConfFileUpdaterLeavesAnUnknownOrEmptyJobIdAlone(string jobId, string expected)
        {
            Created();
            Assert.Equal(expected.Replace("|", Environment.NewLine), RunConfFileUpdater(jobId));
        }
    }
}
