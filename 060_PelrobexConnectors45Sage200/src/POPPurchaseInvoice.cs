/*
 * Imports Sage 200 purchase-order invoices and credit notes from a transform's record stream,
 * matching each header against the order or return lines that a POPMatchInvCredCoordinator
 * populates and then posting the result. CreateTransactions checks that the first record is a
 * coordinator header and caches which optional fields it carries, then calls CreateEntry for each
 * header. CreateEntry sets the header values, walks the child detail records to select and size
 * matched lines (and GRN lines when the ledger allows), posts to a pending batch entry, adjusts
 * the resulting instrument and commits. When the header asks for the lines to be processed as a
 * purchase ledger invoice, the same detail records are walked twice more to rebuild the nominal
 * and tax analysis from their prices. The field-presence flags are cached from the first header
 * and the first detail record and then shared by every later record.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Pelrobex.Connectors45.Sage200;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.POP;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.TradeLedger;
using Sage.Common.Collections.Generic;
using Converter = Pelrobex.Utils.Converter;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Initialise must run before CreateTransactions, since it supplies the iterator, wrapper,
    /// error action and application that every other method reads. Disposing this object also
    /// disposes the wrapper given to Initialise.
    /// </summary>
    class POPPurchaseInvoice : ISage200Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// Transaction id that header records must carry. CreateEntry's finally block also compares
        /// against it to tell whether the iterator is still on a header.
        /// </summary>
        private const string SAGE200_POP_INV_CRD_HDR = "POPMatchInvCredCoordinator";
        /// <summary>
        /// Child record name under which the detail lines of a header are found.
        /// </summary>
        private const string SAGE200_POP_INV_CRD_DTL = "POPInvCredItem";
        private const string FIELD_RECEIPT_SELECT_CRITERIA = "ReceiptRequestCriteria";
        private const string FIELD_DTL_POP_ORDER_RETURN_LINE_ID = "POPOrderReturnLineID";
        private const string FIELD_DTL_POP_ORDER_NO = "OrderReturnNo";
        private const string FIELD_DTL_POP_PROCESS_AS_PL_INV = "ProcessLinesAsPLInvoice";

        #endregion

        #region variables

        private Sage.Accounting.Application _application;
        /// <summary>
        /// Set by the first detail record processed. After that, the match-method flag it caches is
        /// reused for the details of all later headers.
        /// </summary>
        private bool _cachedDetailFields;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// True when the POP ledger setting does not restrict matching to order/return lines only.
        /// In that case each detail also selects GRN lines by number.
        /// </summary>
        private bool _matchGRN;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Supplier list used to resolve the header's Supplier by Reference. It is created in
        /// CacheTransactionFields, so it stays null when the iterator has no records.
        /// </summary>
        private Suppliers _suppliers;
        /// <summary>
        /// Created on the first posted entry and reused for all later ones.
        /// </summary>
        private ExtenderFieldHelper _extender;
        private bool _tranHasInvDate;
        private bool _tranHasMatchMethodFld;
        private bool _tranHasOrderReturnFld;
        private bool _tranHasReceiptSelectionCriteria;
        private bool _tranHasURNFld;

        private string _transformId;

        #endregion Variables


        #region ISage200Import Members

        void ISage200Import.Initialise(string transformId,
                                       TransactionIterator iterator,
                                       eERPUpdateOperation updateOperation,
                                       eTransformErrorAction errorAction,
                                       Sage200APIWrapper wrapper)
        {
            // Only stores references; no Sage objects are created until CreateTransactions runs.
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
            // Stays empty on an empty iterator, in which case no validation happens and the read
            // loop below finds nothing.
            var invCrdTranType = string.Empty;

            // can validate here incase the first item isn't the invoice header has been imported
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var tran = _iterator.Item;
                invCrdTranType = tran.TransactionId();
                // Caching from the first record assumes every later header has the same field
                // layout.
                CacheTransactionFields(tran);

                // A wrong first record id aborts the whole run before anything is posted.
                if (invCrdTranType != SAGE200_POP_INV_CRD_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, invCrdTranType,
                                                                SAGE200_POP_INV_CRD_HDR));
            }

            var recCount = 0;
            while (_iterator.Read())
            {
                var tran = _iterator.Item;
                // The audit controller sees each header before any Sage object is built for it,
                // and gets it by reference.
                _sageWrap.AuditController.OnProcess(ref _transformId, ref tran);
                CreateEntry(tran);

                recCount++;
                // The running count is handed over by reference after each header is created.
                MemoryManager.UpdateReleaseMemory(ref recCount);
            }
        }

        void ISage200Import.Post()
        {
            // Posting already happens inside CreateEntry through Commit, so there is no separate
            // post step.
            throw new NotSupportedException();
        }

        #endregion Methods

        #region Methods

        private void CreateEntry(Transaction transaction)
        {
            var processedPOLines = new List<long>();

            var popMatchInvCredCoordinator = new POPMatchInvCredCoordinator();
            // These exception types are registered as allowable warnings against this coordinator
            // instance only.
            Sage.Accounting.Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof(Ex20541Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof(Ex20450Exception));
            Sage.Accounting.Application.AllowableWarnings.Add(popMatchInvCredCoordinator, typeof(Ex20451Exception));

            try
            {
                // Defaults to invoice matching. The following SetField may override it from the
                // record, and false leads to the credit note branch after posting.
                popMatchInvCredCoordinator.MatchInvoices = true;
                _sageWrap.SetField(popMatchInvCredCoordinator, "MatchInvoices", transaction);

                // Setup the Supplier and date    
                _sageWrap.SetFieldForeignKeyObject(transaction, "Supplier", popMatchInvCredCoordinator, _suppliers, "Reference", true);

                // The record's date is used only when the field exists and is set. Otherwise
                // today's date is used.
                if (_tranHasInvDate && transaction.IsFieldSet("InvoiceCreditDate"))
                    _sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditDate", transaction);
                else
                    _sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditDate", DateTime.Today);

                // Setup the No, value and exchange rate
                _sageWrap.SetField(popMatchInvCredCoordinator, "InvoiceCreditNo", transaction);
                _sageWrap.SetField(popMatchInvCredCoordinator, "InvCredGoodsValue", transaction);
                _sageWrap.SetField(popMatchInvCredCoordinator, "InvCredTaxValue", transaction);
                _sageWrap.SetField(popMatchInvCredCoordinator, "ExchangeRate", transaction);

                // When present, the order or return is resolved by DocumentNo against a new
                // POPOrderReturns list.
                if(_tranHasOrderReturnFld)
                    _sageWrap.SetFieldForeignKeyObject(transaction, "OrderReturn", popMatchInvCredCoordinator, new POPOrderReturns(), "DocumentNo", false);

                // Attempt to populate lines
                popMatchInvCredCoordinator.PopulateInvCredItems();

                // If populating finds no items, nothing is posted, no insert is audited and only a
                // debug line is written.
                if (!popMatchInvCredCoordinator.InvCredItems.IsEmpty)
                {
                    // if there is a child then process lines.
                    if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL) && _iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
                    {
                        // Do line - MatchOrderReturnLines
                        while (_iterator.Read())
                        {
                            // Each detail selects and quantifies one matching coordinator item.
                            // How line failures propagate depends on the error action.
                            UpdateDetailEntry(popMatchInvCredCoordinator, _iterator.Item, processedPOLines);
                        }

                        // Returns the iterator to the header so the later HasChild checks and the
                        // finally test see the header again.
                        _iterator.MoveParent();
                    }

                    var startTime = DateTime.Now;
                    // post
                    PendingPurchaseBatchEntry popInvPendingEntry = popMatchInvCredCoordinator.Post();

                    // Holds either the invoice or the credit note instrument produced by Post. The
                    // code after it treats both through the same type.
                    PurchaseNotificationInstrument popInv = null;
                    if (popMatchInvCredCoordinator.MatchInvoices)
                    {
                        // The first batch item is taken as the invoice. The supplier's invoice
                        // number then replaces the instrument number, and only invoices receive
                        // the discount and due date fields.
                        var invBatchItem = popInvPendingEntry.BatchItems[0] as PendingPurchaseInvoiceBatchItem;
                        popInv = invBatchItem.Instrument;
                        popInv.InstrumentNo = popMatchInvCredCoordinator.InvoiceCreditNo;

                        _sageWrap.SetField(popInv, "SecondReferenceNo", transaction);
                        _sageWrap.SetField(popInv, "DiscountDays", transaction);
                        _sageWrap.SetField(popInv, "DiscountPercent", transaction);
                        _sageWrap.SetField(popInv, "DiscountValue", transaction);
                        _sageWrap.SetField(popInv, "DiscountValue", transaction);
                        _sageWrap.SetField(popInv, "DueDate", transaction);

                    }
                    else
                    {
                        // Credit notes take only the instrument number. The invoice-only discount
                        // and due date fields are not copied.
                        var creditNoteBatchItem = popInvPendingEntry.BatchItems[0] as PendingPurchaseCreditNoteBatchItem;
                        popInv = creditNoteBatchItem.Instrument;
                        popInv.InstrumentNo = popMatchInvCredCoordinator.InvoiceCreditNo;
                    }

                    // A header tax code is applied only to the first tax analysis item, and only
                    // when posting produced at least one.
                    if (transaction.HasField("TaxCode") && transaction.IsFieldSet("TaxCode") && popInv.TaxAnalysisItems.Count > 0)
                        _sageWrap.SetTaxCode(transaction, "TaxCode", popInv.TaxAnalysisItems[0], "TaxCode");

                    // The purchase-ledger rebuild needs an invoice whose header has
                    // ProcessLinesAsPLInvoice present, set and true. Credit notes always take the
                    // else branch.
                    if (popMatchInvCredCoordinator.MatchInvoices && transaction.HasField(FIELD_DTL_POP_PROCESS_AS_PL_INV) && transaction.IsFieldSet(FIELD_DTL_POP_PROCESS_AS_PL_INV) && transaction.GetFieldValues<bool>(FIELD_DTL_POP_PROCESS_AS_PL_INV))
                    {
                        PendingPurchaseInvoiceBatchItem item = popInvPendingEntry.BatchItems[0] as PendingPurchaseInvoiceBatchItem;

                        // netValue collects the stored Amount of each new nominal line built from
                        // the details.
                        bool useFirstTaxLine = true;
                        decimal netValue = 0;
                        // do details
                        if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL))
                        {
                            if (_iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
                            {

                                // Drops the nominal analysis produced by the coordinator's post,
                                // so only lines built from the detail records remain.
                                item.Instrument.NominalAnalysisItems.Clear();

                                // Do line - MatchOrderReturnLines
                                while (_iterator.Read())
                                {
                                    CreatePLInvoiceDetailEntry(item, _iterator.Item, ref useFirstTaxLine, ref netValue);
                                }

                                _iterator.MoveParent();
                            }

                            // For example, details of 10 at 2.50 and 3 at 1.333 give amounts 25.00
                            // and 4.00, so the net is 29.00. If MoveChild fails, the net is still
                            // set, to 0.
                            item.Instrument.NetValue = netValue;
                        }

                        // A second pass over the same details builds the tax analysis. It needs
                        // the iterator back on the header after the first pass.
                        if (_iterator.HasChild(SAGE200_POP_INV_CRD_DTL) && _iterator.MoveChild(SAGE200_POP_INV_CRD_DTL))
                        {
                            // Starts true so the first detail with a tax code clears the
                            // coordinator's tax items before grouping begins.
                            var useFirstTaxItem = true;
                            // do details
                            while (_iterator.Read())
                            {
                                var current = _iterator.Item;

                                // Details without a tax code are skipped in this pass, so their
                                // goods add to the net value but to no tax line.
                                if (current.HasField("TaxCode") && current.IsFieldSet("TaxCode"))
                                {
                                    CreatePLInvoiceTaxDetail(item.Instrument, current, popMatchInvCredCoordinator.Supplier, ref useFirstTaxItem, "Amount");
                                }
                            }

                            _iterator.MoveParent();
                        }

                        // Header discount and tax are re-derived as sums over every tax analysis
                        // item left after the rebuild.
                        decimal tax = 0, discount = 0;
                        for (int i = 0; i < item.Instrument.TaxAnalysisItems.Count; i++)
                        {
                            var taxItem = item.Instrument.TaxAnalysisItems[i];

                            tax += taxItem.TaxAmount;
                            discount +=  taxItem.DiscountAmount;
                        }

                        item.Instrument.DiscountValue = discount;
                        
                        item.Instrument.TaxValue = tax;

                        // Header values are applied through the wrapper after the computed totals,
                        // so they take precedence wherever the wrapper writes them.
                        _sageWrap.SetFieldDecimal(item.Instrument, "NetValue", transaction, 2);
                        _sageWrap.SetFieldDecimal(item.Instrument, "TaxValue", transaction, 2);
                        _sageWrap.SetField(item.Instrument, "Authorised", transaction);
                    }
                    else
                    {
                        // Without the rebuild, net and tax come from the coordinator's confirmed
                        // totals rounded to two places. Discount is the sum over the existing tax
                        // items.
                        popInv.NetValue = Math.Round(popMatchInvCredCoordinator.ConfirmedGoodsValue, 2);
                        popInv.DiscountValue = popInv.TaxAnalysisItems.Sum(o => (o as TaxAnalysisItem).DiscountAmount);
                        popInv.TaxValue = Math.Round(popMatchInvCredCoordinator.ConfirmedTaxValue, 2);

                        // An explicit header goods value replaces the confirmed total, and an
                        // explicit tax value does the same below.
                        if (transaction.HasField("InvCredGoodsValue") && transaction.IsFieldSet("InvCredGoodsValue"))
                            _sageWrap.SetFieldDecimal(popInv, "NetValue", transaction.GetFieldValues("InvCredGoodsValue"), 2);

                        if (transaction.HasField("InvCredTaxValue") && transaction.IsFieldSet("InvCredTaxValue"))
                            _sageWrap.SetFieldDecimal(popInv, "TaxValue", transaction.GetFieldValues("InvCredTaxValue"), 2);

                    }

                    // The actual posting happens here. The posted account entry and the posting
                    // reference used below are read only after it.
                    popInvPendingEntry.Commit();

                    // Extender failures are logged inside the call and do not undo or fail the
                    // committed record.
                    UpdatePostedTransactionExtenderValues(transaction, popInvPendingEntry.ActualPostedAccountEntry);

                    // Writes the posting URN back to the header, but only when the header layout
                    // has that field.
                    if (_tranHasURNFld)
                        transaction.SetFieldValue("URN", popInv.PostingReference.URN);

                    // An insert is audited only after a successful commit.
                    _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                    
                    Debug.WriteLine("Time to Post - " + (DateTime.Now - startTime).Seconds);

                }
                else
                {
                    Debug.WriteLine("There are no items to invoice.");
                }
            }
            catch (Exception ex)
            {
                // Only Abort rethrows here. Every other action logs the header and continues,
                // including RejectRecord rethrown from a line.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_PO_INV_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                }
            }
            finally
            {
                // Runs on every path, including errors, so the coordinator's locks are cleared and
                // it is disposed for each header.
                popMatchInvCredCoordinator.LockingCoordinator.Clear();
                popMatchInvCredCoordinator.Dispose();

                // If an error left the iterator on a detail record, this moves it back to the
                // header so the outer Read loop continues at header level.
                if (_iterator.Item.TransactionId() != SAGE200_POP_INV_CRD_HDR)
                    _iterator.MoveParent();
            }
        }

        private void UpdateDetailEntry(POPMatchInvCredCoordinator popMatchInvCredCoordinator, Transaction dtlTransaction, List<long> processedPOLines)
        {
            // Caches from the first detail seen in the run, not per header.
            if (!_cachedDetailFields)
            {
                CacheDetailFields(dtlTransaction);
            }

            POPInvCredItem popInvCredItem = null;

            try
            {
                // Throws Sage200ImportException when no item matches, and that is handled by the
                // catch below.
                popInvCredItem = FindReceiptDetailLine(popMatchInvCredCoordinator.InvCredItems, dtlTransaction);

                long orderLineId = popInvCredItem.POPOrderReturnLineID;
                Debug.WriteLine("Processing Line - " + orderLineId);

                popInvCredItem.IsSelected = true;
                decimal qty = dtlTransaction.GetFieldValues<decimal>("LineUnitQuantity");

                // The check comes before Add, so the list may hold duplicates; only membership
                // matters here.
                if (processedPOLines.Contains(orderLineId))
                {
                    popInvCredItem.LineUnitQuantity += qty;
                }
                else
                {
                    popInvCredItem.LineUnitQuantity = qty;
                }

                processedPOLines.Add(popInvCredItem.POPOrderReturnLineID);

                // The same detail quantity is then used to size the matching GRN lines.
                if (_matchGRN)
                {
                    SelectGRN(popInvCredItem, dtlTransaction, qty);
                }

                _sageWrap.SetField(popInvCredItem, "NewDiscountedUnitPrice", dtlTransaction);
                
                // A validation failure is caught below like any other line error.
                popInvCredItem.Validate();

            }
            catch (Exception ex)
            {
                _sageWrap.LogError(dtlTransaction, ex, Sage200Rsrc.POP_PO_INV_LINE_ERR);
                // Deselecting keeps a failed line out of the posted document when the error action
                // lets processing continue.
                if (popInvCredItem != null)
                {
                    popInvCredItem.IsSelected = false;
                }
                // RejectRecord and Abort pass the error up to CreateEntry, which logs the header
                // too. Any other action skips only this line.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns the first coordinator item matching the detail by one of two keys, or throws
        /// when none matches.
        /// </summary>
        private POPInvCredItem FindReceiptDetailLine(POPInvCredItems popInvCrdItems, Transaction dtlTransaction)
        {
            string fieldName = string.Empty;
            string value2Find = string.Empty;
            
            // Matching is by order/return line id when the match-method field is absent, unset or
            // 0. Any other value matches by order number plus item code.
            if (!_tranHasMatchMethodFld || !dtlTransaction.IsFieldSet(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) || dtlTransaction.GetFieldValues<int>(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD) == 0)
            {
                long orderLineId = dtlTransaction.GetFieldValues<long>(FIELD_DTL_POP_ORDER_RETURN_LINE_ID);
                value2Find = orderLineId.ToString();
                fieldName = FIELD_DTL_POP_ORDER_RETURN_LINE_ID;

                foreach (POPInvCredItem invCredItem in popInvCrdItems)
                {
                    if (invCredItem.POPOrderReturnLineID == orderLineId)
                    {
                        return invCredItem;
                    }
                }
            }
            else
            {
                string orderNo = dtlTransaction.GetFieldValues<string>(FIELD_DTL_POP_ORDER_NO);
                string stockCode = dtlTransaction.GetFieldValues<string>("ItemCode");

                // Used only in the error message, for example order "PO100" and item "ABC" give
                // "PO100-ABC".
                value2Find = orderNo + "-" + stockCode;
                fieldName = "OrderReturnNo-ItemCode";

                foreach (POPInvCredItem invCredItem in popInvCrdItems)
                {
                    if (invCredItem.DocumentNo == orderNo && invCredItem.ItemCode == stockCode)
                    {
                        return invCredItem;
                    }
                }
            }

            throw new Sage200ImportException(string.Format(Sage200Rsrc.NO_MATCHING_LINE, fieldName, value2Find));
        }

        /// <summary>
        /// Every GRN line whose number equals the detail's GRNNo is selected, with the quantity
        /// capped at that line's receipt quantity: 10 against a receipt of 6 gives 6. If none
        /// match, nothing is selected and no error is raised.
        /// </summary>
        public void SelectGRN(POPInvCredItem popInvCredItem, Transaction detailTransaction, decimal qty)
        {
            string grnNo = detailTransaction.GetFieldValues<string>("GRNNo");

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

        private void UpdatePostedTransactionExtenderValues(Transaction transaction, PostedTradingAccountEntry postedEntry)
        {
            try
            {
                // Creates the helper on first use and then keeps it for the rest of the run.
                _extender = _extender ?? new ExtenderFieldHelper();
                PLInvoice.UpdatePostedTransactionExtenderValues(_extender, transaction, postedEntry);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.POP_INV_EXTENDER_ERR);
            }
        }

        /// <summary>
        /// Adds one nominal line for a detail, with amount = discounted unit price × quantity at
        /// two places, and adds that amount to the caller's running net.
        /// </summary>
        private void CreatePLInvoiceDetailEntry(PendingPurchaseInvoiceBatchItem batchItem, Transaction transaction, ref bool useFirstTaxLine, ref decimal netValue)
        {

            _sageWrap.AuditController.OnProcess(ref _transformId, ref transaction);
            try
            {
                var narrativeLine = batchItem.Instrument.NominalAnalysisItems.AddNew() as NominalAnalysisItem;

                decimal unitPrice = transaction.GetFieldValues<decimal>("NewDiscountedUnitPrice");
                decimal amount = unitPrice * transaction.GetFieldValues<decimal>("LineUnitQuantity");

                
                _sageWrap.SetField(narrativeLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(narrativeLine, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(narrativeLine, "Amount", amount, 2);
                _sageWrap.SetField(narrativeLine, "TransactionAnalysisCode", transaction);

                // Reads the stored Amount back, so the net matches what the line actually holds.
                netValue += narrativeLine.Amount;

                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_INV_DTL_IMP_ERR);
                // Both Abort and RejectRecord rethrow to CreateEntry's catch, which stops the
                // rebuild for this header.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
        }

        /// <summary>
        /// Puts a detail's goods, discount and tax into the tax analysis item for its tax code,
        /// creating the item if needed. The first call empties the list before adding.
        /// </summary>
        private void CreatePLInvoiceTaxDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, Supplier supplier, ref bool useFirstTaxLine, string amountField)
        {
            
            bool newTaxItem = false;

            _sageWrap.AuditController.OnProcess(ref _transformId, ref transaction);
            TaxAnalysisItem taxItem = null;

            try
            {
                // On the first call the tax items left from the coordinator's post are cleared and
                // a fresh item is started.
                if (useFirstTaxLine)
                {
                    purchaseInvoice.TaxAnalysisItems.Clear();

                    taxItem = purchaseInvoice.TaxAnalysisItems.AddNew() as TaxAnalysisItem;
                    newTaxItem = true;
                }
                else
                {
                    
                    // A missing tax code falls back to the supplier default. The code is compared
                    // with existing items as an integer.
                    var taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                    if (string.IsNullOrEmpty(taxCode))
                        taxCode = supplier.DefaultTaxCode.Code.ToString();

                    var currCode = Converter.ConvertTo<int>(taxCode);
                    for (var i = 0; i < purchaseInvoice.TaxAnalysisItems.Count; i++)
                    {
                        if (purchaseInvoice.TaxAnalysisItems[i].TaxCode.Code == currCode)
                        {
                            taxItem = purchaseInvoice.TaxAnalysisItems[i] as TaxAnalysisItem;
                            break;
                        }
                    }

                    // A new item is created when no existing item has this tax code.
                    if (taxItem == null)
                    {
                        taxItem = purchaseInvoice.TaxAnalysisItems.AddNew() as TaxAnalysisItem;
                        newTaxItem = true;
                    }
                }

                // A new item takes the record's tax code, or the supplier default when the record
                // has none.
                if (newTaxItem)
                {
                    var taxCode = transaction.GetValueNullReturn("TaxCode") as string;

                    if (string.IsNullOrEmpty(taxCode))
                        taxItem.TaxCode = supplier.DefaultTaxCode;
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxItem, "TaxCode");
                    }
                }
                
                // The tax amount is captured before Goods and DiscountAmount change and is written
                // back below, so an existing item keeps its accumulated tax whatever those setters
                // do.
                decimal tax = taxItem.TaxAmount;
                bool needsUpdate = false;

                decimal unitPrice = transaction.GetFieldValues<decimal>("NewDiscountedUnitPrice");
                decimal amount = unitPrice * transaction.GetFieldValues<decimal>("LineUnitQuantity");

                // Goods accumulate per tax code: an existing 25.00 plus a new line of 4.00 gives
                // 29.00.
                if (newTaxItem)
                    _sageWrap.SetFieldDecimal(taxItem, "Goods", amount, 2);
                else
                    _sageWrap.SetFieldDecimal(taxItem, "Goods", (taxItem.Goods + amount), 2);

                needsUpdate = true;

                if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                {
                    if (newTaxItem)
                        _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", transaction, 2);
                    else
                        _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", (taxItem.DiscountAmount + transaction.GetFieldValues<decimal>("DiscountAmount")), 2);

                    needsUpdate = true;
                }

                if (!newTaxItem && needsUpdate)
                {
                    _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", Convert.ToDecimal(tax), 2);
                }

                // An explicit tax amount on the detail replaces the tax on a new item or is added
                // to the tax on an existing one.
                if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                {
                    if (newTaxItem)
                        _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", transaction, 2);
                    else
                        _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", (taxItem.TaxAmount + transaction.GetFieldValues<decimal>("TaxAmount")), 2);
                }

                // After the first successful call, later details look up existing items instead of
                // clearing. If the first call fails before this point, the next call clears again.
                if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    useFirstTaxLine = false;
                }

                _sageWrap.AuditController.OnInsert(ref _transformId, ref transaction);
                
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
        }

        private void CacheTransactionFields(Transaction transaction)
        {
            // Reads the POP ledger setting once per run, when the first header is seen.
            _matchGRN = !POPLedger.CreateNew().Setting.MatchInvCredToOrdRetOnly;

            _tranHasReceiptSelectionCriteria = transaction.HasField(FIELD_RECEIPT_SELECT_CRITERIA);

            _tranHasURNFld = transaction.HasField("URN");

            _tranHasInvDate = transaction.HasField("InvoiceCreditDate");

            _tranHasOrderReturnFld = transaction.HasField("OrderReturn");

            _suppliers = SuppliersFactory.Factory.CreateNew();
        }

        private void CacheDetailFields(Transaction transaction)
        {
            _tranHasMatchMethodFld =
                transaction.HasField(GlobalResources.SAGE_200_FLD_DTL_MATCH_METHOD_FLD);

            // Prevents later details from re-checking the match-method field.
            _cachedDetailFields = true;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Passes false, so the wrapper is released only through an explicit Dispose.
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

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This import disposes the wrapper it was given in Initialise, so the caller must
                // not use that wrapper afterwards.
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
