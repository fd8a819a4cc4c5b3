/*
 * Imports purchase invoices and credits into Sage 200 by matching them against existing POP
 * order/return lines. Each header transaction from the iterator drives one
 * POPMatchInvCredCoordinator. CreateTransactions checks the first header's id, caches which
 * optional fields the input has, then calls CreateEntry for each header. CreateEntry fills the
 * coordinator, locks the order documents, and walks the header's child detail records through
 * UpdateDetailEntry. UpdateDetailEntry finds the matching line with FindReceiptDetailLine and can
 * pick GRN lines with SelectGRN; CreateEntry then posts the entry. The field-presence flags are
 * cached once, from the first header and the first detail, and reused for every later record, so
 * all records are read with one layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Sage.Accounting;
using Sage.Accounting.POP;
using Sage.Common.Data;
using Sage.ObjectStore;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// This controls the import of a POP Invoice Credit into Sage 200
    /// </summary>
    internal class POPPurchaseInvoice : ISage200Import, IDisposable
    {
        #region CLASS CONSTANTS

        /// <summary>
        /// Transaction id the first record must carry; the finally block of CreateEntry also
        /// compares against it to tell whether the iterator is still on a header.
        /// </summary>
        private const string SAGE200_POP_INV_CRD_HDR = "POPMatchInvCredCoordinator";
        /// <summary>
        /// Child transaction id under each header; its records are the invoice/credit lines to
        /// match.
        /// </summary>
        private const string SAGE200_POP_INV_CRD_DTL = "POPInvCredItem";

        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_ORDER_NO = "OrderReturnNo";
        
        #endregion


        #region CLASS VARIABLES

        private Application _application;
        /// <summary>
        /// Set after the first detail line has cached _tranHasMatchMethodFld, so that check runs
        /// once for the whole import rather than once per header.
        /// </summary>
        private bool _cachedDetailFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// True when the POP ledger setting allows matching to goods received notes, not only to
        /// the order/return; read once in CacheTransactionFields.
        /// </summary>
        private bool _matchGRN;
        private Sage200APIWrapper _sageWrap;
        private Sage.Accounting.PurchaseLedger.Suppliers _suppliers;
        private bool _tranHasInvDate;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnFld;
        private bool _tranHasReceiptSelectionCriteria;
        private bool _tranHasURNFld;
        private string _transformId;

        #endregion


        #region ISage200Import METHODS

        /// <summary>
        /// This method should be called to initialise all the variables that are required
        /// to import a transaction into Sage 200.
        /// </summary>
        /// <param name="transformId">Transform id</param>
        /// <param name="iterator">The TransactionIterator containing the list of objects to be imported</param>
        /// <param name="updateOperation">How should this be imported?</param>
        /// <param name="errorAction">What to do if an error occurs</param>
        /// <param name="wrapper">The API wrapper </param>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            // Only stores references; it must run before CreateTransactions, which relies on the
            // iterator, error action and wrapper set here.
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

        /// <summary>
        /// This method creates all of the sage 200 transactions.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;

            // Only the first record is inspected: its field layout is cached for all records, and
            // a wrong id stops the whole import before any entry is created. On an empty iterator
            // nothing is cached and the loop below does not run.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction trans = _iterator.Item();
                tranId = trans.TransactionId;
                CacheTransactionFields(trans);

                if (tranId != SAGE200_POP_INV_CRD_HDR)
                {
                    string message = string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_POP_INV_CRD_HDR);
                    throw new Exception(message);
                }
            }

            int loopCount = 0;
            while (_iterator.Read())
            {
                Transaction currentTransaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, currentTransaction);
                CreateEntry(currentTransaction);
                loopCount++;
                // The counter is passed by reference, so the memory manager can both read and
                // change it between records.
                MemoryManager.UpdateReleaseMemory(ref loopCount);
            }
        }

        /// <summary>
        /// Nothing happens here because each entry is posted inside CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }

        /// <summary>
        /// This creates a transaction entry in Sage200.
        /// </summary>
        /// <param name="transaction"></param>
        private void CreateEntry(Transaction transaction)
        {
            // Order/return line ids already filled from earlier detail lines of this header;
            // UpdateDetailEntry uses it to add up quantities when two detail lines point at the
            // same line.
            List<long> processedPOLines = new List<long>();

            POPMatchInvCredCoordinator popMatchInvCrdCord =
                new POPMatchInvCredCoordinator();
            Application.AllowableWarnings.Add(popMatchInvCrdCord, typeof(Sage.Accounting.Exceptions.Ex20541Exception));
            Application.AllowableWarnings.Add(popMatchInvCrdCord, typeof(Sage.Accounting.Exceptions.Ex20450Exception));
            Application.AllowableWarnings.Add(popMatchInvCrdCord, typeof(Sage.Accounting.Exceptions.Ex20451Exception));
            
            try
            {
                // MatchInvoices gets a default before the wrapper copies the transaction's own
                // value for the same field.
                popMatchInvCrdCord.MatchInvoices = true;
                _sageWrap.SetField(popMatchInvCrdCord, "MatchInvoices", transaction);

                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier",
                    popMatchInvCrdCord, _suppliers, "Reference", true);

                // Falls back to today's date when the input layout has no InvoiceCreditDate field
                // or this record leaves it unset.
                if (_tranHasInvDate && transaction.IsFieldSet("InvoiceCreditDate"))
                {
                    _sageWrap.SetField(popMatchInvCrdCord, "InvoiceCreditDate", transaction);
                }
                else
                {
                    _sageWrap.SetField(popMatchInvCrdCord, "InvoiceCreditDate", DateTime.Today);
                }

                _sageWrap.SetField(popMatchInvCrdCord, "InvoiceCreditNo", transaction);
                _sageWrap.SetField(popMatchInvCrdCord, "InvCredGoodsValue", transaction);
                _sageWrap.SetField(popMatchInvCrdCord, "InvCredTaxValue", transaction);
                _sageWrap.SetField(popMatchInvCrdCord, "ExchangeRate", transaction);

                // The order/return is looked up by DocumentNo only when the input layout has that
                // field, and it is set before the candidate lines are populated.
                if (_tranHasOrderReturnFld)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "OrderReturn",
                        popMatchInvCrdCord, new POPOrderReturns(), "DocumentNo", false);
                }

                // Loads the candidate invoice/credit lines; when none come back, the header is
                // neither locked, matched nor posted, and no error is raised.
                popMatchInvCrdCord.PopulateInvCredItems();

                if (!popMatchInvCrdCord.InvCredItems.IsEmpty)
                {
                    // One concurrency lock per line, keyed on the order document number and
                    // carrying its number, date, account name and value.
                    foreach (POPInvCredItem popInvCredItem in popMatchInvCrdCord.InvCredItems)
                    {
                        Sage.Accounting.Common.ConcurrencyLockKey lockKey = new Sage.Accounting.Common.ConcurrencyLockKey("POPOrder", popInvCredItem.DocumentNo);
                        Sage.Accounting.Common.ConcurrencyLock receiptLock = popMatchInvCrdCord.LockingCoordinator.CreateConcurrencyLock(lockKey);
                        receiptLock.AddFieldValue(popInvCredItem.DocumentNo);
                        receiptLock.AddFieldValue(popInvCredItem.DocumentDate.ToShortDateString());
                        receiptLock.AddFieldValue(popInvCredItem.AccountName);
                        receiptLock.AddFieldValue(popInvCredItem.DocumentValue.ToString());
                    }

                    // Every lock must be granted before lines are changed. If any lock is refused,
                    // the entry fails with a could-not-lock error and goes through the error
                    // handling below.
                    popMatchInvCrdCord.LockingCoordinator.Lock();
                    if (popMatchInvCrdCord.LockingCoordinator.AllEntriesAreLocked)
                    {
                        if (!popMatchInvCrdCord.InvCredItems.IsEmpty)
                        {
                            // Detail lines are read by stepping the shared iterator into the
                            // header's children and back out. If an exception leaves the iterator
                            // on a child, the finally block moves it back.
                            if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL) &&
                            _iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
                            {
                                while (_iterator.Read())
                                {
                                    UpdateDetailEntry(popMatchInvCrdCord, _iterator.Item(), processedPOLines);
                                }
                                _iterator.MoveParent();
                            }

                            // Post returns the trading document. It then gets the invoice/credit
                            // number, the second reference and the discount fields, and is saved
                            // with Update.
                            Sage.Accounting.TradeLedger.TradingNotificationInstrument notificationInstrument =
                                popMatchInvCrdCord.Post();
                            notificationInstrument.InstrumentNo = popMatchInvCrdCord.InvoiceCreditNo;
                            _sageWrap.SetField(notificationInstrument, "SecondReferenceNo", transaction);
                            _sageWrap.SetField(notificationInstrument, "DiscountDays", transaction);
                            _sageWrap.SetField(notificationInstrument, "DiscountPercent", transaction);
                            _sageWrap.SetField(notificationInstrument, "DiscountValue", transaction);
                            notificationInstrument.Update();

                            if (_tranHasURNFld)
                            {
                                // The URN comes from the posting reference of the saved document
                                // and is copied back only when the input layout has a URN field.
                                transaction.SetFieldValue("URN", notificationInstrument.PostingReference.URN, true);
                            }

                            _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        }
                    }
                    else
                    {
                        throw new Sage200ImportException(Sage200Rsrc.POP_RCP_COULD_NOT_LOCK);
                    }
                }
            }
            catch (Exception x)
            {
                // Halt rethrows and ends the import. Skip, SkipAndNotify and any other action
                // value (the switch has no default) leave this header unposted and let the loop go
                // on. A line error rethrown under Skip also lands here, so the whole header is
                // dropped.
                _sageWrap.LogError(transaction, x, Sage200Rsrc.POP_PO_INV_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Halt:
                        throw;
                    case eTransformErrorAction.Skip:
                    case eTransformErrorAction.SkipAndNotify:
                        break;
                }
            }
            finally
            {
                // Runs on success and failure alike, so locks are released and the coordinator
                // disposed before the next header.
                popMatchInvCrdCord.LockingCoordinator.Clear();
                popMatchInvCrdCord.Dispose();

                // If an exception came from inside the detail loop, the iterator is still on a
                // child record. Moving to the parent puts it back on the header, so the outer Read
                // continues with the next header.
                if (_iterator.Item().TransactionId != SAGE200_POP_INV_CRD_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Updates the detail entry.
        /// </summary>
        /// <param name="popMatchInvCredCoordinator"></param>
        /// <param name="dtlTransaction"></param>
        /// <param name="processedPOLines"></param>
        private void UpdateDetailEntry(POPMatchInvCredCoordinator popMatchInvCredCoordinator, Transaction dtlTransaction, List<long> processedPOLines)
        {
            // The detail layout is checked on the first detail line of the whole import and reused
            // for every later one.
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPInvCredItem invoice = null;
            try
            {
                invoice = FindReceiptDetailLine(popMatchInvCredCoordinator.InvCredItems, dtlTransaction);
                long lineId = invoice.POPOrderReturnLineID;
                invoice.IsSelected = true;
                decimal lineUnitQty = dtlTransaction.GetValue<decimal>("LineUnitQuantity");

                if (processedPOLines.Contains(lineId))
                {
                    invoice.LineUnitQuantity = invoice.LineUnitQuantity + lineUnitQty;
                }
                else
                {
                    invoice.LineUnitQuantity = lineUnitQty;
                }
                //Need to remember which POP invoice lines we've processed so we have to add up the quantities on them
                processedPOLines.Add(invoice.POPOrderReturnLineID);

                //Match to GRN lines
                if (_matchGRN)
                {
                    // GRN selection gets only this detail line's quantity, not the running total
                    // set above.
                    SelectGRN(invoice, dtlTransaction, lineUnitQty);
                }

                _sageWrap.SetField(invoice, "NewDiscountedUnitPrice", dtlTransaction);
                invoice.Validate();
            }
            catch (Exception x)
            {
                // The failed line is deselected so it is left out of the posting. Halt and Skip
                // rethrow to CreateEntry, which stops the import or drops the whole header;
                // SkipAndNotify and SkipAndContinue go on with the next line.
                _sageWrap.LogError(dtlTransaction, x, Sage200Rsrc.POP_PO_INV_LINE_ERR);
                if (invoice != null)
                {
                    invoice.IsSelected = false;
                }
                switch (_errAction)
                {
                    case eTransformErrorAction.Halt:
                    case eTransformErrorAction.Skip:
                        throw;
                    case eTransformErrorAction.SkipAndNotify:
                    case eTransformErrorAction.SkipAndContinue:
                        break;
                }
            }
        }

        /// <summary>
        /// Given a detail entry to import and a collection of current lines that
        /// are on the OrderReturn, find which is the right line.
        /// </summary>
        /// <param name="popInvCrdItems"></param>
        /// <param name="dtlTransaction"></param>
        /// <returns></returns>
        private POPInvCredItem FindReceiptDetailLine(POPInvCredItems popInvCrdItems, Transaction dtlTransaction)
        {
            // These two values are used only to build the not-found message.
            string field = string.Empty;
            string fieldvalue = string.Empty;

            //Do we match by the OrderReturnLineID or by the Order/Return # and Item Code?
            if (!(_tranHasMatchMethodFld && dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD)) || dtlTransaction.GetValue<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) == 0)
            {
                // Default mode, used when the match-method field is absent, unset or 0: match on
                // the order/return line id, and the first line with that id wins.
                long orderReturnLineId = dtlTransaction.GetValue<long>(FIELD_DTL_POP_ORDER_RETURN_LINE_ID);
                fieldvalue = orderReturnLineId.ToString();
                field = FIELD_DTL_POP_ORDER_RETURN_LINE_ID;
                foreach (POPInvCredItem invoice in popInvCrdItems)
                {
                    if (invoice.POPOrderReturnLineID == orderReturnLineId)
                    {
                        return invoice;
                    }
                }
            }
            else
            {
                // Any other match method: the first line whose document number and item code both
                // equal the input's values wins.
                string orderReturncNo = dtlTransaction.GetValue<string>(FIELD_DTL_POP_ORDER_NO);
                string itemCode = dtlTransaction.GetValue<string>("ItemCode");
                fieldvalue = orderReturncNo + "-" + itemCode;
                field = "OrderReturnNo-ItemCode";
                foreach (POPInvCredItem invoice in popInvCrdItems)
                {
                    if (invoice.DocumentNo == orderReturncNo && invoice.ItemCode == itemCode)
                    {
                        return invoice;
                    }
                }
            }

            // Reached when no candidate matched; the message names the field that was used and the
            // value looked for, such as OrderReturnNo-ItemCode with the number and code joined by
            // a hyphen.
            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE,
                field, fieldvalue));
        }

        /// <summary>
        /// This selects the appropriate GRN for which this POP invoice should
        /// be matched against.
        /// </summary>
        /// <param name="popInvCredItem">The current POP invoice line</param>
        /// <param name="detailTransaction">The incoming PO Invoice transaction (to get the GRN Number from)</param>
        /// <param name="qty">The transaction quantity</param>
        public void SelectGRN(POPInvCredItem popInvCredItem, Transaction detailTransaction, decimal qty)
        {
            // Every GRN line on this invoice line with the given number is selected, with its
            // quantity capped at the received/returned quantity: qty 10 against 6 received gives
            // 6, and qty 4 gives 4. If no GRN line has the number, nothing is selected and no
            // error is raised.
            string grnNo = detailTransaction.GetValue<string>("GRNNo");

            foreach (POPMatchInvCredGRNLine grnLine in popInvCredItem.GRNLines)
            {
                if (grnLine.GRNNo == grnNo)
                {
                    grnLine.IsSelected = true;

                    if (qty > grnLine.ReceiptReturnQuantity)
                    {
                        grnLine.LineUnitQuantity = grnLine.ReceiptReturnQuantity;
                    }
                    else
                    {
                        grnLine.LineUnitQuantity = qty;
                    }
                }
            }
        }

        /// <summary>
        /// This caches the transaction fields that are required later in
        /// the import so it doesn't have to be re-evaluated each time
        /// </summary>
        /// <param name="transaction">The transaction</param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Reads the POP ledger setting once; GRN matching is on unless invoices/credits may be
            // matched to order/returns only.
            _matchGRN = !((PersistentPOPSetting)POPLedger.CreateNew().Setting).MatchInvCredToOrdRetOnly;
            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInvDate = transaction.HasField("InvoiceCreditDate");
            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");
            // Supplier list used to resolve the Supplier reference on every header.
            _suppliers = _application.ActiveCompany.PurchaseModule.Suppliers;
        }

        /// <summary>
        /// This caches fields required for processing receipt lines.
        /// </summary>
        /// <param name="transaction"></param>
        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasMatchMethodFld = transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD);
            _cachedDetailFields = true;
        }

        /// <summary>
        /// This disposes of a disposable object.
        /// </summary>
        /// <param name="obj">The object to be disposed</param>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion


        #region IDispose IMPLEMENTATION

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
        /// Disposes the wrapper handed in by Initialise, so this object owns it after that call;
        /// the finalizer path touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
