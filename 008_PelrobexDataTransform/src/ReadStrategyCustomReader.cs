/*
 * Reads data through pooled custom connector readers, one configured system at a time. ReadData
 * walks the system ids from the transform options. For each id it looks up the system connector,
 * gets a reader through ReadStrategyCustomReaderHelper, reads the controller fields and walks the
 * hierarchical record definitions, feeding InsertContexts to the transaction queue. Reader and
 * _systemConnectorDTO are overwritten for each system, and ControllerFields and
 * GetControllerValues read them, so those overrides answer for the system being processed. A
 * failing system is logged and, unless the error action is Abort, skipped. The reader goes back to
 * the pool either way, and licensing is checked once, in the constructor.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Connectors;
using Pelrobex.Utils.Collections;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Model;
using Pelrobex.Connectors.Runtime;
using Pelrobex.JobDefinition.Editor;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.Connectors;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.Utils.Services;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using ICustomMetaExtender = Pelrobex.Connectors.Runtime.ICustomMetaExtender;

namespace Pelrobex.Data.Transform
{
    internal class ReadStrategyCustomReader : ReadStrategyNaturalHierarchical
    {
        private Type _readerType;
        private readonly IConnectorPoolManager<IConnectorReader> _connectorPoolManager;
        /// <summary>
        /// Set for each system; if the lookup throws, it keeps the previous system's value, but
        /// Reader has already been cleared, so finally returns nothing to the pool.
        /// </summary>
        private SystemConnectorDTO _systemConnectorDTO;
        private SystemConnectorFactory _systemConnectorFactory;
        private ICustomMetaExtender _customConnectorLoader;

        protected override bool DeferRead => true;

        public ReadStrategyCustomReader(TransformDefinition parentTfmDef, TransactionFactory tranFactory, IBaseReader reader, IOControllerAdapter ioAdapter, ITransformAuditController auditController,
            bool testMode, Type readerType, IConnectorPoolManager<IConnectorReader> connectorPoolManager, ILicenseService licenseService, SystemConnectorFactory systemConnectorFactory,
            ICustomMetaExtender customConnectorLoader, ConfigurationServices configurationServices)
            : base(parentTfmDef, tranFactory, reader, ioAdapter, auditController, testMode, licenseService, configurationServices)
        {
            // The condition needs a non-null type assignable to IConnectorReader; the message
            // argument is built before the check runs, so it tests for null again to avoid
            // dereferencing a null type.
            ExceptionExtensions.Check<ArgumentException>(readerType != null && ObjectLoaderProvider.IsAssignable<IConnectorReader>(readerType),
                TransformRsrc.READ_STRATEGY_CUSTOM_RDR_INVALID_TYPE, readerType == null ? string.Empty : readerType.Name);

            _systemConnectorFactory = systemConnectorFactory;
            _readerType = readerType;
            _connectorPoolManager = connectorPoolManager;
            _customConnectorLoader = customConnectorLoader;
            // Must follow the field assignments, because SetLicense reads _readerType and
            // _customConnectorLoader.
            SetLicense(licenseService);
        }

        protected override void ReadData(BlockingQueue<InsertContext> transactionQueue)
        {
            // Systems run in list order; an exception rethrown under Abort leaves ForEach and
            // skips the remaining systems.
            GetSystems().ForEach(systemId =>  ProcessSingleSource(transactionQueue, systemId));
        }

        private void ProcessSingleSource(BlockingQueue<InsertContext> transactionQueue, string systemId)
        {
            try
            {
                // Cleared first so that, if lookup or creation throws, finally does not hand the
                // previous system's reader, already returned, back to the pool a second time.
                Reader = null;
                _systemConnectorDTO = _systemConnectorFactory.GetSystemConnector(systemId);
                // Passing the current incoming transaction makes the helper reset any
                // IOControllerAdapter field on the new reader to that transaction.
                Reader = ReadStrategyCustomReaderHelper.CreateCustomReader(_connectorPoolManager, _systemConnectorDTO, TransformDefinition,
                                            AuditController, TestMode, _currentIncomingTransaction);
                ReadControllerFields();
                RunReadCountRecords(() =>
                {
                    Reader.MoveNextSource();
                    IterateHeirarchicalData(transactionQueue, TransformDefinition.TopRecordDefinition, TransactionFactory.DataContext);
                });
            }
            catch (ReadStrategyCustomReadException ex)
            {
                // Any ReadStrategyCustomReadException, including one from reader creation, is
                // logged and, under Abort, wrapped in an invalid-system error naming this system.
                ReadStrategyCustomReaderHelper.LogException(TransformDefinition.TransformId, ex, AuditController);
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                {
                    throw new ReadStrategyCustomReadException(string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_INVALID_SYSTEM, systemId), ex);
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged unchanged; under Abort it is rethrown with its
                // stack intact, otherwise it is swallowed so the next system is read.
                ReadStrategyCustomReaderHelper.LogException(TransformDefinition.TransformId, ex, AuditController);
                if (TransformDefinition.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                {
                    throw;
                }
            }
            finally
            {
                // Runs even on failure; when reader creation threw, Reader is null, and the
                // helper ignores a null reader or DTO.
                ReadStrategyCustomReaderHelper.ReturnReader(_connectorPoolManager, Reader as IConnectorReader, _systemConnectorDTO, TransformDefinition);
            }
        }

        protected override List<string> ControllerFields
        {
            // The helper gives an empty list when Reader is null or not an IConnectorReader, and
            // otherwise the reader's connector fields plus the company field.
            get { return ReadStrategyCustomReaderHelper.ControllerFields(Reader as IConnectorReader); }
        }

        protected override object[] GetControllerValues(List<string> controllerFields)
        {
            // The current system's id becomes the value of the company field, so
            // _systemConnectorDTO must already hold this system.
            return ReadStrategyCustomReaderHelper.GetControllerValues(Reader as IConnectorReader, _systemConnectorDTO.SystemId, controllerFields);
        }

        private List<string> GetSystems()
        {
            return TransformDefinition.Options.GetPropertyList(GlobalResources.SYS_CONNECT_SYSID_OPT);
        }

        private void SetLicense(ILicenseService licenseService)
        {
            // Skipped, with ExpiredLicense left unchanged, when the license is already marked
            // expired or the reader type's assembly is dynamic.
            if (ReadStrategy.ExpiredLicense || _readerType.Assembly.IsDynamic)
            {
                return;
            }
            // An add-in loaded from a stream has no file (its CodeBase names the runtime's core library): the loader
            // finds it by its assembly name in the add-in folder.
            string assemblyName = string.IsNullOrEmpty(_readerType.Assembly.Location)
                ? _readerType.Assembly.GetName().Name
                : new Uri(_readerType.Assembly.CodeBase).LocalPath;
            var connector = _customConnectorLoader.LoadAddin(assemblyName);
            string licenseGroup = connector.LicenseGroup;
            // When the add-in gives no license group, the connector name parsed from the
            // assembly-name option is used instead.
            if (String.IsNullOrEmpty(licenseGroup))
            {
                licenseGroup = new ConnectorAssemblyName(TransformDefinition.Options.GetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT), true).ConnectorName;
            }
            try
            {
                // A missing feature marks the license expired and writes an error naming the group
                // to the audit log.
                ReadStrategy.ExpiredLicense = !licenseService.HasFeature(licenseGroup);
                if (ReadStrategy.ExpiredLicense)
                {
                    AuditController.WriteAuditLog(new Log.Model.ErrorEntry
                    {
                        TransformId = _tfmId,
                        LogType = Resources.LogEntryType.Error,
                        ErrorReason = string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_CONNECTOR_NOT_LICENSED, licenseGroup)
                    });
                }
            }
            catch (Exception)
            {
                // Any failure while checking the feature or writing the log also marks the license
                // expired, with no log entry.
                ReadStrategy.ExpiredLicense = true;
            }
        }
    }
}
