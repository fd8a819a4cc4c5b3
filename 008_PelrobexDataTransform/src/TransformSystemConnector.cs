/*
 * Runs the transaction data through a pooled system connector, once for each target system.
 * ProcessAsync translates the input into transaction data, then picks either the dynamic company
 * ids or the single configured system id. Each id gets its own iterator. For each system, a
 * connector is loaded from the pool, run, and always handed back afterwards. On the first
 * connector only, a license check may trim the transaction data to a fixed record count before the
 * connector processes it.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.Data.Model;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Lic;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Transform.Connectors;
using ICustomMetaExtender = Pelrobex.Connectors.Runtime.ICustomMetaExtender;

namespace Pelrobex.Data.Transform
{
        [TransformType( TransformType = TransformTypes.eCustomConnector )]
        class TransformSystemConnector :ITransformController {
#region Private
        private readonly TransformDefinition _tfmDef;
        private readonly TransformDefinition _inputDef;
        private readonly ITransformAuditController _auditController;
        private readonly TransactionFactory _tranFactory;
        private readonly SystemConnectorIdSelector _sysConnectorSelector;
        private readonly bool _designMode;
        private readonly IConnectorPoolManager<Pelrobex.Connectors.ITransformProcess> _connectorPoolManager;
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly SystemConnectorFactory _systemConnectorFactory;
        private readonly ICustomMetaExtender _customConnectorLoader;
        private readonly ConfigurationServices _configurationServices;
        /// <summary>
        /// Makes the license check and trimming happen only on the first ProcessConnector call of
        /// this instance, even when several systems are processed.
        /// </summary>
        private bool _firstIteration = true;
#endregion

                public TransformSystemConnector( TransformDefinition inputDefinition,
                                                ITransformAuditController auditController,
                                                TransactionFactory transactionFactory,
                                                bool designMode,
                                                IConnectorPoolManager<Pelrobex.Connectors.ITransformProcess> connectorPoolManager,
                                                JobDefinitionLoader jobDefinitionLoader,
                                                SystemConnectorFactory systemConnectorFactory,
                                                ICustomMetaExtender customConnectorLoader,
                                                ConfigurationServices configurationServices = null ) {
                        _auditController = auditController;
                        _tfmDef = transactionFactory.TransformDefinition;
                        _inputDef = inputDefinition;
                        _tranFactory = transactionFactory;
                        _designMode = designMode;
                        _connectorPoolManager = connectorPoolManager;
                        _jobDefinitionLoader = jobDefinitionLoader;
                        _sysConnectorSelector = new SystemConnectorIdSelector( _tranFactory );
                        _systemConnectorFactory = systemConnectorFactory;
                        _customConnectorLoader = customConnectorLoader;
                        // Without injected configuration services, a Windows file system and
                        // configuration provider are used; LimitRecords passes these services to
                        // the license provider.
                        _configurationServices = configurationServices ?? new ConfigurationServices( new Pelrobex.Utils.FileSystem.Windows.FileSystem(),
                                                                                                     new WindowsConfigurationProvider() );
                }
                public Task ProcessAsync( CancellationToken cancellationToken ) {
                        // Translation runs before any iterator is created, so every system's pass
                        // reads the translated data.
                        SystemConnectorDataTranslator.Translate( _inputDef, _tranFactory );
                        var errAction = _tfmDef.AuditDefinition.ErrorAction;
                        var updateOperation = _tfmDef.Options.GetProperty<eERPUpdateOperation>( GlobalResources.SYS_CONNECT_UPDATE_OP_OPT );
                        var supportsDynamicCompany = _sysConnectorSelector.SupportsDynamicCompany;
                        var systemIds = new List<string>();
                        // In dynamic company mode, each company id gets a pass with an iterator
                        // from the selector. Otherwise exactly one pass runs, with the id stored
                        // in the transform options and an iterator from the factory.
                        if( supportsDynamicCompany )
                                systemIds = _sysConnectorSelector.DynamicCompanyIds;
                        else
                                systemIds.Add( _tfmDef.Options.GetProperty( GlobalResources.SYS_CONNECT_SYSID_OPT ) );
                        foreach( string systemId in systemIds ) {
                                var currentId = systemId; 
                                // Cancellation is checked between systems; a connector already
                                // running only sees the token if it is cancellable.
                                cancellationToken.ThrowIfCancellationRequested();
                                var transactionIterator = supportsDynamicCompany
                                        ? _sysConnectorSelector.CreateIterator( currentId )
                                        : _tranFactory
                                          .CreateTransactionIterator();

                                ProcessConnector( transactionIterator, currentId, errAction, updateOperation,
                                                  cancellationToken );
                        }

                        return Task.CompletedTask;
                }
                private void ProcessConnector( TransactionIterator iterator, string systemConnectorId,
                                               eTransformErrorAction errAction,
                                               eERPUpdateOperation updateOperation, CancellationToken cancellationToken ) {
                        // The system lookup sits outside the try, so when it fails no connector is
                        // loaded and nothing needs returning.
                        SystemConnectorDTO connectorDTO = GetSystem( systemConnectorId );
                        Pelrobex.Connectors.ITransformProcess transformProcess = null;
                        try {
                                transformProcess = LoadCustomConnector( connectorDTO );
                                // Trimming happens after loading because the license is judged
                                // from the loaded connector's assembly.
                                CheckUnlicensedAndFilter( transformProcess );
                                // Only connectors that implement the cancellable interface receive
                                // the token; others run to completion.
                                if( transformProcess is ICancellableTransformProcess cancellableTransformProcess )
                                        cancellableTransformProcess.Process( iterator, _auditController,
                                                                             cancellationToken );
                                else
                                        transformProcess.Process( iterator, _auditController );
                        } finally {
                                // A connector that failed to load holds no slot of the pool, so nothing is returned.
                                if( transformProcess != null )
                                        _connectorPoolManager.ReturnConnector( _tfmDef, connectorDTO, transformProcess );
                        }
                }

                /// <summary>
                /// When the first connector is limited, a fresh factory iterator trims the shared
                /// transaction data to 15 records, whichever iterator is then passed to the
                /// connector.
                /// </summary>
                private void CheckUnlicensedAndFilter( Pelrobex.Connectors.ITransformProcess transformProcess ) {
                        if( _firstIteration ) {
                                if( LimitRecords( transformProcess ) ) {
                                        FilterRecordsForUnlicensedConnector( _tranFactory.CreateTransactionIterator(),15);
                                }
                        _firstIteration = false;
                        }
                }

                private void FilterRecordsForUnlicensedConnector( TransactionIterator iterator, int maxRecords ) {
                        iterator.MoveFirst();
                        int cnt = 0;

                        // The counter starts at zero and is shared by reference through all
                        // recursion levels, so the 15-record limit spans parents and children
                        // together.
                        DeleteRecursively( iterator, ref cnt, maxRecords );

                }

                /// <summary>
                /// Walks records depth-first, counting each one read. With a limit of 15, a parent
                /// and its three children count 1 to 4, and the 16th record met at any level is
                /// deleted. The children of a record are visited by the definition of the first
                /// transaction read at its level.
                /// </summary>
                private void DeleteRecursively( TransactionIterator iterator, ref int currentRecord, int maxRecords ) {
                        TransformRecordDefinition recordDefinition = null;
                        while( iterator.Read() ) {
                                var transaction = iterator.Item();
                                if( recordDefinition == null )
                                        recordDefinition = transaction.Definition;
                                // Deleted records are not descended into; only kept records have
                                // their children counted.
                                if( ++currentRecord > maxRecords )
                                        iterator.Delete();
                                else
                                        foreach( var childRecord in recordDefinition.ChildrenRecords ) {
                                                if(iterator.MoveChild( childRecord.RecordId ))
                                                       DeleteRecursively(iterator,ref currentRecord,maxRecords);
                                                iterator.MoveParent();
                                        }
                        }
                }

                private Pelrobex.Connectors.ITransformProcess LoadCustomConnector( SystemConnectorDTO systemConnectorDTO ) {
                        // The connector comes from the pool for this transform and system.
                        // ProcessConnector returns it in its finally block.
                        return _connectorPoolManager.LoadConnector( _tfmDef, systemConnectorDTO,  _designMode );
                }

                private SystemConnectorDTO GetSystem( string systemId ) {
                        try {
                                return _systemConnectorFactory.GetSystemConnector( systemId );
                        } catch( NoMatchingEntityException ) {
                                throw new SystemConnectorLoadException( string.Format( TransformRsrc.SYS_CONNECT_LOAD_EXCEPTION, systemId ) );
                        }
                }
                private bool LimitRecords(  object connectorObject ) {
                        var assembly = connectorObject.GetType().Assembly;
                        // A dynamic assembly has no file to locate an add-in from, so its
                        // connector is never limited.
                        if( assembly.IsDynamic )
                                return false;
                        var path = new Uri( assembly.CodeBase ).LocalPath;
                        var licenseFeature = string.Empty;

                        // A failure to read the add-in's license group is ignored. The name then
                        // falls back to the connector name from the assembly-name option.
                        try {
                                licenseFeature = _customConnectorLoader.LoadAddin(path).LicenseGroup;
                        } catch( Exception ) {
                        }
                        if( string.IsNullOrEmpty( licenseFeature ) )
                                licenseFeature = new ConnectorAssemblyName( _tfmDef.Options.GetProperty( GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT ), true ).ConnectorName;
                        try {
                                var licenseWrapper = new LicenseProvider( _configurationServices );
                                licenseWrapper.Initialise();
                                // A connector counts as unlicensed only when its feature is a
                                // known license feature that is not enabled. A name missing from
                                // the feature list is not limited.
                                var isUnlicensed = licenseWrapper.Features().Contains( licenseFeature )  && !licenseWrapper.FeatureEnabled( licenseFeature );
                                // An unlicensed connector writes an error entry to the audit log,
                                // and processing goes on with the trimmed data.
                                if( isUnlicensed )
                                        _auditController.WriteAuditLog( new ErrorEntry() {
                                                TransformId = _tfmDef.TransformId,
                                                LogType = LogEntryType.Error,
                                                ErrorReason = string.Format( TransformRsrc.SYS_CONNECT_NOT_LICENSED,licenseFeature )
                                        } );
                                return isUnlicensed;
                        } catch( Exception ) {
                        }
                        return false;
                }
        }
}
