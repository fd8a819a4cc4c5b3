/*
 * Tests MetaPresenterInterop against this test assembly loaded as a connector add-in, whose
 * OrdersReaderPresenter serves a fixed two-view metadata document. A static constructor stores a
 * config folder in the registry and writes an application config naming a debug folder, which is
 * where the interop writes its errors file. The first test loads the connector, hands it settings
 * serialized with BinaryFormatter, sets the import type and checks the returned metadata XML. The
 * second asks for a connector that was never loaded and checks both the exception and the errors
 * file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using Microsoft.Win32;
using Pelrobex.Connectors;
using Pelrobex.Connectors.MetaPresenterInterop;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Xunit;

namespace Connectors.Tests
{
    /// <summary>
    /// A reader add-in as the COM host loads it: this test assembly itself is the connector file.
    /// </summary>
    public class OrdersReaderPresenter : ICustomMetaExtender, ICustomReader
    {
        /// <summary>
        /// Neither view declares the dynamic company field; the first test expects the interop to
        /// add it to each view.
        /// </summary>
        private readonly MetaDataDocument _document = new MetaDataDocument(new MemoryStream(Encoding.UTF8.GetBytes(
            "<IMPORTS><IMPORT id=\"orders\" name=\"Orders\" updateoperation=\"1\"><VIEWS>" +
            "<VIEW id=\"header\" parentid=\"\" name=\"Header\"><FIELD id=\"ref\" name=\"Reference\" type=\"3\"/></VIEW>" +
            "<VIEW id=\"line\" parentid=\"header\" name=\"Line\"><FIELD id=\"sku\" name=\"Item\" type=\"3\"/></VIEW>" +
            "</VIEWS></IMPORT></IMPORTS>")));

        public Bitmap ConnectorBitmap => null;
        public List<string> CustomRecordAttributes => new List<string>();
        public List<string> CustomFieldAttributes => new List<string>();
        public SystemConnectorDTO ConnectorSettings { get; set; }
        public string ImportType { get; set; }
        public MetaDataDocument MetaDataDocument => _document;
        /// <summary>
        /// Every import in the document is permitted, which here is only orders.
        /// </summary>
        public List<SystemImport> PermittedImports => _document.ToList();

        /// <summary>
        /// ConnectorSettings must be set before this is called. Because the name is built from
        /// Description, the expected "Shop (en)" shows that the settings handed through the interop
        /// reached the presenter.
        /// </summary>
        public string PrettifiedConnectorName(string language) => ConnectorSettings.Description + " (" + language + ")";

        public IList<ReaderOption> GetReaderOptions(string language) => new List<ReaderOption>();

        public void ValidateSettings(TransformDefinition transformDefinition, IList<ReaderOption> options, string[] optionValues)
        {
        }
    }

    public class MetaPresenterInteropTests
    {
        /// <summary>
        /// A Guid in the folder name gives each test run its own tree under the temp folder.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "metapresenter-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly string DebugDir = Path.Combine(Root, "Debug");
        /// <summary>
        /// The connector file is this test assembly itself, and the interop calls identify it by
        /// the file name without its extension.
        /// </summary>
        private static readonly string Connector = typeof(OrdersReaderPresenter).Assembly.Location;
        private static readonly string ConnectorName = Path.GetFileNameWithoutExtension(Connector);

        static MetaPresenterInteropTests()
        {
            // The interop logs every failure to the errors file under the configured debug folder.
            string configDir = Path.Combine(Root, "Config");
            Directory.CreateDirectory(configDir);
            Directory.CreateDirectory(DebugDir);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Root, "registry"));
            // The config folder is stored under the Wow6432Node software key, and the application
            // config written next goes into that folder.
            Registry.SetValue($@"HKEY_LOCAL_MACHINE\Software\Wow6432Node\{GlobalResources.RegKey_Pelrobex_Outer}",
                GlobalResources.RegKey_Config_Path, configDir, RegistryValueKind.String);
            // The debug path option points at DebugDir, where the second test later reads the
            // errors file.
            File.WriteAllText(Path.Combine(configDir, GlobalResources.Application_Config_Xml),
                $"<CONFIG><OPTIONS><OPTION name=\"{GlobalResources.SESSION_APP_CONFIG_DBG_PATH_OPT}\" value=\"{DebugDir}\" /></OPTIONS></CONFIG>");
        }

        [Fact]
        public void ReaderMetadataGetsTheDynamicCompanyFieldOnceInEveryViewAndUsesTheHandedSettings()
        {
            var interop = new MetaPresenterInterop();
            interop.LoadConnector(Connector);

            var settings = new MemoryStream();
#pragma warning disable SYSLIB0011
            // The settings cross the interop as a byte array of a BinaryFormatter-serialized
            // SystemConnectorDTO. SYSLIB0011, the obsolete-API warning, is disabled around this
            // line only.
            new BinaryFormatter().Serialize(settings, new SystemConnectorDTO { SystemId = "S1", Description = "Shop" });
#pragma warning restore SYSLIB0011
            interop.SetConnectorSettings(true, settings.ToArray(), ConnectorName);
            interop.SetImportType(true, ConnectorName, "orders");
            var xml = new XmlDocument();
            // SetImportType is called a second time and only this result is parsed, so the count
            // checks below also prove that repeating the call does not add the company field
            // twice.
            xml.LoadXml(interop.SetImportType(true, ConnectorName, "orders"));

            string company = GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD;
            // Two matches in the whole document, one for each view, and the next line pins one of
            // them to the line view.
            Assert.Equal(2, xml.SelectNodes($"//FIELD[@id='{company}']").Count);
            Assert.Equal(1, xml.SelectSingleNode("//VIEW[@id='line']").SelectNodes($"FIELD[@id='{company}']").Count);
            Assert.Equal("orders", interop.GetImportType(true, ConnectorName));
            Assert.Equal(new[] { "orders" }, interop.PermittedImportIds(true, ConnectorName));
            Assert.Equal("Shop (en)", interop.PrettifiedConnectorName(true, ConnectorName, "en"));
        }

        [Fact]
        public void ConnectorNotLoadedIsRefusedByNameAndLogged()
        {
            var interop = new MetaPresenterInterop();

            // LoadConnector is never called on this instance, so the name is unknown to it.
            var error = Assert.Throws<CustomConnectorLoadException>(() => interop.MetaDataDocumentXml(true, "Acme.Connectors.Missing"));

            Assert.Equal("Connector Acme.Connectors.Missing could not be loaded", error.Message);
            // The errors file sits in the shared DebugDir and can hold other entries, so the check
            // looks for the message anywhere in it.
            Assert.Contains(error.Message, File.ReadAllText(Path.Combine(DebugDir, GlobalResources.AUD_LOG_ERRORS_FILE_NAME)));
        }
    }
}
