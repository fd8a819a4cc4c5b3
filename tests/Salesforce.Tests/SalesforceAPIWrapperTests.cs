// 109's SOAP session (SalesforceAPIWrapper) against the Salesforce stand-in's organisation in a temp folder: records
// upserted by one session are described by the next; a logon with credentials the organisation lacks is refused.
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.Connectors.Salesforce;
using Pelrobex.Resources;
using Xunit;

namespace Salesforce.Tests
{
    /// <summary>
    /// Each test builds its own organisation and config folders under _root. Dispose restores the
    /// two environment variables the constructor changes.
    /// </summary>
    public sealed class SalesforceAPIWrapperTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sforce-" + Guid.NewGuid().ToString("N"));
        // The job tests' engine keeps its registry and organisation in these; they are put back after each test.
        private readonly string _registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        private readonly string _store = Environment.GetEnvironmentVariable("SFORCE_STORE_ROOT");

        public SalesforceAPIWrapperTests()
        {
            string org = Directory.CreateDirectory(Path.Combine(_root, "org")).FullName;
            string config = Directory.CreateDirectory(Path.Combine(_root, "Config")).FullName;
            // The session finds the organisation here, including Account.xml, which the first test
            // reads directly.
            Environment.SetEnvironmentVariable("SFORCE_STORE_ROOT", org);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            // The folder where the session keeps the metadata it generates.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}", GlobalResources.RegKey_Config_Path, config, RegistryValueKind.String);
            File.WriteAllText(Path.Combine(org, "users.config"), "<users><user name=\"admin@acme.test\" password=\"secret\" /></users>");
        }

        public void Dispose()
        {
            // Restores the saved values; a null value removes the variable, as
            // Environment.SetEnvironmentVariable does with null.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", _registry);
            Environment.SetEnvironmentVariable("SFORCE_STORE_ROOT", _store);
            Directory.Delete(_root, true);
        }

        /// <summary>
        /// Builds one record as loose elements named after its fields. For example,
        /// Row(("AccountNumber","C001"),("Name","Acme")) gives
        /// &lt;AccountNumber&gt;C001&lt;/AccountNumber&gt; and &lt;Name&gt;Acme&lt;/Name&gt;. The
        /// elements are created but never appended to the document.
        /// </summary>
        private static XmlElement[] Row(params (string Name, string Value)[] fields)
        {
            var document = new XmlDocument();
            return fields.Select(f => { XmlElement e = document.CreateElement(f.Name); e.InnerText = f.Value; return e; }).ToArray();
        }

        [Fact]
        public void UpsertedAccountsAreDescribedByTheNextSession()
        {
            using (var session = new SalesforceAPIWrapper("admin@acme.test", "secret"))
            {
                // Upserts keyed on AccountNumber: C001 has a name and C002 has only a phone, so
                // the two records hold different fields.
                session.InsertUpdate("Account", "AccountNumber", new[] { Row(("AccountNumber", "C001"), ("Name", "Acme")), Row(("AccountNumber", "C002"), ("Phone", "0123")) });
                // The same key again updates the stored account.
                session.InsertUpdate("Account", "AccountNumber", new[] { Row(("AccountNumber", "C001"), ("Name", "Acme Ltd")) });
            }

            // The user name is given in a different case, and the test expects this logon to
            // succeed.
            using (var session = new SalesforceAPIWrapper("ADMIN@acme.test", "secret"))
            {
                // There is one table, Account, whose fields are all those written, in this order;
                // Assert.Equal compares sequences in order.
                var account = Assert.Single(session.GenerateTableDefinition().Tables);
                Assert.Equal("Account", account.TableId);
                Assert.Equal(new[] { "AccountNumber", "Name", "Phone" }, account.Fields.Select(f => f.FieldId));
                Assert.Equal("Account", Assert.Single(session.GetTableDefinition().Tables).TableId);
            }
            var stored = new XmlDocument();
            stored.Load(Path.Combine(_root, "org", "Account.xml"));
            // C001 now has the name Acme Ltd. C002 has no Name element, which ?? "" turns into an
            // empty string.
            Assert.Equal(new[] { "Acme Ltd", "" }, stored.DocumentElement.ChildNodes.OfType<XmlElement>().Select(r => r["Name"]?.InnerText ?? ""));
        }

        [Fact]
        public void LogonWithAWrongPasswordIsRefused()
        {
            // ThrowsAny accepts any exception type, so only the message prefix is checked.
            var refused = Assert.ThrowsAny<Exception>(() => new SalesforceAPIWrapper("admin@acme.test", "guess"));

            Assert.StartsWith("INVALID_LOGIN", refused.Message);
        }
    }
}
