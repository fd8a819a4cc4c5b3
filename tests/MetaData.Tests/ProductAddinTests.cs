/*
 * Checks that connector add-in assemblies placed in the metadata service's Addins folder are
 * listed by the connector factory and can be browsed through the metadata API. Sage300Company lays
 * out the install folder, environment variables, registry value and company views that the second
 * add-in looks for. The test then copies both add-ins, invalidates the connector cache so the
 * factory scans again, and reads the loaded instance. AddSystem inserts a custom-connector row
 * into SYSTEMS, and Browse drives the designer's load, imports and fields calls; both are internal
 * static so that Sage200AddinTests can reuse them. The finally block removes the add-ins and
 * invalidates the cache again, so later tests in the shared fixture collection see the folder
 * without them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.Win32;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace MetaData.Tests
{
    // Connector metadata with the product's own connector add-ins, built for net10.0 and copied into the Addins folder as the
    // README's setup does: SagePay (its imports from its embedded metadata) and Sage 300 (its company on the Sage 300
    // stand-in, found through CommonProgramFiles(x86), the registry's A4WNET and ACCPAC_STORE_ROOT).
    [Collection(nameof(MetaDataFixture))]
    public sealed class ProductAddinTests
    {
        /// <summary>
        /// Every route is this prefix plus an action constant.
        /// </summary>
        private const string Api = ApiModel.META_DATA_CTLR_PATH + "/";
        /// <summary>
        /// Assembly names without an extension. They are copied as name plus .dll, and indexes 0
        /// and 1 become the ASSEMBLY column of the two systems.
        /// </summary>
        private static readonly string[] ProductAddins = { "Pelrobex.Connectors.SagePay", "Pelrobex.Connectors45.Sage300" };
        private readonly MetaDataFixture _fixture;

        public ProductAddinTests(MetaDataFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// CommonProgramFiles(x86) is pointed at Root/programs, so the lookup reaches the copied
        /// ACCPAC.Advantage.dll under the install folder. ACCPAC_STORE_ROOT is pointed at
        /// Root/store, whose SAMLTD folder holds one XML file per view.
        /// </summary>
        private void Sage300Company()
        {
            string install = Directory.CreateDirectory(Path.Combine(_fixture.Root, "programs", "Sage", "Sage 300 ERP")).FullName;
            // Overwrite is true, so a file left in the fixture root by an earlier run does not
            // make the copy fail.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "ACCPAC.Advantage.dll"), Path.Combine(install, "ACCPAC.Advantage.dll"), true);
            Environment.SetEnvironmentVariable("CommonProgramFiles(x86)", Path.Combine(_fixture.Root, "programs"));
            // This writes to HKEY_LOCAL_MACHINE, so the test process needs the right to change
            // that hive. No step in this class removes the value afterwards.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\Software\ACCPAC International, Inc.\ACCPAC\Web", "A4WNET", "6.5", RegistryValueKind.String);
            string company = Directory.CreateDirectory(Path.Combine(_fixture.Root, "store", "SAMLTD")).FullName;
            File.WriteAllText(Path.Combine(company, "CS0011.xml"),
                "<view id=\"CS0011\" description=\"Optional Field Values\" keys=\"LOCATION,OPTFIELD\"><field name=\"LOCATION\" /><field name=\"OPTFIELD\" /><field name=\"FDESC\" /></view>");
            // Each view file gives its id, description, key fields and field elements. AR0024 is
            // the view the test browses, and NAMECUST is the field it expects back.
            File.WriteAllText(Path.Combine(company, "AR0024.xml"),
                "<view id=\"AR0024\" description=\"Customers\" keys=\"IDCUST\"><field name=\"IDCUST\" description=\"Customer Number\" /><field name=\"NAMECUST\" description=\"Customer Name\" /></view>");
            Environment.SetEnvironmentVariable("ACCPAC_STORE_ROOT", Path.Combine(_fixture.Root, "store"));
        }

        /// <summary>
        /// Registers a tenant 1 system of type eCustomConnector whose ASSEMBLY is the add-in name.
        /// The id fills both SYSID and SYSDESC, the user is admin with the password stored as
        /// EncryptString output, and the company goes into ORGID. The connection is disposed when
        /// the method returns.
        /// </summary>
        internal static void AddSystem(MetaDataFixture fixture, string id, string assembly, string company)
        {
            using var connection = fixture.Open();
            var insert = new SqlCommand("INSERT INTO SYSTEMS (SYSID, TENANTID, SYSDESC, SYSTYPE, ASSEMBLY, USERNAME, PASSWORD, ORGID) VALUES (@id, 1, @id, @type, @assembly, 'admin', @password, @company)", connection);
            insert.Parameters.AddWithValue("@id", id);
            insert.Parameters.AddWithValue("@type", (int)eSystemTypeEnum.eCustomConnector);
            insert.Parameters.AddWithValue("@assembly", assembly);
            insert.Parameters.AddWithValue("@password", Encryption.EncryptString("admin"));
            insert.Parameters.AddWithValue("@company", company);
            insert.ExecuteNonQuery();
        }

        /// <summary>Loads the system's presenter as the designer does, and gives the fields of one view of one import.</summary>
        internal static async Task<List<string>> Browse(MetaDataFixture fixture, string system, string hash, string import, string view)
        {
            // The presenter is loaded with IsReader false under JobId P1 and the given hash. The
            // two GETs that follow pass the same jobId and hashCode in their query strings.
            var response = await fixture.Client.PostAsJsonAsync(Api + ApiModel.META_LOAD_PRESENTER,
                new LoadMetaPresenterRequest { JobId = "P1", HashCode = hash, IsReader = false, SystemId = system }, fixture.Json);
            // The response body is the assertion message, so a failing status shows the server's
            // text.
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            Assert.True((await response.Content.ReadFromJsonAsync<LoadMetaPresenterResponse>(fixture.Json)).Status);
            var imports = await fixture.Client.GetFromJsonAsync<GetSupportedImportsResponse>(Api + ApiModel.META_GET_IMPORTS + "?jobId=P1&hashCode=" + hash, fixture.Json);
            // Fails before the fields are requested when the import is not among the permitted
            // imports.
            Assert.Contains(import, imports.PermittedImports.ConvertAll(i => i.Id));
            var fields = await fixture.Client.GetFromJsonAsync<GetFieldDescriptionsResponse>(Api + ApiModel.META_GET_FIELDS + $"?jobId=P1&hashCode={hash}&importType={import}&viewId={view}", fixture.Json);
            // Returns field ids only. Callers check membership, not order.
            return fields.FieldDescriptions.Fields.ConvertAll(f => f.Id);
        }

        [Fact]
        public async Task ProductAddinsInTheAddinsFolderAreListedAndBrowsed()
        {
            // Runs before the add-ins are copied and the cache is invalidated, so the files and
            // environment are in place when the factory next scans.
            Sage300Company();
            // File.Copy is called without overwrite and throws if the file already exists, which
            // is why the finally block deletes each copy.
            foreach (string addin in ProductAddins)
                File.Copy(Path.Combine(AppContext.BaseDirectory, addin + ".dll"), Path.Combine(_fixture.Addins, addin + ".dll"));
            try
            {
                // Drops the cached connector list so that the next GET scans the Addins folder
                // with the new files. The POST's response is not checked.
                await _fixture.Client.PostAsync(Api + ApiModel.META_INVALIDATE_CONNECTOR_CACHE, null);
                var factory = await _fixture.Client.GetFromJsonAsync<ConnectorFactoryInstance>(Api + ApiModel.META_GET_LOADED_INSTANCE, _fixture.Json);
                // Both push connectors are listed, and Sage 300's connector functions with them.
                Assert.True(factory.Connectors.Single(c => c.ConnectorName == "SagePay").SupportsConnector);
                var sage300 = factory.Connectors.Single(c => c.ConnectorName == "Sage300");
                Assert.True(sage300.SupportsConnector);
                // At least one function must be listed across the connector's versions.
                Assert.NotEmpty(sage300.Versions.SelectMany(v => v.Functions));

                // The first system has an empty company. The two browses use the hashes P1 and P2
                // but the same JobId P1.
                AddSystem(_fixture, "SAGEPAY", ProductAddins[0], string.Empty);
                Assert.Contains("Amount", await Browse(_fixture, "SAGEPAY", "P1", "4", "Purchase"));
                AddSystem(_fixture, "S300", ProductAddins[1], "samltd");
                Assert.Contains("NAMECUST", await Browse(_fixture, "S300", "P2", "10", "AR0024"));
            }
            finally
            {
                // This runs even when an assertion fails. File.Delete does not throw for a missing
                // file, so a copy that never happened causes no error here.
                foreach (string addin in ProductAddins)
                    File.Delete(Path.Combine(_fixture.Addins, addin + ".dll"));
                // Invalidating again makes the factory forget the removed add-ins for later tests
                // that share the fixture.
                await _fixture.Client.PostAsync(Api + ApiModel.META_INVALIDATE_CONNECTOR_CACHE, null);
            }
        }
    }
}
