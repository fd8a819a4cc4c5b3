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
    /// Chooses the adapter for a step from its transform type and subtype.
    /// </summary>
    public interface ITableAdapterFactory
    {
        ITransformTableAdapter Get(TransformDefinition tfmDef);
    }

    /// <summary>
    /// Holds the services that adapters need and passes on to each one only the ones it uses. Only
    /// configurationServices may be omitted, and it is then passed to readers as null.
    /// </summary>
    public class TableAdapterFactory : ITableAdapterFactory
    {
        private readonly LoadIOControllerAdapter _ioControllerAdapterLoader;
        private readonly IInputTransactionProviderFactory _inputTransactionProviderFactory;
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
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
            _configurationServices = configurationServices;
            _tenantProvider = tenantProvider;
            _transactionResult = transactionResult;
        }

        /// <summary>
        /// Readers are split out because their subtype selects a reader kind, and each reader also
        /// needs a transaction provider.
        /// </summary>
        public ITransformTableAdapter Get(TransformDefinition tfmDef)
        {
            if (tfmDef.TransformType == TransformTypes.Reader)
            {
                return GetReaderAdapter(tfmDef);
            }
            else
            {
                return GetTableAdapter(tfmDef);
            }
        }

        /// <summary>
        /// The transaction provider is created before the subtype is checked, so it is built even
        /// for subtypes that end in a null return. Unknown reader subtypes return null instead of
        /// throwing.
        /// </summary>
        private ITransformTableAdapter? GetReaderAdapter(TransformDefinition tfmDef)
        {
            var transactionProvider = _inputTransactionProviderFactory.GetTransactionProvider(tfmDef, _configurationServices, _transactionResult); 

            // TransformSubType is interpreted as a reader enum only here. The writer branch reads
            // the same value as a writer enum.
            eInputReaderType readerType = (eInputReaderType)tfmDef.TransformSubType;
            switch (readerType)
            {
                case eInputReaderType.CSV:
                    return new CSVReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.Database: 
                    return new DBReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader, _managedDatabaseConnectionFactory, _configurationServices);

                case eInputReaderType.FixedWide:                  
                    return new FixedWidthReaderTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.XML:                    
                    return new XMLReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.Excel:                    
                    return new ExcelReadTransformAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader);

                case eInputReaderType.Custom:
                case eInputReaderType.CustomConnector:
                    return new CustomReaderAdapter(tfmDef, this, transactionProvider, _ioControllerAdapterLoader, _getConnector, _metaDataClient, _systemConnectorFactory);

                case eInputReaderType.Json:
                    return new JSONReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);

                // Each HTTP request reader gets its own in-memory context store and a send queue
                // tied to this job's id, with non-blocking receive.
                case eInputReaderType.HttpRequest:
                    LocalMessageQueueNameProvider messageQueueNameProvider = new();
                    InMemoryMesssageQueueHttpContextStore messsageQueueHttpContextStore = new();
                    var messageQueue = _messageSystem.MessageQueueFactory.Create(messageQueueNameProvider.SendQueueName, HttpListenerContextJsonSerializerOptions.Default);
                    MesssageQueueHttpContextFactory messsageQueueHttpContextFactory = new(messageQueueNameProvider, ReceiveMode.NonBlocking, tfmDef.JobDefinition.JobId,
                                                                                                  _messageSystem, messageQueue, messsageQueueHttpContextStore);
                    return new HttpRequestReaderTransformAdapter(tfmDef, messsageQueueHttpContextFactory, transactionProvider);

                case eInputReaderType.Parameter:
                    return new ParameterReaderTransformAdapter(tfmDef, transactionProvider);
                case eInputReaderType.FormUrlEncoded:
                    return new FormURLEncodedReaderTransformAdapter(tfmDef, transactionProvider, _ioControllerAdapterLoader);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unknown transform types and writer subtypes return null, so callers must handle a
        /// missing adapter.
        /// </summary>
        private ITransformTableAdapter? GetTableAdapter(TransformDefinition tfmDef)
        {
            switch (tfmDef.TransformType)
            {
                case TransformTypes.Translate:
                    return new TranslateTransformAdapter(tfmDef);

                case TransformTypes.Aggregate:
                    return new AggregateTransformAdapter(tfmDef);

                case TransformTypes.Filter:
                    return new FilterTransformAdapter(tfmDef);

                case TransformTypes.Flatten: 
                    return new FlattenTransformAdapter(tfmDef);

                case TransformTypes.Heirarchy:
                    return new HeirarchyTransformAdapter(tfmDef); 
                
                case TransformTypes.Map:
                    return new MapTransformAdapter(tfmDef); 

                case TransformTypes.Sort:
                    return new SortTransformAdapter(tfmDef);

                case TransformTypes.Writer:
                    eOutputWriterType writerType = (eOutputWriterType)tfmDef.TransformSubType;
                    switch (writerType)
                    {
                        case eOutputWriterType.CSV:
                            return new CSVWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.FixedWide:
                            return new FixedWidthWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.Database:
                            return new DBWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.XML:
                            return new XMLWriterTransformAdapter(tfmDef);

                        case eOutputWriterType.Excel:
                            return new XLWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.Json:
                            return new JSONWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.FormUrlEncoded:
                            return new FormUrlWriterTransformAdapter(tfmDef);
                        case eOutputWriterType.HttpRedirect:
                            return new RedirectWriterTransformAdapter(tfmDef);

                        default:
                            return null;
                    }

                // These steps all share one adapter that works through the connector services, not
                // a dedicated adapter class.
                case TransformTypes.MetaData:
                case TransformTypes.Condense:
                case TransformTypes.Duplicate:
                case TransformTypes.Normalise:
                case TransformTypes.SplitFile:
                case TransformTypes.Convert:
                case TransformTypes.StoredProcedure:
                case TransformTypes.InlineSQL:
                    return new CustomConnectorTransformAdapter(this, tfmDef, _getConnector, _metaDataClient, _systemConnectorFactory);

                // Task steps such as authentication, loop bounds, file handling and alerts all use
                // the generic task adapter.
                case TransformTypes.HttpAuthentication:
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.LoopStart:
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.LoopEnd: 
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.FileHandler: 
                    return new TaskTransformAdapter(tfmDef);

                case TransformTypes.Alert:
                    return new TaskTransformAdapter(tfmDef); 

                default:
                    return null;
            }
        }
    }
}
