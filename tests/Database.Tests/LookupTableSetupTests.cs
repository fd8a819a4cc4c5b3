// SQL built from GlobalResources names (LKUP_TABLE_SETUP_*) by 090's LookupTable and LookupTableField.Save, run through
// PelrobexDataUtils on the product's own connection path: the encrypted DB_NET option of the config.xml that the registry
// names (MONO_REGISTRY_PATH points the registry at a temp folder), against the schema of 077's CreateDB.sql.
using System;
using System.Data.SqlClient;
using System.IO;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so the constructor rewrites the registry value
    /// and config.xml before every test. LookupTable finds its connection string through them.
    /// </summary>
    [Collection(nameof(DatabaseFixture))]
    public sealed class LookupTableSetupTests : IDisposable
    {
        /// <summary>
        /// Static, so every test of the class in this process writes to the same folder. The GUID
        /// keeps it apart from other runs.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "lookup-setup-tests-" + Guid.NewGuid().ToString("N"));
        private readonly DatabaseFixture _fixture;
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the value in place
        /// before it is overridden, and Dispose puts it back.
        /// </summary>
        private readonly string _registryStore = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");

        public LookupTableSetupTests(DatabaseFixture fixture)
        {
            _fixture = fixture;
            string configDir = Path.Combine(Root, "Config");
            Directory.CreateDirectory(configDir);
            // Set before Registry.SetValue, so the value is written into the temporary store.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, configDir, RegistryValueKind.String);
            // The connection string is stored encrypted with Encryption.EncryptString, which is
            // the form the product decrypts.
            File.WriteAllText(Path.Combine(configDir, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DB_NET_OPT}\" value=\"{Encryption.EncryptString(fixture.ConnectionString())}\" /></OPTIONS></CONFIG>");
        }

        /// <summary>The other test classes keep their own registry store.</summary>
        public void Dispose() => Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", _registryStore);

        /// <summary>
        /// Inserts a setup row where only FLD03 is set, with name Rate, definition R and type 2.
        /// The id is a parameter, so ids containing quotes are stored unchanged.
        /// </summary>
        private void AddSetup(string lookupId)
        {
            using (var connection = _fixture.Open())
            {
                var insert = new SqlCommand("INSERT INTO LOOKUPTABLES (LOOKUPID, LOOKUPDESC, LKUPVALDESC, SHOWKEY, FLD03, FLD03NAME, FLD03DEF, FLD03TYP) VALUES (@id, 'Tax codes ', '', 1, 1, 'Rate', 'R', 2)", connection);
                insert.Parameters.AddWithValue("@id", lookupId);
                insert.ExecuteNonQuery();
            }
        }

        [Fact]
        public void LookupTableReadsItsSetupRowAndRefusesAnUnknownId()
        {
            // An id with an apostrophe checks that LookupTable's own SQL keeps the quote.
            AddSetup("SUPPLIER'S");

            var table = new LookupTable("SUPPLIER'S");

            // LOOKUPDESC was stored as "Tax codes " with a trailing space, and the description
            // comes back trimmed.
            Assert.Equal("Tax codes", table.TableDescription);
            Assert.Equal(UtilsRsrc.LOOKUP_TABLE_RESULT_DEF_LBL, table.GetLookupResultLabel);
            Assert.True(table.ShowLookupKeyField);
            var fields = table.DefinableFields;
            // Index 2 is FLD03 because the list is zero-based from FLD01. The stored type 2 comes
            // back as eNumericFld.
            Assert.Equal(20, fields.Count);
            Assert.True(fields[2].IsEnabled);
            Assert.Equal("FLD03", fields[2].InternalFieldId);
            Assert.Equal("Rate", fields[2].FormattedName);
            Assert.Equal("R", fields[2].FieldDefinition);
            Assert.Equal(DynamicFieldType.eNumericFld, fields[2].FieldType);
            // FLD04 was left unset in the setup row, so it is disabled.
            Assert.False(fields[3].IsEnabled);
            // Assert.Throws matches the exact type, so the constructor must throw Exception
            // itself, not a subclass.
            Assert.Throws<Exception>(() => new LookupTable("NOSUCH"));
        }

        [Fact]
        public void DefinableFieldSaveWritesItsOwnColumns()
        {
            AddSetup("CUSTOMERS");
            // Index 10 is FLD11, which AddSetup left unset.
            var field = new LookupTable("CUSTOMERS").DefinableFields[10];
            field.IsEnabled = true;
            field.FormattedName = "Owner's name";
            field.FieldDefinition = "N";
            field.FieldType = DynamicFieldType.eDateTime;

            field.Save();

            // A new LookupTable rereads the setup row, so these values come from the database.
            var fields = new LookupTable("CUSTOMERS").DefinableFields;
            Assert.True(fields[10].IsEnabled);
            Assert.Equal("Owner's name", fields[10].FormattedName);
            Assert.Equal("N", fields[10].FieldDefinition);
            Assert.Equal(DynamicFieldType.eDateTime, fields[10].FieldType);
            // FLD03 is unchanged, which shows that Save writes only the columns of its own field.
            Assert.Equal("Rate", fields[2].FormattedName);
        }
    }
}
