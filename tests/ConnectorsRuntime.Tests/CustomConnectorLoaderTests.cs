/*
 * Compiles connector add-ins from source into a fresh AddinFolder and checks the
 * CustomConnectorLoader through them. The tests cover scanning the folder into a
 * ConnectorFactoryInstance, logging and leaving out a file that is not an assembly, creating a
 * transform process from an add-in by its assembly name, and refusing a missing file. xUnit builds
 * a new instance for each test, so each test gets its own folder, removed in Dispose. Each test
 * compiles what it needs before it calls CreateLoader.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Moq;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Xunit;

namespace ConnectorsRuntime.Tests
{
    /// <summary>
    /// Custom connector add-ins compiled into a temporary add-in folder and loaded through the loader the engine and the
    /// metadata service use.
    /// </summary>
    public class CustomConnectorLoaderTests : IDisposable
    {
        /// <summary>
        /// The add-in has a meta extender, a transform process whose constructor keeps the system
        /// and operation it is given, and a version class that supplies description and comment.
        /// </summary>
        private const string CONNECTOR = @"
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
namespace Acme
{
    public class Extender : ICustomMetaExtender
    {
        public System.Drawing.Bitmap ConnectorBitmap => null;
        public List<string> CustomRecordAttributes => new List<string>();
        public List<string> CustomFieldAttributes => new List<string>();
        public SystemConnectorDTO ConnectorSettings { get; set; }
        public string ImportType { get; set; }
        public MetaDataDocument MetaDataDocument => new MetaDataDocument();
        public List<SystemImport> PermittedImports => new List<SystemImport>();
        public string PrettifiedConnectorName(string language) => ""Acme Orders"";
    }
    public class Orders : Pelrobex.Connectors.ITransformProcess
    {
        public Orders(TransformDefinition tfmDef, SystemConnectorDTO system, bool designMode, eTransformErrorAction errorAction, eERPUpdateOperation operation)
        {
            System = system;
            Operation = operation;
        }
        public SystemConnectorDTO System { get; }
        public eERPUpdateOperation Operation { get; }
        public void Process(TransactionIterator iterator, ITransformAuditController auditController) { }
    }
    public class Version : IConnectorVersion
    {
        public string Description(string language) => ""Orders 2"";
        public string Comment(string language) => ""second release"";
    }
}";

        private readonly AddinFolder _folder = new AddinFolder();

        public void Dispose() => _folder.Dispose();

        [Fact]
        public async Task ScanRegistersEachConnectorOfTheAddinFolderOncePerTenant()
        {
            // From this file name the assertions below expect manufacturer Acme, connector Orders
            // and version 2.
            _folder.Compile("Acme.Connectors.Orders.2", CONNECTOR);
            // Acme.Helpers holds no connector types, so it must not show up among the connectors.
            _folder.Compile("Acme.Helpers", "namespace Acme { public class Helper { } }");
            var loader = _folder.CreateLoader();

            ConnectorFactoryInstance factory = await loader.GetConnectorFactory();

            // Single fails if the helper assembly added a connector.
            Connector connector = Assert.Single(factory.Connectors);
            Assert.Equal("Acme", connector.Manufacturer);
            Assert.Equal("Orders", connector.ConnectorName);
            Assert.Equal("Acme Orders", connector.PrettifiedName);
            Assert.True(connector.SupportsConnector);
            // The add-in has an extender and a transform process but no reader, so only connector
            // support is reported.
            Assert.False(connector.SupportsReader);
            ConnectorVersion version = Assert.Single(connector.Versions);
            // The version comes from the file name, while its description and comment come from
            // the add-in's IConnectorVersion class.
            Assert.Equal("2", version.Version);
            Assert.Equal("Orders 2", version.Description);
            Assert.Equal("second release", version.Comment);
            // A second call returns the same factory instance instead of scanning again.
            Assert.Same(factory, await loader.GetConnectorFactory());
        }

        [Fact]
        public async Task AnAddinThatFailsToLoadIsLoggedAndLeftOut()
        {
            _folder.Compile("Acme.Connectors.Orders.2", CONNECTOR);
            // A text file with a .dll name, so it cannot load as an assembly.
            File.WriteAllText(Path.Combine(_folder.Addins, "Acme.Connectors.Broken.dll"), "not an assembly");
            var loader = _folder.CreateLoader();

            ConnectorFactoryInstance factory = await loader.GetConnectorFactory();

            Assert.Equal("Orders", Assert.Single(factory.Connectors).ConnectorName);
            // The failure is logged once under the name without .dll, and the good add-in causes
            // no log call at all.
            _folder.LoadLog.Verify(l => l.LogConnectorLoad("Acme.Connectors.Broken", It.IsAny<string>()), Times.Once);
            _folder.LoadLog.VerifyNoOtherCalls();
        }

        [Fact]
        public void TransformProcessIsCreatedFromTheAddinByName()
        {
            _folder.Compile("Acme.Connectors.Orders.2", CONNECTOR);
            var system = new SystemConnectorDTO { SystemId = "ERP1" };

            // A null transform definition is accepted here because the compiled Orders ignores it.
            ITransformProcess process = _folder.CreateLoader().LoadTransformProcess("Acme.Connectors.Orders.2", null, system, false,
                eTransformErrorAction.eTransformErrorActionContinue, eERPUpdateOperation.eUpdateInsert);

            Assert.Equal("Acme.Orders", process.GetType().FullName);
            // dynamic reads properties of the compiled type, which the test cannot reference
            // directly.
            dynamic orders = process;
            Assert.Same(system, orders.System);
            // The cast makes Assert.Equal bind to the enum type rather than to dynamic.
            Assert.Equal(eERPUpdateOperation.eUpdateInsert, (eERPUpdateOperation)orders.Operation);
        }

        [Fact]
        public void AMissingAddinIsRefusedNamingTheFile()
        {
            // Nothing was compiled in this test, so no such file exists in the Addins folder.
            var exception = Assert.Throws<CustomConnectorLoadException>(() => _folder.CreateLoader().LoadTransformProcess(
                "Acme.Connectors.Missing", null, new SystemConnectorDTO(), false,
                eTransformErrorAction.eTransformErrorActionAbort, eERPUpdateOperation.eInsert));

            Assert.Contains("Acme.Connectors.Missing.dll", exception.Message);
        }
    }
}
