/*
 * Runs the Sage X3 connector against a local X3Server that serves publications described by XML
 * files in a temp folder. The constructor writes the config and publication files, starts the
 * server on a free loopback port and logs one SageX3Logon on to company SEED. Each test saves the
 * CUSTOMER document to the BPC publication through SageX3Message, then reads it back or saves it
 * again. Dispose stops the server and deletes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Pelrobex.Connectors.SageX3;
using Pelrobex.Connectors.SageX3.X3WebService;
using Microsoft.Win32;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using SageX3;
using Xunit;

namespace SageX3.Tests
{
    public class SageX3ConnectorTests : IDisposable
    {
        /// <summary>
        /// One BPC0_1 group holding customer number C001 and name Acme; a second save of it hits
        /// the existing-record error.
        /// </summary>
        private const string CUSTOMER = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><PARAM><GRP ID=\"BPC0_1\"><FLD NAME=\"BPCNUM\">C001</FLD><FLD NAME=\"BPCNAM\">Acme</FLD></GRP></PARAM>";

        private readonly string _store = Path.Combine(Path.GetTempPath(), "sagex3-" + Guid.NewGuid().ToString("N"));
        private readonly X3Server _server;
        private readonly SageX3Logon _logon;

        public SageX3ConnectorTests()
        {
            // The product's configuration: its folder in the registry stand-in's store, with empty options and SOAP client files.
            string configDir = Path.Combine(_store, "Config");
            Directory.CreateDirectory(configDir);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_store, "registry"));
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, configDir, RegistryValueKind.String);
            File.WriteAllText(Path.Combine(configDir, GlobalResources.Application_Config_Xml), "<CONFIG><OPTIONS /></CONFIG>");
            File.WriteAllText(Path.Combine(configDir, "SOAPClient.config"), "<CONFIG><OPTIONS /></CONFIG>");

            // The publications the stand-in serves: AWEB (the list) and the customer object keyed on BPCNUM.
            Directory.CreateDirectory(_store);
            // AWEB's description is empty. BPC's read section declares BPCNUM as its single key,
            // which the read below uses.
            File.WriteAllText(Path.Combine(_store, "AWEB.description.xml"), "<ADXDOC><ADXDATA/></ADXDOC>");
            File.WriteAllText(Path.Combine(_store, "BPC.description.xml"),
                "<ADXDOC><ADXDATA/><ADXREAD><GRP DIM=\"1\"><FLD NAM=\"BPCNUM\"/></GRP></ADXREAD></ADXDOC>");

            // Port 0 makes the OS pick a free port, which is freed again for the server to bind.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            _server = new X3Server(url, _store);

            _logon = new SageX3Logon();
            // The logon happens once per test instance, before the test body runs.
            _logon.Logon(new SystemConnectorDTO { ConnectionString = url, UserId = "admin", Password = "admin", Company = "SEED" });
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_store, true);
        }

        [Fact]
        public void SavedObjectIsReadBackByItsKeys()
        {
            // Saves C001 so it can be read back by its key.
            new SageX3Message(_logon, null, "t1").RunTransaction(CUSTOMER, "BPC", true);

            // Reads through a client taken straight from the logon, by BPCNUM = C001, without
            // going through SageX3Message.
            CAdxResultXml result = _logon.CreateClient().read(_logon.CallContext, "BPC", new[] { new CAdxParamKeyValue { key = "BPCNUM", value = "C001" } });

            // The test takes an empty string from ProcessResult as a read with no error messages.
            Assert.Equal("", SageX3Message.ProcessResult(result));
            Assert.Contains("<FLD NAME=\"BPCNAM\">Acme</FLD>", result.resultXml);
        }

        [Fact]
        public void FailureStatusFromX3BecomesTransactionExceptionWithTypedMessages()
        {
            SageX3Message message = new SageX3Message(_logon, null, "t1");
            message.RunTransaction(CUSTOMER, "BPC", true);

            // Saving the same C001 a second time is expected to throw, with the message starting
            // with the error type and its text.
            SageX3TransactionException ex = Assert.Throws<SageX3TransactionException>(() => message.RunTransaction(CUSTOMER, "BPC", true));

            Assert.StartsWith("Error - Record already exists", ex.Message);
        }
    }
}
