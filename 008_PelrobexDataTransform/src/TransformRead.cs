/*
 * Picks one ReadStrategy at construction from the transform definition, and ProcessAsync simply
 * runs its Read. Custom readers, which are flagged by the transform sub type, skip the IO
 * controller; the strategy is built around a pooled connector reader from the configured system
 * connector. For other readers an IO controller adapter is created, and the reader is either that
 * adapter or a factory-made reader. Steppable JSON or XML readers paired with a steppable
 * controller get the stepped-controller strategy. Everything else is chosen by the hierarchical
 * data-structure option: flat, implicit (keyed), natural or ordered.
 */
using System;
using System.Linq;
using Autofac;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Implementation;
using Pelrobex.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Reflection;

namespace Pelrobex.Data.Transform
{
    [TransformType(TransformType = TransformTypes.eRead)]
    internal class TransformRead : ITransformController
    {
        private TransformDefinition _tfmDef;
        private ITransformAuditController _auditController;

        readonly ReaderFactory _readerFactory;
        readonly IOControllerFactory _ioControllerFactory;
        readonly Connectors.IConnectorPoolManager<IConnectorReader> _connectorPoolManager;
        readonly ILicenseService _licenseService;
        readonly TransformDefinition _inputDefinition;
        private TransactionFactory _tranFactory;
        private IOControllerAdapter _ioControllerAdapter;
        private SystemConnectorDTO _systemConnectorDTO;
        private bool _designMode;
        private Pelrobex.Connectors.SystemConnectorFactory _systemConnectorFactory;
        private ReadStrategy _strategy;
        private Pelrobex.Connectors.Runtime.ICustomMetaExtender _customConnectorLoader;
        private ConfigurationServices _configurationServices;

        public TransformRead(TransformDefinition inputDefinition, TransactionFactory transactionFactory, bool designMode,
            ITransformAuditController auditController, ReaderFactory readerFactory, IOControllerFactory ioControllerFactory,
            Connectors.IConnectorPoolManager<IConnectorReader> connectorPoolManager, ILicenseService licenseService,
            Pelrobex.Connectors.SystemConnectorFactory systemConnectorFactory, Pelrobex.Connectors.Runtime.ICustomMetaExtender customConnectorLoader, ConfigurationServices configurationServices)
        {
            _systemConnectorFactory = systemConnectorFactory;
            _auditController = auditController;
            _readerFactory = readerFactory;
            _ioControllerFactory = ioControllerFactory;
            _connectorPoolManager = connectorPoolManager;
            _licenseService = licenseService;
            _tfmDef = transactionFactory.TransformDefinition;
            _inputDefinition = inputDefinition;
            _tranFactory = transactionFactory;
            _designMode = designMode;
            _customConnectorLoader = customConnectorLoader;
            _configurationServices = configurationServices;

            // Stays null for custom readers, which take no reader or IO adapter here.
            IBaseReader reader = null;
            if (!IsCustomReader)
            {
                 // Must be assigned before CreateReader runs, because CreateReader passes the
                 // _ioControllerAdapter field to the factory.
                 _ioControllerAdapter = CreateIOController();
                // An adapter that already implements IBaseReader serves as the reader itself, and
                // no separate reader is created.
                reader = (_ioControllerAdapter is IBaseReader) ? _ioControllerAdapter as IBaseReader : CreateReader();
            }
            _strategy = CreateReadStrategy(reader, _ioControllerAdapter);
        }

        /// <summary>
        /// Performs the Read and other operations required by disparate sources and targets.
        /// </summary>
        public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Runs synchronously on the calling thread and returns a completed task; cancellation
            // is left to the strategy.
            _strategy.Read(cancellationToken);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private bool IsCustomReader
        {
            // Custom readers are recognised only by this sub type value.
            get { return _tfmDef.TransformSubType == 10; }
        }

        private IOControllerAdapter CreateIOController()
        {
            return _ioControllerFactory.Get(_tfmDef);
        }

        private IBaseReader CreateReader()
        {
            return _readerFactory.Get(_tfmDef, _ioControllerAdapter, _designMode);
        }

