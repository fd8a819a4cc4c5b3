/*
 * Runs one Sage 200 import job. It picks an import class from the transform's numeric type option,
 * logs on to the company, gives the importer an API wrapper and the transaction iterator, and runs
 * it. Cleanup always disposes the importer first, then logs off, then stops the report queue if
 * the importer was a print job. Dispose also closes the same logon, and closing twice is harmless
 * because the logon reference is cleared.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Sage.Accounting.SOP;
using Sage.Common.Collections.Generic;
using Sage.Common.Messaging;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Transform to import into Sage 200 application
    /// </summary>
    public class TransformSage200Interop : ITransformProcess, IDisposable
    {
        #region Construction

        /// <summary>
        /// Constructs a Sage 200 transform to the specified server and database.
        /// </summary>
        public TransformSage200Interop(
            TransformDefinition transformDef,
            SystemConnectorDTO  system,
            bool                testMode,
            eTransformErrorAction errAction,
            eERPUpdateOperation   updateOperation)
        {
            // Only stores the settings; no connection is made until Process runs.
            _transformDef    = transformDef;
            _errAction       = errAction;
            _updateOperation = updateOperation;
            _system          = system;
            _testMode        = testMode;
        }

        // Declared after the full constructor: the engine builds a connector with its first declared one.
        /// <summary>
        /// Only locates the Sage assemblies; every field stays unset.
        /// </summary>
        public TransformSage200Interop()
        {
            AssemblyFinder.FindCore200();
        }
        #endregion // Construction

        #region ITransformImportProcess

        /// <summary>
        /// Order matters here. The importer is created first so that its IsPrintJob value decides
        /// whether the report queue starts before logon. Initialise must run before
        /// CreateTransactions. Any exception reaches the caller after cleanup has run.
        /// </summary>
        public void Process(
            TransactionIterator iterator,
            Pelrobex.Data.Transform.ITransformAuditController auditController)
        {
            ISage200Import process = null;
            bool printJob = false;

            try
            {
                process  = CreateImportObject();
                printJob = process.IsPrintJob;
                
                if (printJob)
                {
                    // starts a thread do the report reprint which would otherwise freeze
                    // the objectstore which is shared by this thread.
                    ReportQueueManager.Start(); 
                }

                OpenCompany(_system);
                // The wrapper receives the logged-on application, the transform id, the audit
                // controller and the test mode flag. An importer that disposes it, as Timesheet
                // does, owns it from this point.
                Sage200APIWrapper wrapper = new Sage200APIWrapper(_sageLogon.Application,
                                                               _transformDef.TransformId,
                                                               auditController,
                                                               _testMode);

                // give it the context to do whatever it needs to do.
                process.Initialise(_transformDef.TransformId,
                                   iterator,
                                   _updateOperation,
                                   _errAction,
                                   wrapper);

                // import the data and create transactions
                process.CreateTransactions();
            }
            finally
            {
                // The importer is disposed while the logon is still open. If CreateImportObject
                // threw, process is null and printJob is false, so only CloseCompany runs, and it
                // does nothing without a logon.
                if (process != null &&
                    process is IDisposable)
                {
                    ((IDisposable)process).Dispose();
                    process = null;
                }

                // close the ERP Application
                CloseCompany();

                if (printJob)
                {
                    ReportQueueManager.Shutdown();
                }
            }
        }
        #endregion // ITransformImportProcess

        #region Private

        /// <summary>
        /// Parses the type option as an integer and maps it to a new importer: "92" gives a
        /// Timesheet and "1" gives an NLManualEntry. A null, non-numeric or undefined value such as
        /// "99" throws FormatException naming the value and the transform id. eSOAllocate (53) is
        /// defined but has no case, so it reaches the final throw.
        /// </summary>
        private ISage200Import CreateImportObject()
        {
            // get the import type.
            string loadId = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            int loadType = 0;
            if (!int.TryParse(loadId, out loadType) ||
                    !Enum.IsDefined(typeof(Sage200ImportType), loadType))
            {
                throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, loadId, _transformDef.TransformId));
            }

            switch ((Sage200ImportType)loadType)
            {
                case Sage200ImportType.eNLManualEntry:
                    return new NLManualEntry();
                case Sage200ImportType.eNLCashEntry:
                    return new NLCashEntry();
                case Sage200ImportType.eCBGroupedTransaction:
                    return new CBGroupedTransaction();
                case Sage200ImportType.eSLCustomer:
                    return new SLCustomer();
                case Sage200ImportType.eICItem:
                    return new ICItem();
                case Sage200ImportType.eSCAdjustment:
                    return new SCAdjustment();
                case Sage200ImportType.eSCTransfer:
                    return new SCStockTransfer();
                case Sage200ImportType.ePBSellPricing:
                    return new PBSellingPrice();
                case Sage200ImportType.eSOOrder:
                    return new SOPSalesOrder();
                case Sage200ImportType.eSODespatch:
                    return new SOPOrderDespatchReturn();
                case Sage200ImportType.eSOInvoicePrintPost:
                    return new SOPPrintPostInvoice();
                case Sage200ImportType.eSOPrintDespatchNote:
                    return new SOPPrintDespatchNote();
                case Sage200ImportType.eSOPPrintPickingList:
                    return new SOPPrintPickList();
                case Sage200ImportType.eSOPPrintOrdAck:
                    return new SOPPrintOrderAcknowledgment();
                case Sage200ImportType.eSOPDeliveryAddress:
                    return new SOPDeliveryAddress();
                case Sage200ImportType.eSLInvoice:
                    return new SLInvoice();
                case Sage200ImportType.eSLReceipt:
                    return new SLReceipt();
                case Sage200ImportType.ePLSupplier:
                    return new PLSupplier();
                case Sage200ImportType.ePLInvoice:
                    return new PLInvoice();
                case Sage200ImportType.ePLPayment:
                    return new PLPayment();
                case Sage200ImportType.ePOOrder:
                    return new POPPurchaseOrder();
                case Sage200ImportType.ePOReceiptReturn:
                    return new POPPurchaseReceiptReturn();
                case Sage200ImportType.ePOReturn:
                    return new POPPurchaseReturn();
                case Sage200ImportType.ePOConfirmDirectDelivery:
                    return new POPPurchaseReceiptConfirmDirectDelivery();
                case Sage200ImportType.ePOInvoice:
                    return new POPPurchaseInvoice();
                case Sage200ImportType.ePOPrintOrder:
                    return new POPPrintOrder();
                case Sage200ImportType.ePBDiscount:
                    return new PBDiscount();
                case Sage200ImportType.ePBDiscountGroup:
                    return new PBDiscountGroup();
                case Sage200ImportType.eBOMBuild:
                    return new BOMBuild();
                case Sage200ImportType.eBillOfMaterials:
                    return new BOMBillOfMaterials();
                case Sage200ImportType.eTimesheet:
                    return new Timesheet();
            }

            throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, loadId, _transformDef.TransformId));
        }

        /// <summary>
        /// The logon object is stored before Logon runs, so CloseCompany still closes and disposes
        /// it if the logon fails.
        /// </summary>
        private void OpenCompany(SystemConnectorDTO system)
        {
            _sageLogon = new Sage200Logon();
            _sageLogon.Logon(system);
        }

        /// <summary>
        /// Closes, disposes and clears the logon; clearing it makes repeat calls from Process and
        /// Dispose do nothing.
        /// </summary>
        private void CloseCompany()
        {
            if (_sageLogon != null)
            {
                _sageLogon.Close();
                _sageLogon.Dispose();
                _sageLogon = null;
            }
        }

        #endregion //Private

        #region ~TransformSage200Interop
        /// <summary>
        /// The finaliser calls Dispose(false), which closes nothing.
        /// </summary>
        ~TransformSage200Interop()
        {
            Dispose(false);
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// An explicit Dispose logs off if a logon is still open.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseCompany();
            }
        }
        #endregion //IDisposable
        #endregion // ~TransformSage200Interop

        #region Members

        private eTransformErrorAction _errAction;
        /// <summary>
        /// Set by OpenCompany and cleared by CloseCompany; null means no session is open.
        /// </summary>
        private Sage200Logon _sageLogon;
        private SystemConnectorDTO _system;
        private bool _testMode;
        private TransformDefinition _transformDef;
        private eERPUpdateOperation _updateOperation;

        #endregion //Members
    }
}
