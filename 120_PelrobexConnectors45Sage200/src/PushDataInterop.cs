/*
 * Runs one Sage 200 import for a transform. Initialise stores the settings, and Process does the
 * work. Process first builds an import handler from a numeric type option. For print jobs it
 * starts the report queue. It then logs on to the company and hands the handler a
 * Sage200APIWrapper built from that session. After that it calls CreateTransactions. A finally
 * block always disposes the handler, closes the company and, for print jobs, shuts the queue down.
 * The logon session is the only Sage state the class owns. It exists only between OpenCompany and
 * CloseCompany.
 */
using System;
using System.Reflection;

using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Data;

namespace Pelrobex.Connectors45.Sage200
{
    public class PushDataInterop : ITransformProcess, IDisposable
    {
        #region members
        /// <summary>
        /// Audit sink passed into every Sage200APIWrapper this class builds.
        /// </summary>
        private ITransformAuditController _auditController;
        private eERPUpdateOperation _updateOperation;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Set only by OpenCompany and reset to null by CloseCompany, so a null value means no
        /// session is open.
        /// </summary>
        private Sage200Logon _sageLogon;
        private Pelrobex.Utils.DTO.SystemConnectorDTO _system;
        /// <summary>
        /// Passed to the wrapper unchanged; this class does not act on it itself.
        /// </summary>
        private bool _testMode;
        private TransformDefinition _transformDef;
        #endregion

        #region constructors
        /// <summary>
        /// Resolves the Sage 200 core assemblies as soon as an instance is created.
        /// </summary>
        public PushDataInterop()
        {
            AssemblyFinder2015.FindCore200();
        }
        #endregion

		#region ITransformProcess implementation
		/// <summary>
		/// Only stores its arguments. No Sage session is opened until Process runs, so Initialise
		/// must be called before Process.
		/// </summary>
		void ITransformProcess.Initialise(TransformDefinition transformDef
			, Data.Transform.TransactionIterator iterator
			, bool testMode
			, eTransformErrorAction errAction
			, eERPUpdateOperation updateOperation
			, Pelrobex.Utils.DTO.SystemConnectorDTO system
			, Data.Transform.ITransformAuditController auditController)
		{
			AssemblyFinder.FindCore200();   // search for Sage 200 DLLs to ensure they are loaded
			_testMode = testMode;
            _auditController = auditController;
			_transformDef = transformDef;
			_iterator = iterator;
			_errAction = errAction;
			_updateOperation = updateOperation;
            _system = system;
        }
        /// <summary>
        /// Builds the handler before logging on, so a bad import type fails without a session being
        /// opened.
        /// </summary>
        void ITransformProcess.Process()
        {
            ISage200Import sageImport = null;
            bool isPrintJob = false;
            try
            {
                sageImport = CreateImportObject();
                // Read before the queue is started so the finally block knows whether Shutdown is
                // due. If CreateImportObject throws, the value stays false and the queue is
                // neither started nor stopped.
                isPrintJob = sageImport.IsPrintJob;
                if (isPrintJob)
                {
                    ReportQueueManager.Start();
                }
                OpenCompany(_system);
                // The wrapper shares the open session's Application. The handler receives it and
                // may dispose it when the handler is disposed.
                Sage200APIWrapper wrapper = new Sage200APIWrapper(_sageLogon.Application, 
					_transformDef.TransformId,
					_auditController,
					_testMode);
                sageImport.Initialise(_transformDef.TransformId, _iterator, _updateOperation, _errAction, wrapper);
                sageImport.CreateTransactions();
            }
            finally
            {
                // Only handlers that implement IDisposable are disposed. This runs even when
                // CreateTransactions throws.
                if (sageImport != null && (sageImport is System.IDisposable))
                {
                    ((System.IDisposable)sageImport).Dispose();
                    sageImport = null;
                }
                // Safe to reach with no session open, because CloseCompany checks for null first.
                CloseCompany();
                if (isPrintJob)
                {
                    ReportQueueManager.Shutdown();
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Maps the transaction-type option to a handler. For example, "50" parses and is defined
        /// as eSOOrder, so an SOPSalesOrder is returned. "abc" fails TryParse, and "3" parses but
        /// is not a defined value; both throw FormatException.
        /// </summary>
        private ISage200Import CreateImportObject()
        {
            string importType = _transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            int importTypeAsInt = 0;
            // IsDefined rejects numbers that lie between defined values, such as 3 or 13, before
            // the cast.
            if (!int.TryParse(importType, out importTypeAsInt)  || !System.Enum.IsDefined(typeof(Sage200ImportType), importTypeAsInt))
            {
                throw new System.FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, importType, _transformDef.TransformId));
            }
            switch ((Sage200ImportType)importTypeAsInt)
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
            }
            // A value that is defined but has no case above ends here. For example, 53
            // (eSOAllocate) throws the same FormatException as an undefined number.
            throw new System.FormatException(string.Format(Sage200Rsrc.INVALID_IMPORT_ID, importType, _transformDef.TransformId));
        }
        /// <summary>
        /// Replaces any earlier reference with a fresh logon for the given system connector.
        /// </summary>
        private void OpenCompany(Pelrobex.Utils.DTO.SystemConnectorDTO system)
        {
			_sageLogon = new Sage200Logon();
			_sageLogon.Logon(system); 
        }
        /// <summary>
        /// Closes and disposes the session, then clears the field so a later call from Dispose does
        /// nothing.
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
        #endregion

        #region IDisposable
        /// <summary>
        /// The finalizer path passes false, so it never touches the Sage session; only an explicit
        /// Dispose closes it.
        /// </summary>
        ~PushDataInterop()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// When disposing is true, closes any session still open, for example when Process was
        /// never reached.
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
