/*
 * Chooses and builds the table adapter for a transform definition. Get splits on whether the
 * transform is eRead. Readers are chosen by TransformSubType read as eInputReaderType and are
 * built with an input transaction provider. Other transforms are chosen by TransformType, with
 * eWrite split again on TransformSubType read as eOutputWriterType. The constructor's services are
 * held for the factory's lifetime and handed to whichever adapters take them, several of which
 * also receive the factory itself; types or subtypes without a case give null.
 */
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Utils.FileSystem;
using Pelrobex.Utils.Services;
using Pelrobex.Log.Model;
using Pelrobex.Utils.Messaging.Model;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Utils.Data;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Single entry point; TableAdapterFactory returns an adapter for the given definition, or null
    /// when no case matches.
    /// </summary>
    public interface ITableAdapterFactory
    {
        ITransformTableAdapter Get(TransformDefinition tfmDef);
    }

    public class TableAdapterFactory : ITableAdapterFactory
    {
        private readonly LoadIOControllerAdapter _ioControllerAdapterLoader;
        private readonly IInputTransactionProviderFactory _inputTransactionProviderFactory;
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
        /// <summary>
        /// Assigned only in the constructor, like the readonly fields above.
        /// </summary>
        private SystemConnectorFactory _systemConnectorFactory;
        private IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;
        private IMessageSystem _messageSystem;
        private ConfigurationServices _configurationServices;
        private ITenantProvider _tenantProvider;
        private ITransactionResult _transactionResult;

        public TableAdapterFactory(LoadIOControllerAdapter ioControllerAdapterLoader, IInputTransactionProviderFactory inputTransactionProviderFactory, GetConnector getConnector, IMetaDataClient metaDataClient, 
                                   SystemConnectorFactory systemConnectorFactory, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory, IMessageSystem messageSystem, ITenantProvider tenantProvider, ITransactionResult transactionResult,
                                   ConfigurationServices? configurationServices = null)
        {
            _ioControllerAdapterLoader = ioControllerAdapterLoader;
            _inputTransactionProviderFactory = inputTransactionProviderFactory;
            _getConnector = getConnector;
            _metaDataClient = metaDataClient;
            _systemConnectorFactory = systemConnectorFactory;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _messageSystem = messageSystem;
            // configurationServices is optional and may be null; it is passed as given to the
            // transaction provider factory and the DB reader adapter.
            _configurationServices = configurationServices;
            _tenantProvider = tenantProvider;
            _transactionResult = transactionResult;
        }

        public ITransformTableAdapter Get(TransformDefinition tfmDef)
        {
            // Only eRead takes the reader branch; every other TransformType, including the task
            // types, goes to GetTableAdapter.
            if (tfmDef.TransformType == TransformTypes.eRead)
            {
                return GetReaderAdapter(tfmDef);
            }
            else
            {
                return GetTableAdapter(tfmDef);
            }
        }

        private ITransformTableAdapter? GetReaderAdapter(TransformDefinition tfmDef)
        {
            // The transaction provider is requested before the subtype is checked, so it is
            // created even when the switch falls to default and returns null.
            var transactionProvider = _inputTransactionProviderFactory.GetTransactionProvider(tfmDef, _configurationServices, _transactionResult); 

            // The cast does not check range; a subtype value with no case reaches default and null
            // is returned.
            eInputReaderType readerType = (eInputReaderType)tfmDef.TransformSubType;
            switch (readerType)
            {
                case eInputReaderType.eCSVReader:
                    return new CSVReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.eDBReader: 
                    return new DBReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader, _managedDatabaseConnectionFactory, _configurationServices);

                case eInputReaderType.eFixedLengthReader:                  
                    return new FixedWidthReaderTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.eXMLReader:                    
                    return new XMLReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.eXLReader:                    
                    return new ExcelReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                // Custom and Accpac readers share one adapter class. Among the readers it alone
                // also gets the connector lookup, metadata client and system connector factory.
                case eInputReaderType.eCustomReader:
                case eInputReaderType.eAccpacReader:
                    return new CustomReaderAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader, _getConnector, _metaDataClient, _systemConnectorFactory);

                case eInputReaderType.eJSONReader:
                    return new JSONReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.eHttpRequestReader:
                    // The HTTP request reader gets a message-queue context factory. It uses a
                    // queue created under the local send-queue name, Peek receive mode, this
                    // definition's job id and an in-memory context store, all new on each call.
                    LocalMessageQueueNameProvider messageQueueNameProvider = new();
                    InMemoryMesssageQueueHttpContextStore messageQueueHttpContextStore = new();
                    var messageQueue = _messageSystem.MessageQueueFactory.Create(messageQueueNameProvider.SendQueueName, HttpListenerContextJsonSerializerOptions.Default);
                    MesssageQueueHttpContextFactory messageQueueHttpContextFactory = new(messageQueueNameProvider, Pelrobex.Data.Transform.HttpListener.Interchange.ReceiveMode.Peek, tfmDef.JobDefinition.JobId,
                                                                                                  _messageSystem, messageQueue, messageQueueHttpContextStore);
                    return new HttpRequestReaderTransformAdapter(tfmDef, messageQueueHttpContextFactory, transactionProvider);

                case eInputReaderType.eParameterReader:
                    return new ParameterReaderTransformAdapter(tfmDef, transactionProvider);
                case eInputReaderType.eFormURLEncodedReader:
                    return new FormURLEncodedReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);
                default:
                    return null;
            }
        }

        private ITransformTableAdapter? GetTableAdapter(TransformDefinition tfmDef)
        {
            // Most non-reader adapters take only the definition; the connector types also get the
            // factory and the connector and metadata services.
            switch (tfmDef.TransformType)
            {
                case TransformTypes.eTranslate:
                    return new TranslateTransformAdapter(tfmDef);

                case TransformTypes.eAggregate:
                    return new AggregateTransformAdapter(tfmDef);

                case TransformTypes.eFilter:
                    return new FilterTransformAdapter(tfmDef);

                case TransformTypes.eFlatten: 
                    return new FlattenTransformAdapter(tfmDef);

                case TransformTypes.eHeirarchy:
                    return new HeirarchyTransformAdapter(tfmDef); 
                
                case TransformTypes.eMap:
                    return new MapTransformAdapter(tfmDef); 

                case TransformTypes.eSort:
                    return new SortTransformAdapter(tfmDef);

                case TransformTypes.eWrite:
                    // Writers read the same TransformSubType integer through a different enum than
                    // readers, so its meaning depends on TransformType.
                    eOutputWriterType writerType = (eOutputWriterType)tfmDef.TransformSubType;
                    switch (writerType)
                    {
                        case eOutputWriterType.eCSVWriter:
                            return new CSVWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.eFixedLengthWriter:
                            return new FixedWidthWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.eDBWriter:
                            return new DBWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.eXMLWriter:
                            return new XMLWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.eXLWriter:
                            return new XLWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.eJSONWriter:
                            return new JSONWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.eFormURLWriter:
                            return new FormUrlWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.eRedirectWriter:
                            return new RedirectWriterTransformAdapter(tfmDef);

                        default:
                            return null;
                    }

                // Each listed vendor connector type and eCustomConnector map to the same
                // CustomConnectorTransformAdapter class.
                case TransformTypes.eSageAccpac:
                case TransformTypes.eSage200:
                case TransformTypes.eSageCRM:
                case TransformTypes.eSalesForce:
                case TransformTypes.eCybersource:
                case TransformTypes.eSagePay:
                case TransformTypes.eSage50:
                case TransformTypes.eSageX3:
                case TransformTypes.eCustomConnector:
                    return new CustomConnectorTransformAdapter(this, tfmDef, _getConnector, _metaDataClient, _systemConnectorFactory);

                // eHttpRequestRead and the task types each return a new TaskTransformAdapter built
                // from the definition alone.
                case TransformTypes.eHttpRequestRead:
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.eTaskFTP:
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.eTaskScript: 
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.eTaskFileSystem: 
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.eTaskEmail:
                    return new TaskTransformAdapter(tfmDef); 

                case TransformTypes.eTaskExecute:
                    return new TaskTransformAdapter(tfmDef);

                // Unlisted types return null; eRead never arrives here from Get.
                default:
                    return null;
            }
        }
    }
}
