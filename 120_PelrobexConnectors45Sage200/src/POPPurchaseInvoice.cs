/*
 * Imports header transactions, each with optional child detail transactions, into Sage 200 as
 * purchase order (POP) invoices or credit notes matched against order lines. Initialise stores the
 * iterator, the API wrapper and the error action, and must run before CreateTransactions.
 * CreateTransactions checks the first transaction's ID, caches which optional header fields exist,
 * then passes each header to CreateEntry. CreateEntry fills a POPMatchInvCredCoordinator from the
 * header, moves the iterator into the header's details, selects and sizes the matching order lines
 * (and goods received lines when the ledger allows), posts, and updates the resulting instrument.
 * Field-presence flags, the supplier collection and the iterator position are shared across calls,
 * so the iterator must be back on a header before the next header is read.
 */
namespace Pelrobex.Connectors45.Sage200
{
    using System;
    using System.Collections.Generic;
    using Diag = System.Diagnostics;
    using Pelrobex.Data.Transform;
    using Pelrobex.Resources;
    using SBOA = Sage.Accounting.PurchaseLedger;
    using SBOAExceptions = Sage.Accounting.Exceptions;
    using SBOAPOP = Sage.Accounting.POP;
    using SOA = Sage.Accounting;
    using SCBOA = Sage.Accounting.Common;
    using Sage200Err = Sage.Accounting.Exceptions;
    using Rsrc = Sage.Accounting.Resources;
    using SOS = Sage.ObjectStore;

    /// <summary>
    /// Summary description for Sage200POPPurchaseInvoice.
    /// </summary>
    internal class POPPurchaseInvoice : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ID the first header must carry; the finally block in CreateEntry also
        /// compares against it to tell whether the iterator is still on a header.
        /// </summary>
        private const string SAGE200_POP_INV_CRD_HDR = "POPMatchInvCredCoordinator";
        private const string SAGE200_POP_INV_CRD_DTL = "POPInvCredItem";
        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_ORDER_NO = "OrderReturnNo";
        private SOA.Application _application;
        /// <summary>
        /// Set on the first detail transaction seen, so every later detail is assumed to have the
        /// same fields as that first one.
        /// </summary>
        private bool _cachedDetailFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// True when the POP ledger setting MatchInvCredToOrdRetOnly is off; only then does
        /// UpdateDetailEntry call SelectGRN.
        /// </summary>
        private bool _matchGRN;
        private Sage200APIWrapper _sageWrap;
        private SBOA.Suppliers _suppliers;
        private string _transformId;
        private bool _tranHasInvDate;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnFld;
        private bool _tranHasReceiptSelectionCriteria;
        private bool _tranHasURNFld;

        #region ISage200Import Members

        /// <summary>
        /// The wrapper passed here is disposed by this object's Dispose, so the caller should not
        /// keep using it afterwards.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            int iCount = 0;
            string tranId = string.Empty;

            // Only the first transaction is checked and used to cache field flags; the flags are
            // cached before the ID check. On an empty iterator nothing is cached and the loop
            // below does not run.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                tranId = tran.TransactionId;

                CacheTransactionFields(tran);

