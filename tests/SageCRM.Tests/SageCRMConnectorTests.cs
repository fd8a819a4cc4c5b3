/*
 * Runs the SageCRM connector against a local CrmServer that keeps its tables as XML files in a
 * temp folder. The constructor gives each test its own folder, registry path, config files, users
 * and tables, and a server on a free loopback port; Dispose stops the server and deletes the
 * folder. Tests log on through SOAPLogonFactory, and every GetLogon is paired with a Logoff in a
 * finally block, because the tests expect one shared session per system that ends only at its last
 * Logoff. Stored reads a table file straight from disk to show what the server kept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.Connectors.SageCRM;
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Xunit;

namespace SageCRM.Tests
{
    /// <summary>
    /// The connector against the Sage CRM stand-in, logged on as the engine's connector and the metadata extender do
    /// (SOAPLogonFactory, one shared session per system), writing through the helpers SOAPImport uses.
    /// </summary>
    public class SageCRMConnectorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test has a folder of its
        /// own.
        /// </summary>
        private readonly string _store = Path.Combine(Path.GetTempPath(), "sagecrm-" + Guid.NewGuid().ToString("N"));
        private readonly CrmServer _server;
        private readonly SystemConnectorDTO _system;

        public SageCRMConnectorTests()
        {
            // The product's configuration: its folder in the registry stand-in's store, with the SOAP client settings.
            string configDir = Path.Combine(_store, "Config");
            Directory.CreateDirectory(configDir);
            // Set before Registry.SetValue, so the config path is written into this test's
            // registry folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_store, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, configDir, RegistryValueKind.String);
            // Both config files start with an empty OPTIONS element.
            File.WriteAllText(Path.Combine(configDir, GlobalResources.Application_Config_Xml), "<CONFIG><OPTIONS /></CONFIG>");
            File.WriteAllText(Path.Combine(configDir, "SOAPClient.config"), "<CONFIG><OPTIONS /></CONFIG>");

            // The CRM: one user, the company and person tables.
            string crm = Path.Combine(_store, "crm");
            Directory.CreateDirectory(crm);
            // admin with password secret is the only user, matching _system; any other password is
            // expected to fail the logon.
            File.WriteAllText(Path.Combine(crm, "users.xml"), "<users><user name=\"admin\" password=\"secret\" /></users>");
            // Each table gives the prefix its field names take, such as comp_name and
            // pers_lastname, and its id field, which Stored looks records up by.
            File.WriteAllText(Path.Combine(crm, "company.xml"), "<table prefix=\"comp\" idfield=\"companyid\"><field name=\"name\" length=\"60\" /></table>");
            File.WriteAllText(Path.Combine(crm, "person.xml"), "<table prefix=\"pers\" idfield=\"personid\"><field name=\"lastname\" /></table>");

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/crm/";
            probe.Stop();
            _server = new CrmServer(url, crm);

            // The connection string holds the CRM's base address, decrypted as the system repository hands it.
            _system = new SystemConnectorDTO { SystemId = "CRM", ConnectionString = url, UserId = "admin", Password = "secret" };
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_store, true);
        }

        private XmlElement Stored(string entity, string id)
        {
            XmlDocument table = new XmlDocument();
            table.Load(Path.Combine(_store, "crm", entity + ".xml"));
            return (XmlElement)table.SelectSingleNode("/table/record[@" + entity + "id='" + id + "']");
        }

        [Fact]
        public void CompanyWrittenWithANestedPersonTakesTheCrmIdAndIsUpdatedUnderIt()
        {
            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);
            try
            {
                crmrecord person = SOAPTransactionHelper.CreateRecord("person", new List<recordfield> { SOAPTransactionHelper.CreateField("pers_lastname", IntManFieldTypeEnum.eString, "Smith", 0) });
                crmrecord company = SOAPTransactionHelper.CreateRecord("company", new List<recordfield> { SOAPTransactionHelper.CreateField("comp_name", IntManFieldTypeEnum.eString, "Acme", 0) });
                // Nesting the person under the company lets one insert write both; the person's
                // companyid is checked below.
                SOAPTransactionHelper.AddNestedRecord(company, "person", new List<crmrecord> { person });

                addrecordResponse added = SOAPTransactionHelper.InsertSageCRMRecord(logon.SessionHeader, logon.WebService, "company", company);
                // The new company's id is in the first result record, read from crmid1.
                int id = ((crmid)added.result.records[0]).crmid1;
                // As SOAPImport does after an insert: the new id goes into the record, which is then sent as an update.
                SOAPTransactionHelper.SetValueToField(company, "comp_companyid", id, IntManFieldTypeEnum.eLongInt, 0);
                // The name changes too, so the update can be seen in the stored file.
                SOAPTransactionHelper.SetValueToField(company, "comp_name", "Acme Ltd", IntManFieldTypeEnum.eString, 0);
                updaterecordResponse updated = SOAPTransactionHelper.UpdateSageCRMRecord(logon.SessionHeader, logon.WebService, "company", company);

                Assert.Equal(1, updated.result.numberupdated);
                Assert.Equal("Acme Ltd", Stored("company", id.ToString()).GetAttribute("name"));
                // The nested person is record 1 because person.xml starts empty in each test's
                // fresh folder.
                Assert.Equal(id.ToString(), Stored("person", "1").GetAttribute("companyid"));
                Assert.Equal("Smith", Stored("person", "1").GetAttribute("lastname"));
            }
            finally
            {
                // Logoff runs in finally, so a failing assert still closes the session.
                SOAPLogonFactory.Logoff(logon);
            }
        }

        [Fact]
        public void SystemSharesOneSessionUntilItsLastLogoff()
        {
            // Both calls return the same logon object. Its session header is kept so it can be
            // tried again after every logoff.
            SOAPLogon first = SOAPLogonFactory.GetLogon(_system);
            SOAPLogon second = SOAPLogonFactory.GetLogon(_system);
            SessionHeader session = first.SessionHeader;
            Assert.Same(first, second);

            // After the first of two logoffs the session still works, as the insert through second
            // shows.
            SOAPLogonFactory.Logoff(first);
            crmrecord company = SOAPTransactionHelper.CreateRecord("company", new List<recordfield> { SOAPTransactionHelper.CreateField("comp_name", IntManFieldTypeEnum.eString, "Acme", 0) });
            SOAPTransactionHelper.InsertSageCRMRecord(second.SessionHeader, second.WebService, "company", company);
            SOAPLogonFactory.Logoff(second);
            Assert.True(SOAPLogonFactory.AllLogonsClosed());

            // A new logon opens a new session, so the server refuses the old header with "Invalid
            // session".
            SOAPLogon next = SOAPLogonFactory.GetLogon(_system);
            try
            {
                FaultException refused = Assert.Throws<FaultException>(() => SOAPTransactionHelper.InsertSageCRMRecord(session, next.WebService, "company", company));
                Assert.Equal("Invalid session", refused.Message);
            }
            finally
            {
                SOAPLogonFactory.Logoff(next);
            }
        }

        [Fact]
        public void RecordIsDeletedByItsIdOnce()
        {
            SOAPLogon logon = SOAPLogonFactory.GetLogon(_system);
            try
            {
                crmrecord company = SOAPTransactionHelper.CreateRecord("company", new List<recordfield> { SOAPTransactionHelper.CreateField("comp_name", IntManFieldTypeEnum.eString, "Acme", 0) });
                int id = ((crmid)SOAPTransactionHelper.InsertSageCRMRecord(logon.SessionHeader, logon.WebService, "company", company).result.records[0]).crmid1;
                // DeleteEntry takes the id, the id field name and the entity name.
                SOAPImport import = new SOAPImport(logon);

                // True the first time; the second call for the same id returns false because the
                // record is already gone.
                Assert.True(import.DeleteEntry(id, "comp_companyid", "company"));
                Assert.False(import.DeleteEntry(id, "comp_companyid", "company"));
            }
            finally
            {
                SOAPLogonFactory.Logoff(logon);
            }
        }

        [Fact]
        public void QueryOfAnEntityWhoseNameHoldsCountPagesOnwards()
        {
            // "Account" holds "count", and with no filter nothing follows the paging parameters.
            SDataQueryGenerator query = new SDataQueryGenerator(true, "Account", string.Empty);

            // Each call moves startIndex on by the page size of 100, starting at 1, so the third
            // query asks for records 201 to 300.
            Assert.EndsWith("/Account?startIndex=1&count=100", query.GetNextQuery());
            Assert.EndsWith("/Account?startIndex=101&count=100", query.GetNextQuery());
            Assert.EndsWith("/Account?startIndex=201&count=100", query.GetNextQuery());
        }

        [Fact]
        public void DateWrittenOnAMachineAheadOfUtcIsSentInUtc()
        {
            // The current TZ is saved so that finally can restore it. ClearCachedData runs after
            // each change so that TimeZoneInfo.Local picks it up.
            string zone = Environment.GetEnvironmentVariable("TZ");
            try
            {
                // The sign in Etc zone names is inverted, so Etc/GMT-2 is two hours ahead of UTC,
                // and 01:03:15 local time becomes 23:03:15 UTC on the previous day.
                Environment.SetEnvironmentVariable("TZ", "Etc/GMT-2");
                TimeZoneInfo.ClearCachedData();

                recordfield field = SOAPTransactionHelper.CreateField("comp_createddate", IntManFieldTypeEnum.eDate, "2005-03-16 01:03:15", 0);

                // The value is sent in ISO 8601 form with a trailing Z.
                Assert.Equal("2005-03-15T23:03:15Z", field.value);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndLeavesNoLogonOpen()
        {
            // Same address and user as _system, but with a password the server does not hold.
            SystemConnectorDTO system = new SystemConnectorDTO { SystemId = "CRM", ConnectionString = _system.ConnectionString, UserId = "admin", Password = "wrong" };

            FaultException refused = Assert.Throws<FaultException>(() => SOAPLogonFactory.GetLogon(system));

            Assert.Equal("Logon failed for admin", refused.Message);
            // A refused logon leaves no open logon in the factory.
            Assert.True(SOAPLogonFactory.AllLogonsClosed());
        }
    }
}
