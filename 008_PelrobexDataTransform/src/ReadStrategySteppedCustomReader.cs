/*
 * Reads data through pooled custom connector readers, one source system at a time, for each system
 * id listed in the transform options. For each system, ReadData fetches the system's connector
 * definition, takes a reader from the pool, reads its controller fields and walks the record
 * hierarchy, and the finally block returns the reader to the pool. Each stepped child record gets
 * its own pooled reader from LoadController, and that reader becomes current only after it has
 * moved to its source. PopReader returns the child's reader and restores the parent's reader and
 * state from the stack. The constructor rejects reader types that are not IConnectorReader and
 * sets ReadStrategy.ExpiredLicense from the connector's license group.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Connectors.Runtime;
using Pelrobex.Data.Transform.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using ICustomMetaExtender = Pelrobex.Connectors.Runtime.ICustomMetaExtender;

namespace Pelrobex.Data.Transform
{
    class ReadStrategySteppedCustomReader : ReadStrategySteppedController
    {
        #region Fields
        /// <summary>
        /// The system connector now being read. ProcessSingleSource replaces it for each system id,
        /// and CreateReader, ReturnReader and GetControllerValues all use the current value.
        /// </summary>
        private SystemConnectorDTO _system;
        private readonly IConnectorPoolManager<IConnectorReader> _connectorPoolManager;
        private readonly SystemConnectorFactory _systemConnectorFactory;
        private readonly ICustomMetaExtender _customConnectorLoader;
        #endregion Fields

        #region Prop
        protected override bool DeferRead { get; } = true;
        #endregion Prop

        #region Constructor / Destructor
        public ReadStrategySteppedCustomReader(TransformDefinition parentTfmDef, TransactionFactory tranFactory, IBaseReader reader, ITransformAuditController auditController, bool testMode, Type readerType, IReaderFactory readerFactory, IConnectorPoolManager<IConnectorReader> connectorPoolManager, ILicenseService licenseService, SystemConnectorFactory systemConnectorFactory, ICustomMetaExtender customConnectorLoader, ConfigurationServices configurationServices) :
            base(parentTfmDef, tranFactory, reader, reader as ISteppableConnectorAdapter, auditController, testMode, readerType, readerFactory, licenseService, configurationServices)
        {
            _connectorPoolManager = connectorPoolManager;
            _systemConnectorFactory = systemConnectorFactory;
            _customConnectorLoader = customConnectorLoader;
            var olp = new ObjectLoaderProvider(configurationServices);
            // The reader type must be non-null and assignable to IConnectorReader, otherwise an
            // ArgumentException is thrown naming the type, or naming an empty string when the type
            // is null.
            ExceptionExtensions.Check<ArgumentException>(readerType != null && ObjectLoaderProvider.IsAssignable<IConnectorReader>(readerType), TransformRsrc.READ_STRATEGY_CUSTOM_RDR_INVALID_TYPE, readerType == null ? string.Empty : readerType.Name);
            // Runs last because SetLicense uses _customConnectorLoader, which is assigned above.
            SetLicense(licenseService);
        }
        #endregion Constructor / Destructor

        #region Methods
        /// <summary>
        /// Takes a reader from the pool for the current _system, so _system must be set before any
        /// call. The same method serves both the per-system top reader and each child step's
        /// reader.
        /// </summary>
        protected override IBaseReader CreateReader() =>
            ReadStrategyCustomReaderHelper.CreateCustomReader(_connectorPoolManager, _system, TransformDefinition, AuditController, TestMode, _currentIncomingTransaction);

        /// <summary>
        /// Systems are processed in list order, and an empty list reads nothing. A failing system
        /// stops the loop only under the Abort error action, because only then does
        /// ProcessSingleSource rethrow.
        /// </summary>
        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue) =>
            GetSystems().ForEach((systemId) => ProcessSingleSource(transactionQueue, systemId));

        private void ProcessSingleSource(BlockingQueue<InsertContext> transactionQueue, string systemId)
        {
            try
            {
                // Clearing Reader first matters when GetSystemConnector or CreateReader throws:
                // without it, the finally block would return the previous system's reader, which
                // was already returned, a second time.
                Reader = null;
                _system = _systemConnectorFactory.GetSystemConnector(systemId);
                Reader = CreateReader();
                // An InvalidCastException here, from a pooled reader that is not steppable, goes
                // to the general handler below.
                _steppableAdapter = (ISteppableConnectorAdapter)Reader;
                ReadControllerFields();
                IterateHeirarchicalData(transactionQueue);
                if (ReadStrategy.ExpiredLicense)
#pragma warning disable CS0168
                    _ = _intRecordsRead; // This propery triggers the limit counter
#pragma warning restore CS0168
            }
            catch (ReadStrategyCustomReadException ex)
            {
                // A custom read failure is logged and, under Abort, rethrown carrying the system
                // id, so the log shows which source system failed.
                ReadStrategyCustomReaderHelper.LogException(TransformDefinition.TransformId, ex, AuditController);
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                    throw new ReadStrategyCustomReadException(string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_INVALID_SYSTEM, systemId), ex);
            }
            catch (Exception ex)
            {
                ReadStrategyCustomReaderHelper.LogException(TransformDefinition.TransformId, ex, AuditController);
                // Under the other error actions the failure is only logged, and ReadData moves on
                // to the next system id.
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                    throw;
            }
            finally
            {
                // The reader always goes back to the pool, even after a failure, or pooled
                // connectors would leak across systems; a reader not created is null.
                ReadStrategyCustomReaderHelper.ReturnReader(_connectorPoolManager, Reader as IConnectorReader, _system, TransformDefinition);
            }
        }

        protected override void IterateHeirarchicalData(BlockingQueue<InsertContext> transactionQueue)
        {
            TransformRecordDefinition topRecDef = TransformDefinition.TopRecordDefinition;
            // A fresh state object holding the top reader starts each system's traversal;
            // PopReader later restores readers from the states pushed under it.
            _currentStateObject = new StateObject { Reader = Reader };
            string recId = topRecDef.RecordId;
            // When the top record can step, the top reader is positioned once for each of its
            // entry values and the full hierarchy is walked for each; otherwise the top record is
            // read once with record counting.
            if (CanStep(recId))
            {
                foreach (string entry in (Reader as ISteppableReader).GetEntryValueList())
                {
                    LoadController(recId, entry);
                    IterateHeirarchicalData(transactionQueue, topRecDef, TransactionFactory.DataContext);
                }
            }
            else
                RunReadCountRecords(() => IterateSingleControllerData(transactionQueue, topRecDef));
        }

        /// <summary>
        /// Field names come from whichever reader is current, so they change whenever a step or
        /// PopReader swaps Reader.
        /// </summary>
        protected override List<string> ControllerFields => ReadStrategyCustomReaderHelper.ControllerFields(Reader as IConnectorReader);

        /// <summary>
        /// Values are read from the current reader and tagged with the id of the system being
        /// processed.
        /// </summary>
        protected override object[] GetControllerValues(List<string> controllerFields) =>
            ReadStrategyCustomReaderHelper.GetControllerValues(Reader as IConnectorReader, _system.SystemId, controllerFields);

        private List<string> GetSystems() =>
            TransformDefinition.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT);


        /// <summary>
        /// Positions the existing top reader on one entry value instead of creating a new one. It
        /// returns false after logging under the Continue or RejectRecord error actions; under any
        /// other action it throws a SteppableReaderException carrying the record id and the cause's
        /// message.
        /// </summary>
        protected bool LoadController(string recordId, string entryValue)
        {
            try
            {
                _steppableAdapter = (ISteppableConnectorAdapter)Reader;
                SetReadContext(recordId, entryValue);
                (Reader as ISteppableReader).MoveNextSource(recordId);
                ReadControllerFields();
                _currentStateObject.Reader = Reader;

                return true;
            }
            catch (Exception ex)
            {
                var ste = new SteppableReaderException(string.Format(TransformRsrc.STEPPED_READ_STEP_EXCEPTION, recordId, ex.Message), ex);
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionContinue ||
                    TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionRejectRecord)
                {
                    LogError(ste, null);
                    return false;
                }
                throw ste;
            }
        }

        /// <summary>
        /// Opens a child step with its own pooled reader. Reader is swapped only after
        /// MoveNextSource succeeds, so a failure leaves the parent's reader current; the error
        /// handling matches the entry-value overload.
        /// </summary>
        protected override bool LoadController(string recordId, Transaction parentTransaction)
        {
            // Starts as null so that, when CreateReader itself throws, the catch block passes null
            // to ReturnReader.
            IBaseReader newReader = null;
            try
            {
                newReader = CreateReader();
                _steppableAdapter = (ISteppableConnectorAdapter)newReader;
                SetReadContext(recordId, parentTransaction);
                (newReader as ISteppableReader).MoveNextSource(recordId);
                Reader = newReader;
                ReadControllerFields();
                _currentStateObject.Reader = Reader;

                return true;
            }
            catch (Exception ex)
            {
                // A reader not yet made current goes back to the pool here; a current one goes back when it is popped.
                if (newReader != Reader)
                    ReadStrategyCustomReaderHelper.ReturnReader(_connectorPoolManager, newReader as IConnectorReader, _system, TransformDefinition);
                var ste = new SteppableReaderException(string.Format(TransformRsrc.STEPPED_READ_STEP_EXCEPTION, recordId, ex.Message), ex);
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionContinue ||
                    TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionRejectRecord)
                {
                    LogError(ste, parentTransaction);
                    return false;
                }
                throw ste;
            }
        }

        /// <summary>
        /// Returns the child step's reader to the pool and restores the parent reader, its controller
        /// state and its read context once a child step ends; the stack must hold a matching entry
        /// for each step pushed.
        /// </summary>
        protected override void PopReader()
        {
            // When the current reader is the same object as the parent's, it is the parent's live
            // reader and is not returned; only a reader created for the child step goes back to
            // the pool.
            if (Reader != _steppedControllerParentContext.Peek().Reader)
                ReadStrategyCustomReaderHelper.ReturnReader(_connectorPoolManager, Reader as IConnectorReader, _system, TransformDefinition);
            _currentStateObject = _steppedControllerParentContext.Pop();
            Reader = _currentStateObject.Reader;
            _steppableAdapter = (ISteppableConnectorAdapter)Reader;
            // Restores the controller state saved with the parent, so the parent's reader resumes
            // at its own position.
            _steppableAdapter.State = _currentStateObject.ControllerState;
            // Only a state with a parent transaction has a read context to re-apply; the top-level
            // state created in IterateHeirarchicalData has none.
            if (_currentStateObject.ParentTransaction != null)
                _steppableAdapter.SetReadContext(_currentStateObject.ParentTransaction.TransactionId, _currentStateObject.ParentTransaction);
        }

        private void SetLicense(ILicenseService licenseService)
        {
            // In design mode, we cannot look at the provider of the connector assembly - it is created dynamically and and has no license information
            if (ReadStrategy.ExpiredLicense || _readerType.Assembly.IsDynamic)
                return;
            
            // An add-in loaded from a stream has no file (its CodeBase names the runtime's core library): the loader
            // finds it by its assembly name in the add-in folder.
            string path = string.IsNullOrEmpty(_readerType.Assembly.Location)
                ? _readerType.Assembly.GetName().Name
                : new Uri(_readerType.Assembly.CodeBase).LocalPath;
            // The add-in's own license group takes priority; when it is empty, the connector name
            // parsed from the configured custom assembly name option is used.
            string connector = _customConnectorLoader.LoadAddin(path).LicenseGroup;
            if (string.IsNullOrEmpty(connector))
                connector = new ConnectorAssemblyName(TransformDefinition.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT), true).ConnectorName;

            try
            {
                ReadStrategy.ExpiredLicense = !licenseService.HasFeature(connector);
                if (ReadStrategy.ExpiredLicense)
                    AuditController.WriteAuditLog(new ErrorEntry { TransformId = _tfmId, LogType = LogEntryType.Error, ErrorReason = string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_CONNECTOR_NOT_LICENSED, connector) });
            }
            catch (Exception)
            {
                // Any failure while querying the license service is treated as an expired license.
                ReadStrategy.ExpiredLicense = true;
            }
        }
        #endregion Methods
    }
}
