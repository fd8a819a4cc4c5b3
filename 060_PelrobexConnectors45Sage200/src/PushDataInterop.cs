/*
 * Runs one Sage 200 import for a transform. Process picks an ISage200Import implementation from
 * the property bag's ImportType and logs on to the company described by the SystemConnectorDTO. It
 * then wraps the logged-on application in a Sage200APIWrapper, initialises the import with the
 * transaction iterator and lets it create transactions. The logon is held in _sageLogon only while
 * Process runs; both the finally block and Dispose release it through CloseCompany. Print-type
 * imports also start the report queue before logon and shut it down after the company is closed.
 */
using System;
using Pelrobex.Data.Transform.InteropDotNetClient;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
namespace Pelrobex.Connectors45.Sage200
{
    public class PushDataInterop : IDotNetTransformProcess, IDisposable
    {
        /// <summary>
        /// Neither the error policy nor the update operation is used by this class itself; Process
        /// passes both through to the import object's Initialise.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Set by OpenCompany and cleared by CloseCompany, so it is non-null only between those two
        /// calls.
        /// </summary>
        private Sage200Logon _sageLogon;
        private SystemConnectorDTO _system;
        /// <summary>
        /// Handed to the Sage200APIWrapper on each Process call, not to the logon.
        /// </summary>
        private bool _testMode;
        private eERPUpdateOperation _updateOperation;
        /// <summary>
        /// Supplies TransformId, which is used for the logon, the wrapper and error messages, and
        /// ImportType, which chooses the import class.
        /// </summary>
        private PropertyBagInterop _propertyBag;

        /// <summary>
        /// Runs once, before the first constructor call or static member access, so the resolver is
        /// registered before any Process call.
        /// </summary>
        static PushDataInterop()
        {
            Sage200AssemblyResolver.AddResolver();
        }

        /// <summary>
        /// Only stores the settings; no logon happens until Process runs.
        /// </summary>
        public PushDataInterop(PropertyBagInterop propertyBag, SystemConnectorDTO system, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
        {
            _testMode = testMode;
            _errAction = errAction;
            _updateOperation = updateOperation;
            _propertyBag = propertyBag;
            _system = system;
        }

        /// <summary>
        /// No exceptions are caught here. A failure in any step propagates after the finally block
        /// has disposed the import object, closed the company and, for print jobs, shut down the
        /// report queue.
        /// </summary>
        public void Process(TransactionIterator iterator, TransformAuditThunker auditController)
        {
            ISage200Import theActualObj = null;
            bool printJob = false;

            try
            {
                // Created before logon, so an undefined ImportType throws FormatException without
                // opening the company. In that case printJob stays false and the finally block
                // skips the queue shutdown.
                theActualObj = CreateImportObject();
                
                printJob = theActualObj.IsPrintJob;
                if (printJob)
                {
                    ReportQueueManager.Start();
                }

                // Must come before the wrapper is built, because the wrapper takes the logged-on
                // application from _sageLogon.
                OpenCompany(_system, auditController);

                Sage200APIWrapper impWrapper = new Sage200APIWrapper(_sageLogon.Application, _propertyBag.TransformId, auditController, _testMode);

                theActualObj.Initialise(_propertyBag.TransformId, iterator, _updateOperation, _errAction, impWrapper);
                theActualObj.CreateTransactions();
            }
            finally
            {
                // Runs before CloseCompany, so the import object is released while its logon is
                // still open.
                if (theActualObj != null && theActualObj is IDisposable)
                {
                    ((IDisposable)theActualObj).Dispose();
                    theActualObj = null;
                }

                // Also runs when Logon threw, because OpenCompany assigns _sageLogon before
                // calling Logon.
                CloseCompany();

                // Shutdown comes last, after the company is closed, mirroring Start, which ran
                // before logon.
                if (printJob)
                {
                    ReportQueueManager.Shutdown();
                }
            }
        }
       

        private ISage200Import CreateImportObject()
        {
            // Enum.IsDefined checks the raw value against the declared members. For example, 3
            // falls between eNLCashEntry (2) and eSLCustomer (10), so it is rejected with a
            // FormatException naming the import type and the transform id.
            if (!Enum.IsDefined(typeof(Sage200ImportType), _propertyBag.ImportType))
            {
                throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, _propertyBag.ImportType, _propertyBag.TransformId));
            }

            Sage200ImportType importType = (Sage200ImportType)(_propertyBag.ImportType);

            // Each listed import type maps to a new instance of its import class, so every Process
            // call works on a fresh object.
            switch (importType)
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
                case Sage200ImportType.eBillOfMaterials:
                    return new BOMBillOfMaterials();
                case Sage200ImportType.eBOMBuild:
                    return new BOMBuild();
                case Sage200ImportType.eTimesheet:
                    return new Timesheet();
                case Sage200ImportType.ePCProject:
                    return new PCProject1();
                case Sage200ImportType.ePCAdjustment:
                    return new PCAdjustment();
                // Catches values that are defined but have no case above, reporting them with the
                // same message as undefined ones.
                default:
                    throw new FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, _propertyBag.ImportType, _propertyBag.TransformId));
            }
        }

        private void OpenCompany(SystemConnectorDTO system, TransformAuditThunker auditController)
        {
            // The field is assigned before Logon runs, so CloseCompany can still close and dispose
            // a logon whose Logon call failed.
            _sageLogon = new Sage200Logon(auditController, _propertyBag.TransformId);
            _sageLogon.Logon(system);
        }

        private void CloseCompany()
        {
            // The null check plus the reset make repeated calls harmless: Process's finally block
            // and a later Dispose can both call this, and only the first call does anything.
            if (_sageLogon != null)
            {
                _sageLogon.Close();
                _sageLogon.Dispose();
                _sageLogon = null;
            }
        }

        /// <summary>
        /// Passes false, so the finalizer skips CloseCompany and does no cleanup of its own.
        /// </summary>
        ~PushDataInterop()
        {
            Dispose(false);
        }

        #region "IDisposable Support"

        public void Dispose()
        {
            Dispose(true);
            // Cleanup has already run on this path, so the finalizer is suppressed.
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path closes the company; subclasses can override this method to add
        /// their own cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseCompany();
            }
        }

        #endregion
    }



}