        /// <summary>
        /// Create the <see cref="ReadStrategy"/> based on the options specified in the definition
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="ioAdapter"></param>
        /// <returns></returns>
        private ReadStrategy CreateReadStrategy(IBaseReader reader, IOControllerAdapter ioAdapter)
        {
            //custom reader
            if (IsCustomReader)
            {
                return CreateCustomReaderStrategy(ioAdapter);
            }

            //external json/xml container
            var steppingController = ioAdapter as SteppableIOController;
            // Both conditions must hold; a steppable reader without a SteppableIOController falls
            // through to the option-based choice below.
            if (reader is ISteppableReader && steppingController != null)
            {
                // Both the JSON and the XML steppable reader use the stepped-controller strategy.
                if (reader is JSONSteppableReader || reader is XmlSteppableReader)
                {
                    return new ReadStrategySteppedController(_inputDefinition, _tranFactory, reader, steppingController, _auditController, _designMode, typeof(JSONSteppableReader), _readerFactory, _licenseService, _configurationServices);
                }
            }

            //all other known input data
            eInputReaderHeirarchyType inputDataStructureType = _tfmDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);
            switch (inputDataStructureType)
            {
                case eInputReaderHeirarchyType.eInputReaderHeirarchyFlat:
                    return new ReadStrategyFlat(_inputDefinition, _tranFactory, reader, ioAdapter, _auditController, _designMode, _licenseService, _configurationServices);

                case eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit:
                    return new ReadStrategyKeyedHierarchical(_inputDefinition, _tranFactory, reader, ioAdapter, _auditController, _designMode, _licenseService, _configurationServices);

                case eInputReaderHeirarchyType.eInputReaderHeirarchyNatural:
                    return new ReadStrategyNaturalHierarchical(_inputDefinition, _tranFactory, reader, ioAdapter, _auditController, _designMode, _licenseService, _configurationServices);

                case eInputReaderHeirarchyType.eInputReaderHeirarchyOrdered:
                    return new ReadStrategyOrdered(_inputDefinition, _tranFactory, reader, ioAdapter, _auditController, _designMode, _licenseService, _configurationServices);

                default:
                    throw new NotSupportedException();
            }
        }

        private ReadStrategy CreateCustomReaderStrategy(IOControllerAdapter ioAdapter)
        {
            // Only the first configured system connector id is used.
            var systemIds = _tfmDef.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT);
            string systemConnectId = systemIds.FirstOrDefault();

            Type customReaderType = null;
            IBaseReader reader = null;
            try
            {
                // With no id configured, no connector is looked up, and reader and
                // customReaderType stay null.
                if (!string.IsNullOrEmpty(systemConnectId))
                {
                    _systemConnectorDTO = _systemConnectorFactory.GetSystemConnector(systemConnectId);
                    reader = CreateCustomReader();
                    customReaderType = reader.GetType();
                }

                // A reader type assignable to ISteppableConnectorAdapter gets the stepped custom
                // strategy; otherwise the plain custom strategy is used.
                if (ObjectLoaderProvider.IsAssignable<Pelrobex.Connectors.ISteppableConnectorAdapter>(customReaderType))
                {
                    return new ReadStrategySteppedCustomReader(_inputDefinition, _tranFactory, reader, _auditController, _designMode,
                        customReaderType, _readerFactory, _connectorPoolManager, _licenseService, _systemConnectorFactory, _customConnectorLoader, _configurationServices);
                }
                else
                {
                    return new ReadStrategyCustomReader(_inputDefinition, _tranFactory, reader, ioAdapter, _auditController, _designMode,
                        customReaderType, _connectorPoolManager, _licenseService, _systemConnectorFactory, _customConnectorLoader, _configurationServices);
                }
            }
            finally
            {
                // Runs on every exit from the try, including when building the strategy throws, so
                // the reader taken here is always handed back to the pool manager.
                ReadStrategyCustomReaderHelper.ReturnReader(_connectorPoolManager, reader as IConnectorReader, _systemConnectorDTO, _tfmDef);
            }
        }

        private IConnectorReader CreateCustomReader()
        {
            try
            {
                // The final argument is passed as null.
                return ReadStrategyCustomReaderHelper.CreateCustomReader(_connectorPoolManager, _systemConnectorDTO, _tfmDef, _auditController, _designMode, null);
            }
            catch (Exception e)
            {
                // Any creation failure is wrapped in TransformInitialisationException, with the
                // inner exception kept; it surfaces from the constructor.
                throw new TransformInitialisationException(string.Format(TransformRsrc.READ_CUSTOM_READER_INITIALISATION_ERR, Environment.NewLine, e.Message), e);
            }
        }
    }
}
