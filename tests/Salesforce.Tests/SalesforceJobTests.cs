// Jobs run by IntManEng through the Salesforce connector (113, the REST half of Pelrobex.Connectors.Salesforce) against
// the stand-in's REST server and organisation folder: accounts a job inserts are read back by the connector's reader; a
// system whose user the organisation lacks is refused at the token request.
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Engine.Tests;
using Pelrobex.Connectors.Salesforce;
using Pelrobex.Connectors.Salesforce.SForce;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Connectors;
using Xunit;

// The tests share process-wide settings (the registry and organisation folders), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Salesforce.Tests
{
    [Collection(nameof(EngineFixture))]
    public sealed class SalesforceJobTests : IDisposable
    {
        private const string Connector = "Pelrobex.Connectors.Salesforce";
        private readonly EngineFixture _fixture;
        private readonly string _org;
        private readonly SalesforceRestServer _server;

        public SalesforceJobTests(EngineFixture fixture)
        {
            _fixture = fixture;
            // A GUID-named folder is made for each test under the shared fixture Root, so the
            // Account.xml one test changes is never the one the next test starts from.
            _org = Directory.CreateDirectory(Path.Combine(fixture.Root, "sforce-" + Guid.NewGuid().ToString("N"))).FullName;
            // This variable is process-wide and every test's constructor overwrites it, which is
            // why the assembly-level setting that turns off parallel runs is needed: two tests at
            // once would point the server side at each other's folders.
            Environment.SetEnvironmentVariable("SFORCE_STORE_ROOT", _org);
            // Only one user is listed here, so the SF system's user is known to the organisation,
            // while SFBAD's user is absent and is the one refused in the last test.
            File.WriteAllText(Path.Combine(_org, "users.config"), "<users><user name=\"admin@acme.test\" password=\"secret\" token=\"TKN\" /></users>");
            // One account is seeded before each test; the write test expects it to stay first,
            // followed by the inserted accounts in CSV order.
            File.WriteAllText(Path.Combine(_org, "Account.xml"), "<records><record><Id>001A</Id><Name>Old</Name><Phone>0100</Phone></record></records>");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // The server is built before AddSystem runs, because AddSystem reads _server.Url to
            // store the token address in each OAuth row.
            _server = new SalesforceRestServer(port);
            // The engine loads connectors from the add-in folder beside the configuration folder.
            string addins = Directory.CreateDirectory(Path.Combine(fixture.Root, "Addins")).FullName;
            // Both assemblies are copied with overwrite on, so a later test's constructor replaces
            // the copies already in the shared add-in folder instead of failing on them.
            foreach (string file in new[] { Connector + ".dll", "Salesforce.SForce.dll" })
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(addins, file), true);
            using (SqlConnection connection = fixture.Open())
            {
                // The database is shared across tests, so earlier SF-prefixed systems and OAuth
                // rows are removed; each test then holds only the two rows inserted next, whose
                // token address names this test's server port.
                new SqlCommand("DELETE FROM SYSTEMS WHERE SYSID LIKE 'SF%'", connection).ExecuteNonQuery();
                new SqlCommand("DELETE FROM OAUTH WHERE OAUTHID LIKE 'SF%'", connection).ExecuteNonQuery();
                AddSystem(connection, "SF", "admin@acme.test", "secret");
                // SFBAD gets the same password, security token and OAuth row as SF, so its user
                // name is the only difference between the two systems.
                AddSystem(connection, "SFBAD", "intruder@acme.test", "secret");
            }
        }

        /// <summary>
        /// Only the REST server is released here; the organisation folder and the database rows
        /// remain until the next constructor replaces them.
        /// </summary>
        public void Dispose() => _server.Dispose();

        /// <summary>The system and its OAuth row (the connected app the token request names), as the product keeps them.</summary>
        private void AddSystem(SqlConnection connection, string id, string user, string password)
        {
            var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, USERNAME, PASSWORD, CONNECTSTR, ORGID, SYSTYPE, ASSEMBLY) " +
                "VALUES (@id, 1, 'Salesforce', @user, @pwd, @connect, 'Acme', @type, @assembly)", connection);
            insert.Parameters.AddWithValue("@id", id);
            insert.Parameters.AddWithValue("@user", user);
            insert.Parameters.AddWithValue("@pwd", Encryption.EncryptString(password));
            // Stored encrypted once; the engine and the lookup hand the connector the decrypted string.
            insert.Parameters.AddWithValue("@connect", Encryption.EncryptString("Security Token=TKN"));
            // Marking the system as a custom connector, together with the ASSEMBLY column set
            // next, names the connector assembly copied into the add-in folder.
            insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
            insert.Parameters.AddWithValue("@assembly", Connector);
            insert.ExecuteNonQuery();
            var oauth = new SqlCommand("INSERT INTO OAUTH (OAUTHID, TENANTID, REFRESHID, CONSUMER_KEY, CONSUMER_SECRET, TOKEN_URL, TOKEN_REQUEST_TYPE) " +
                "VALUES (@id, 1, @id, 'acme-app', @secret, @url, 0)", connection);
            // The one id parameter fills both OAUTHID and REFRESHID, so each system's OAuth row is
            // keyed by the system's own id.
            oauth.Parameters.AddWithValue("@id", id);
            oauth.Parameters.AddWithValue("@secret", Encryption.EncryptString("app-secret"));
            // The token address comes from this test's server, so a row left from an earlier test
            // would name a port no longer listening.
            oauth.Parameters.AddWithValue("@url", _server.Url + "/services/oauth2/token");
            oauth.ExecuteNonQuery();
        }

        /// <summary>A CSV reader of accounts feeding the connector, which inserts them into the system's Account object.</summary>
        private JobDefinition WriteJob(string jobId, string systemId, params string[] lines)
        {
            // Each job gets its own folder named after the job id; the reader's directory and file
            // filter below point at the in.csv written here.
            string folder = Directory.CreateDirectory(Path.Combine(_fixture.Root, jobId)).FullName;
            File.WriteAllLines(Path.Combine(folder, "in.csv"), lines);
            // The job continues after transform errors; the refused test checks the audit entries
            // and the stored file rather than the exit code.
            var job = new JobDefinition { JobId = jobId, ErrorAction = eTransformErrorAction.eTransformErrorActionContinue };
            TransformDefinition reader = job.CreateTransform(null, jobId + "R", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_DIRECTORY_LOC, folder);
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_FILE_FILTER, "in.csv");
            TransformRecordDefinition record = reader.CreateTransformRecord("Account");
            string[] fields = { "Name", "Phone" };
            for (int i = 0; i < fields.Length; i++)
            {
                TransformRecordField field = record.CreateField(fields[i]);
                field.Type = IntManFieldTypeEnum.eString;
                // CSV positions start at 1: i = 0 gives "1" for Name and i = 1 gives "2" for
                // Phone, so the line "Acme,0123" reads as Name Acme, Phone 0123.
                field.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_TRAN_POS, (i + 1).ToString());
            }
            // The connector transform takes the reader as its input, so each CSV row flows into
            // it.
            TransformDefinition connector = job.CreateTransform(reader, jobId + "C", TransformTypes.eCustomConnector, 0, Connector);
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, systemId);
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "Account");
            // This setup runs after the system id and object options are set; the update operation
            // is set after it, and the Account target record is looked up only after it.
            new CustomConnectorTransformSetup().InitialiseTransform(connector, reader);
            connector.Options.SetProperty(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT, ((int)eERPUpdateOperation.eInsert).ToString());
            TransformRecordDefinition target = connector.RecordDefById("Account");
            // Each target field takes the source field's name and HashCode, typed as string, so
            // the connector's Account fields match the reader's one for one.
            foreach (TransformRecordField field in record)
                target.CreateField(field.Name, field.HashCode).Type = IntManFieldTypeEnum.eString;
            return job;
        }

        /// <summary>
        /// The contents of every file in the Debug folder are appended to the engine output, so a
        /// failed assertion shows the engine's debug logs as its message.
        /// </summary>
        private string Failure(string output)
            => output + string.Join("\n", Directory.GetFiles(Path.Combine(_fixture.Root, "Debug")).Select(File.ReadAllText));

        /// <summary>
        /// Audit entries are the files in the queue folder under the fixture's msmq root; an entry
        /// counts when its text contains the job id as its ProcessId value.
        /// </summary>
        private string[] AuditEntries(string jobId)
            => Directory.GetFiles(Path.Combine(_fixture.Root, "msmq", "private$", "pelrobexlogqueue")).Select(File.ReadAllText)
                .Where(entry => entry.Contains("\"ProcessId\":\"" + jobId + "\"")).ToArray();

        [Fact]
        public void AccountsInsertedByAJobAreReadBackByTheConnectorsReader()
        {
            // Two CSV lines become two Account inserts through the SF system.
            var (exitCode, output) = _fixture.Run(WriteJob("SFWRITE", "SF", "Acme,0123", "Brick,0456"));
            Assert.True(exitCode == 0, Failure(output));

            var stored = new XmlDocument();
            stored.Load(Path.Combine(_org, "Account.xml"));
            // The expected order is the seeded Old account, then the inserts in CSV order.
            Assert.Equal(new[] { "Old", "Acme", "Brick" }, stored.DocumentElement.ChildNodes.OfType<XmlElement>().Select(r => r["Name"].InnerText));

            // The connector's reader queries the accounts back (a reader job stops at the licence check, which no
            // licence server here passes).
            Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);
            var definition = new JobDefinition { JobId = "SFREAD" };
            TransformDefinition transform = definition.CreateTransform(null, "SFREADR", TransformTypes.eRead, (int)eInputReaderType.eCustomReader, Connector);
            transform.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "Account");
            TransformRecordDefinition record = transform.CreateTransformRecord("Account");
            string[] fields = { "Name", "Phone" };
            foreach (string name in fields)
                record.CreateField(name).Type = IntManFieldTypeEnum.eString;
            // The reader runs in this process through the connector, with the SF system's settings
            // taken from SystemConnectorLookup.
            var reader = new PullDataInterop(transform, false, SystemConnectorLookup.Get("SF"));
            // The source is opened once before the Read loop; each Read then moves to the next
            // account.
            reader.MoveNextSource();
            var accounts = new System.Collections.Generic.List<string>();
            while (reader.Read())
            {
                // A new array is filled for each row in the order of fields, so a row joins to
                // text such as "Acme,0123".
                var values = new object[fields.Length];
                reader.GetValues(transform.RecordDefById("Account"), fields, values);
                accounts.Add(string.Join(",", values));
            }
            // Phones come back as text, so the leading zero of 0100 is kept.
            Assert.Equal(new[] { "Old,0100", "Acme,0123", "Brick,0456" }, accounts);
        }

        [Fact]
        public void AReadersWhereOptionWithAnAmpersandSelectsTheMatchingAccount()
        {
            // In the XML the &amp; escape stores a single ampersand, so the first name is Smith &
            // Sons; the plain Smith record is there to be left out.
            File.WriteAllText(Path.Combine(_org, "Account.xml"), "<records><record><Id>001A</Id><Name>Smith &amp; Sons</Name><Phone>0100</Phone></record>" +
                "<record><Id>001B</Id><Name>Smith</Name><Phone>0200</Phone></record></records>");
            var definition = new JobDefinition { JobId = "SFWHERE" };
            TransformDefinition transform = definition.CreateTransform(null, "SFWHERER", TransformTypes.eRead, (int)eInputReaderType.eCustomReader, Connector);
            transform.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, "Account");
            // The where option carries a raw ampersand; only the full name Smith & Sons may match,
            // not the shorter Smith.
            transform.Options.SetProperty(SFContants.READER_OPTION_WHERE, "Name = 'Smith & Sons'");
            TransformRecordDefinition record = transform.CreateTransformRecord("Account");
            string[] fields = { "Name", "Phone" };
            foreach (string name in fields)
                record.CreateField(name).Type = IntManFieldTypeEnum.eString;
            var accounts = new System.Collections.Generic.List<string>();
            // A fresh session reads this test's OAuth row (its server's token address), and none is left to the next test.
            Pelrobex.Utils.OM.SessionBuilderFactory.ReInitialise();
            try
            {
                Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);
                var reader = new PullDataInterop(transform, false, SystemConnectorLookup.Get("SF"));
                reader.MoveNextSource();
                while (reader.Read())
                {
                    var values = new object[fields.Length];
                    reader.GetValues(transform.RecordDefById("Account"), fields, values);
                    accounts.Add(string.Join(",", values));
                }
            }
            finally
            {
                // ReInitialise runs in finally, so a failed read still leaves no session for the
                // next test.
                Pelrobex.Utils.OM.SessionBuilderFactory.ReInitialise();
            }

            Assert.Equal(new[] { "Smith & Sons,0100" }, accounts);
        }

        [Fact]
        public void TheConnectorDescribesTheAccountsAlphanumericIdAsText()
        {
            // A fresh session reads this test's OAuth row (its server's token address), and none is left to the next test.
            Pelrobex.Utils.OM.SessionBuilderFactory.ReInitialise();
            try
            {
                Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(Pelrobex.Utils.OM.SessionBuilderType.NonHttp);
                // The designer gives a reader's fields the types of the connector's description of the chosen object.
                var extender = new PullMetaExtender { ConnectorSettings = SystemConnectorLookup.Get("SF"), ImportType = "Account" };
                // Ids such as 001A hold letters, so the described field type must be string; the
                // indexers go object, then record, then field.
                Assert.Equal(IntManFieldTypeEnum.eString, extender.MetaDataDocument["Account"]["Account"]["Id"].FieldType);
            }
            finally
            {
                Pelrobex.Utils.OM.SessionBuilderFactory.ReInitialise();
            }
        }

        [Fact]
        public void AUserTheOrganisationLacksIsRefusedAndNothingIsWritten()
        {
            // The exit code is not checked; the refusal is found in the audit entries instead.
            var (exitCode, output) = _fixture.Run(WriteJob("SFREFUSED", "SFBAD", "Acme,0123"));

            Assert.Contains(AuditEntries("SFREFUSED"), entry => entry.Contains("(400) Bad Request"));
            var stored = new XmlDocument();
            stored.Load(Path.Combine(_org, "Account.xml"));
            // Assert.Single proves that only the seeded account remains and nothing was inserted.
            Assert.Equal("Old", Assert.Single(stored.DocumentElement.ChildNodes.OfType<XmlElement>())["Name"].InnerText);
        }
    }
}