                if (tranId != SAGE200_POP_INV_CRD_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_INV_CRD_HDR));
                }
            }

            // Each header is reported to the audit controller before import; the running count is
            // passed by reference to MemoryManager after every entry.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction); iCount++;
                MemoryManager.UpdateReleaseMemory(ref iCount);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Builds, posts and finalises one invoice or credit note for a header. A failure is logged
        /// and then either rethrown or swallowed according to _errAction, and the finally block
        /// always releases the coordinator and restores the iterator to header level.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            //create a List to store PO IDs that have been processed.
            List<long> processedPOLines = new List<long>();
            SBOAPOP.POPMatchInvCredCoordinator popInvoiceCrd = new SBOAPOP.POPMatchInvCredCoordinator();

            Sage.Accounting.Application.AllowableWarnings.Add(popInvoiceCrd, typeof(Sage.Accounting.Exceptions.Ex20541Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(popInvoiceCrd, typeof(Sage.Accounting.Exceptions.Ex20450Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(popInvoiceCrd, typeof(Sage.Accounting.Exceptions.Ex20451Exception));

            try
            {
                // Defaults to invoice matching; the next line may overwrite it from the header's
                // MatchInvoices field, and the final value decides below whether the posted item
                // is read as an invoice or a credit note.
                popInvoiceCrd.MatchInvoices = true;
                _sageWrap.SetField(popInvoiceCrd, "MatchInvoices", transaction);
                // The supplier is found by Reference in the supplier collection created once in
                // CacheTransactionFields.
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", popInvoiceCrd,
                    _suppliers, "Reference", true);

                // Falls back to today's date when the header has no InvoiceCreditDate field or
                // leaves it unset.
                if (_tranHasInvDate && transaction.IsFieldSet("InvoiceCreditDate"))
                    _sageWrap.SetField(popInvoiceCrd, "InvoiceCreditDate", transaction);
                else
                    _sageWrap.SetField(popInvoiceCrd, "InvoiceCreditDate", DateTime.Today);

                _sageWrap.SetField(popInvoiceCrd, "InvoiceCreditNo", transaction);
                _sageWrap.SetField(popInvoiceCrd, "InvCredGoodsValue", transaction);
                _sageWrap.SetField(popInvoiceCrd, "InvCredTaxValue", transaction);
                _sageWrap.SetField(popInvoiceCrd, "ExchangeRate", transaction);
                // The order or return is looked up by DocumentNo in a new POPOrderReturns
                // collection, and only when the header has that field.
                if (_tranHasOrderReturnFld)
                    _sageWrap.SetFieldForeignKeyObject(transaction, "OrderReturn", popInvoiceCrd,
                        new SBOAPOP.POPOrderReturns(), "DocumentNo", false);

                // Runs after the header fields are set; the InvCredItems it fills are the
                // candidates FindReceiptDetailLine searches.
                popInvoiceCrd.PopulateInvCredItems();

                // When no items were populated, nothing is posted and no error is raised; the
                // details are not read here, and the finally block moves back to header level if
                // needed.
                if (!popInvoiceCrd.InvCredItems.IsEmpty)
                {
                    if (!popInvoiceCrd.InvCredItems.IsEmpty)
                    {
                        // The iterator moves down to this header's detail transactions, reads each
                        // one, and returns to the header so the outer loop continues from there.
                        if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL))
                        {
                            if (_iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
                            {
                                while (_iterator.Read())
                                    UpdateDetailEntry(popInvoiceCrd, _iterator.Item(), processedPOLines);

                                _iterator.MoveParent();
                            }
                        }

                        DateTime start = DateTime.Now;

                        // Post returns a pending batch entry whose first batch item holds the
                        // created invoice or credit note.
                        SBOA.PendingPurchaseBatchEntry entry = popInvoiceCrd.Post();

                        //retrieve the transaction ID (known as the "Document Number" by the user)
                        SBOA.PurchaseNotificationInstrument inst = null;

                        //POP Invoice coordinator object create both Cred or Invoice depending on the setup
                        //need to check in the batch entry item what has been created
                        if (popInvoiceCrd.MatchInvoices)
                        {
                            SBOA.PendingPurchaseInvoiceBatchItem invBatchItem = entry.BatchItems[0] as SBOA.PendingPurchaseInvoiceBatchItem;
                            SBOA.PurchaseInvoiceInstrument inv = invBatchItem.Instrument;

                            // The instrument number is replaced with the coordinator's
                            // InvoiceCreditNo, further header fields are copied on, and Update
                            // saves them.
                            inv.InstrumentNo = popInvoiceCrd.InvoiceCreditNo;
                            _sageWrap.SetField(inv, "SecondReferenceNo", transaction);
                            _sageWrap.SetField(inv, "DiscountDays", transaction);
                            _sageWrap.SetField(inv, "DiscountPercent", transaction);
                            _sageWrap.SetField(inv, "DiscountValue", transaction);
                            inv.Update();
                            inst = inv;
                        }
                        else
                        {
                            // Credit notes receive only the second reference; the discount fields
                            // are copied to invoices only.
                            SBOA.PendingPurchaseCreditNoteBatchItem creditBatchItem = entry.BatchItems[0] as SBOA.PendingPurchaseCreditNoteBatchItem;
                            SBOA.PurchaseCreditNoteInstrument cred = creditBatchItem.Instrument;

                            cred.InstrumentNo = popInvoiceCrd.InvoiceCreditNo;
                            _sageWrap.SetField(cred, "SecondReferenceNo", transaction);
                            cred.Update();
                            inst = cred;
                        }

                        // The posting reference URN is written back to the source transaction when
                        // it has a URN field.
                        if (_tranHasURNFld)
                            transaction.SetFieldValue("URN", inst.PostingReference.URN, true);

                        _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        Diag.Debug.WriteLine("Time to Post - " + (DateTime.Now - start).Seconds);
                    }
                    else
                    {
                        Diag.Debug.WriteLine("There are no items to invoice.");
                    }
                }
            }
            catch (Exception ex)
            {
                // With Exception the error propagates and stops the import; with Ignore or Warning
                // it is only logged and the next header is processed.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_INV_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Exception:
                        throw;
                    case eTransformErrorAction.Ignore:
                        break;
                    case eTransformErrorAction.Warning:
                        break;
                }
            }
            finally
            {
                // If an error left the iterator on a detail transaction, MoveParent returns it to
                // the header so the outer Read loop stays at header level.
                popInvoiceCrd.LockingCoordinator.Clear();
                popInvoiceCrd.Dispose();
                if (_iterator.Item().TransactionId != SAGE200_POP_INV_CRD_HDR) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Finds the coordinator item for one detail transaction, selects it, sets its quantity and
        /// optional GRN selection, sets its discounted unit price and validates it. With Warning a
        /// failing line is logged and skipped; with Exception or Ignore it is rethrown to
        /// CreateEntry, which then applies the header rule.
        /// </summary>
        private void UpdateDetailEntry(SBOAPOP.POPMatchInvCredCoordinator popMatchInvCredCoordinator,
            Transaction dtlTransaction, List<long> processedPOLines)
        {
            if (!_cachedDetailFields)
                CacheDetailFields(dtlTransaction);

            SBOAPOP.POPInvCredItem invLine = null;

            try
            {
                invLine = (SBOAPOP.POPInvCredItem) FindReceiptDetailLine(popMatchInvCredCoordinator.InvCredItems,
                    dtlTransaction);

                long lineId = invLine.POPOrderReturnLineID;

                Diag.Debug.WriteLine("Processing Line - " + lineId);

                invLine.IsSelected = true;
                decimal lineUnitQty = dtlTransaction.GetValue<decimal>("LineUnitQuantity");

                // A line ID already in processedPOLines has this quantity added instead of
                // replacing the earlier one.
                if (processedPOLines.Contains(lineId))
                    invLine.LineUnitQuantity += lineUnitQty;
                else
                    invLine.LineUnitQuantity = lineUnitQty;

                processedPOLines.Add(invLine.POPOrderReturnLineID);

                // The full detail quantity is passed to SelectGRN, not the line's accumulated
                // total.
                if (_matchGRN)
                    SelectGRN(invLine, dtlTransaction, lineUnitQty);

                _sageWrap.SetField(invLine, "NewDiscountedUnitPrice", dtlTransaction);
                invLine.Validate();
            }
            catch (Exception issue)
            {
                // Logged against the detail transaction before the error action is applied.
                _sageWrap.LogError(dtlTransaction, issue, Sage200Rsrc.POP_PO_INV_LINE_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Warning:
                        break;
                    case eTransformErrorAction.Exception:
                    case eTransformErrorAction.Ignore:
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns the first coordinator item matching the detail, or throws Sage200ImportException
        /// naming the key used.
        /// </summary>
        private SBOAPOP.POPInvCredItem FindReceiptDetailLine(SBOAPOP.POPInvCredItems popInvCrdItems,
            Transaction dtlTransaction)
        {
            string pk = string.Empty;
            string pkValue = string.Empty;
            // When the header lacks the match-method field or the detail leaves it unset, the
            // result is true; otherwise it is true only for a value of 0. True matches on
            // POPOrderReturnLineID, false matches on OrderReturnNo together with ItemCode.
            bool matchByOrdNoItemCode = (_tranHasMatchMethodFld && dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD)) ? (dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) == 0) : true;// 0 match by PO line reference, 1 match by PO No & Item Code

            try
            {
                if (matchByOrdNoItemCode)
                {
                    long orderLineID = dtlTransaction.GetValue<long>(FIELD_DTL_POP_ORDER_RETURN_LINE_ID);

                    pkValue = orderLineID.ToString();
                    pk = FIELD_DTL_POP_ORDER_RETURN_LINE_ID;

                    foreach (SBOAPOP.POPInvCredItem line in popInvCrdItems)
                    {
                        if (line.POPOrderReturnLineID == orderLineID)
                            return line;
                    }
                }
                else
                {
                    string ordNo = dtlTransaction.GetValue<string>(FIELD_DTL_POP_ORDER_NO); ;
                    string itemCode = dtlTransaction.GetValue<string>("ItemCode");

                    // pk and pkValue exist only for the error message; an order PO1 with item AB
                    // gives key "OrderReturnNo-ItemCode" and value "PO1-AB".
                    pkValue = ordNo + "-" + itemCode;
                    pk = FIELD_DTL_POP_ORDER_NO + "-ItemCode";

                    foreach (SBOAPOP.POPInvCredItem line in popInvCrdItems)
                    {
                        if (line.DocumentNo == ordNo && line.ItemCode == itemCode)
                            return line;
                    }
                }

                // Reached only when no item matched by either rule.
                throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, pk, pkValue));
            }
            finally
            {
            }
        }

        /// <summary>
        /// This method selects Goods Received Notes. 
        /// It prevents the selection of more than the Order Balance available.
        /// </summary>
        /// <param name="popInvCredItem"></param>
        /// <param name="detailTransaction">The current transaction.</param>
        /// <param name="qty">The quantity to invoice.</param>
        public void SelectGRN(SBOAPOP.POPInvCredItem popInvCredItem, Transaction detailTransaction, decimal qty)
        {
            // Every GRN line whose GRNNo equals the detail's value is selected, and each one gets
            // the same capped quantity; the quantity is not split between them.
            string grnNo = detailTransaction.GetValue<string>("GRNNo");

            foreach (SBOAPOP.POPMatchInvCredGRNLine grnLine in popInvCredItem.GRNLines)
            {
                if (grnLine.GRNNo == grnNo)
                {
                    grnLine.IsSelected = true;
                    // The quantity is capped at the line's ReceiptReturnQuantity: a requested 10
                    // against a receipt of 6 sets 6, while a requested 4 sets 4.
                    if (qty > grnLine.ReceiptReturnQuantity)
                        grnLine.LineUnitQuantity = grnLine.ReceiptReturnQuantity;
                    else
                        grnLine.LineUnitQuantity = qty;
                }
            }
        }

        /// <summary>
        /// Caches the header transaction's broadly used fields.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Read from a new POPLedger each time the header fields are cached, i.e. once per
            // CreateTransactions call.
            _matchGRN = !Sage.Accounting.POP.POPLedger.CreateNew().Setting.MatchInvCredToOrdRetOnly;
            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInvDate = transaction.HasField("InvoiceCreditDate");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");
            // One supplier collection is created here and reused for every header's supplier
            // lookup.
            _suppliers = SOA.PurchaseLedger.SuppliersFactory.Factory.CreateNew();
        }

        /// <summary>
        /// Caches the detail transaction's broadly used fields.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        private void CacheDetailFields(Transaction transaction)
        {
            // Sets the flag so that later details skip this check.
            _tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD);
            _cachedDetailFields = true;
        }

        /// <summary>
        /// Disposes the object when it is not null.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Runs only if Dispose was not called; Dispose(false) releases nothing.
        /// </summary>
        ~POPPurchaseInvoice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// With disposing true the Sage API wrapper given to Initialise is disposed, so this object
        /// owns the wrapper from then on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of other managed resources.
                DisposeObj(_sageWrap);
            }
        }
        #endregion
    }
}
