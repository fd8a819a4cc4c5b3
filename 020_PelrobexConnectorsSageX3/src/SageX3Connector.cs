/*
 * Imports transactions into SageX3 through its web service. The constructor logs on first, then
 * parses the transform's import-type option into a web service descriptor, then asks the server to
 * describe that publication and loads matching import metadata, throwing SageX3ImportException if
 * that check fails. Process walks the transaction iterator, reports each transaction to the audit
 * controller and sends it as a SageX3Message built from the shared logon, update operation,
 * descriptor and metadata. Any reply is replayed onto the transaction, and a failing transaction
 * is logged and stops the run only when the error action is abort.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Pelrobex.Data.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Services.Model;

namespace Pelrobex.Connectors.SageX3
{
    /// <summary>
    /// Process which imports transactions into SageX3.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All code is in use.")]
    public class SageX3Connector : ITransformProcess
    {
        /// <summary>
        /// Only the abort value makes a failing transaction end the run; any other value lets the
        /// loop continue after logging.
        /// </summary>
        private eTransformErrorAction _errAction;

        private SystemConnectorDTO _system;

        private TransformDefinition _transformDef;

        private string _transformId;

        private eERPUpdateOperation _updateOperation;

        /// <summary>
        /// These objects have dependencies therefore they cannot be instanciate in the constructor.
        /// </summary>
        private SageX3Logon _x3Logon;

        private WebServiceDescriptor _serviceDesriptor;

        /// <summary>
        /// Filled by CheckService from the metadata document and passed unchanged to every
        /// RunTransaction call.
        /// </summary>
        private SystemImport _importMeta;

        private ConfigurationServices _configurationServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="SageX3Connector" /> class.
        /// </summary>
        /// <param name="transformDef">The transform def.</param>
        /// <param name="system">The system.</param>
        /// <param name="testMode">if set to <c>true</c> [test mode].</param>
        /// <param name="errAction">The err action.</param>
        public SageX3Connector(TransformDefinition transformDef,
            SystemConnectorDTO system,
            bool testMode,
            eTransformErrorAction errAction,
            eERPUpdateOperation updateOperation)
        {
            _transformDef = transformDef;
            _errAction = errAction;
            _updateOperation = updateOperation;
            _transformId = _transformDef.TransformId;
            _system = system;

            _configurationServices = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(), new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());

            // !!!!IMPORTANT ORDER : DO NOT CHANGE!!!!

            OpenCompany(system);

            // Must run after OpenCompany and before CheckService, which reads the descriptor's
            // publication name.
            var importType = _transformDef.Options.GetProperty<string>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            _serviceDesriptor = WebServiceDescriptor.Parse(importType);

            // CheckService needs both the logon and the descriptor, so it has to come last.
            if (!CheckService())
            {
                throw new SageX3ImportException(string.Format(SageX3Rsrc.META_DATA_UNKNOWN_OBJECT, _serviceDesriptor.WebservicePublication));
            }
        }

        /// <summary>
        /// Main method of the process. This method is called to execute the process.
        /// </summary>
        /// <param name="iterator">The iterator.</param>
        /// <param name="auditController">The audit controller.</param>
        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            try
            {
                CreateTransactions(iterator, auditController);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Opens the company.
        /// </summary>
        /// <param name="system">The system.</param>
        private void OpenCompany(SystemConnectorDTO system)
        {
            _x3Logon = new SageX3Logon();
            // Logon throws on failure, so a connector is never built without a working session.
            _x3Logon.Logon(system);
        }

        /// <summary>
        /// Creates the transactions.
        /// </summary>
        /// <param name="iterator">The iterator.</param>
        /// <param name="auditController">The audit controller.</param>
        public void CreateTransactions(Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Data.Transform.ITransformAuditController auditController)
        {
            while (iterator.Read())
            {
                Transaction transaction = iterator.Item();
                // Raised before the entry is created, so the audit sees each transaction even when
                // it later fails.
                auditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction, auditController);
            }
        }

        /// <summary>
        /// Creates the entry.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="auditController">The audit controller.</param>
        private void CreateEntry(Transaction transaction, ITransformAuditController auditController)
        {
            try
            {
                // Builds an iterator over this transaction's own data and advances it once so it
                // sits on the first record before RunTransaction reads it.
                TransactionIterator transactionIterator = new TransactionIterator(transaction.Data, transaction.Definition.TransformDefinition, _configurationServices);
                transactionIterator.Read();

                SageX3Message req = new SageX3Message(_x3Logon, auditController, _transformDef.TransformId);
                SageX3Reply ret = req.RunTransaction(transactionIterator, _updateOperation, _serviceDesriptor, _importMeta);

                // A null reply leaves the transaction unchanged.
                if (ret != null)
                {
                    ret.ReplayReplyOntoTransaction(transaction);
                }
            }
            catch (Exception ex)
            {
                // The error is logged for every action, including abort, before any rethrow.
                SageX3Utils.LogError(auditController, transaction, string.Empty, ex);
                // Any value other than abort swallows the exception, so CreateTransactions moves
                // on to the next transaction.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        private bool CheckService()
        {
            // The extender is given the connector settings so it can build the metadata document
            // for the import type.
            SageX3MetaDataExtender metaDataExtender = new SageX3MetaDataExtender();
            metaDataExtender.ConnectorSettings = _system;

            try
            {
                // Any exception from the description call, from ProcessResult or from the metadata
                // lookup below makes this method return false.
                var result = SageX3Message.ProcessResult(_x3Logon.CreateClient().getDescription(_x3Logon.CallContext, _serviceDesriptor.WebservicePublication));
                // The descriptor's string form is both the ImportType handed to the extender and
                // the key into its metadata document.
                var key = _serviceDesriptor.ToString();
                metaDataExtender.ImportType = key;

                _importMeta = metaDataExtender.MetaDataDocument[key];

                return true;

            }
            catch (Exception)
            {
                return false;
            }           
        }
    }
}
