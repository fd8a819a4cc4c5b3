/*
 * Imports purchase-ledger payments (PP, PA or PD) into Sage 50 and allocates them against supplier
 * invoices. After Initialise stores the iterator, error action and wrapper, CreateTransactions
 * checks that the first record is a "Payment" and hands each top-level record to CreateEntry.
 * CreateEntry validates the header, posts a TransactionPost with one split, and then allocates it
 * either automatically against the invoice named in the header or against each "Allocation" child
 * row through CreateDetailEntry. Invoices are found by scanning the supplier's linked headers, and
 * a split's outstanding value is net plus tax minus amount paid. Disposing an instance also
 * disposes the wrapper passed to Initialise.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    internal class PLPayment : ISage50Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// TransactionId required of the first top-level record, and used in CreateEntry's finally
        /// block to detect a cursor left on a child level.
        /// </summary>
        private const string SAGE50_PL_PAYMENT = "Payment";
        /// <summary>
        /// Name of the child rows that each identify an invoice to allocate against.
        /// </summary>
        private const string SAGE50_PL_ALLOCATION = "Allocation";
        private const string FOREIGN_PREFIX = "FOREIGN_";
        private const string TRANSACTION_POST = "TransactionPost";

        #region Header Fields

        /// <summary>Supplier's Account Ref</summary>
        public const string FIELD_SUPPLIER_REF = "ACCOUNT_REF";
        /// <summary>Invoice Reference</summary>
        public const string FIELD_INVOICE_REF = "INV_REF";
        /// <summary>Document Date</summary>
        public const string FIELD_DATE = "DATE";
        /// <summary>Posting Date</summary>
        public const string FIELD_POSTED_DATE = "POSTED_DATE";
        /// <summary>Document Type (Credit, Invoice etc)</summary>
        public const string FIELD_TYPE = "TYPE";
        /// <summary>Bank Account Code</summary>
        public const string FIELD_BANK_CODE = "BANK_CODE";

        //Splits
        /// <summary>Net amount</summary>
        public const string FIELD_NET_AMOUNT = "NET_AMOUNT";
        /// <summary>Tax amount</summary>
        public const string FIELD_TAX_AMOUNT = "TAX_AMOUNT";
        /// <summary>Amount Paid</summary>
        public const string FIELD_PAID_AMOUNT = "AMOUNT_PAID";
        /// <summary>Tax Rate</summary>
        public const string FIELD_TAX_CODE = "TAX_CODE";
        /// <summary>Nominal Code</summary>
        public const string FIELD_NOMINAL_CODE = "NOMINAL_CODE";
        /// <summary>Transaction Description</summary>
        public const string FIELD_DETAILS = "DETAILS";
        /// <summary>Amount</summary>
        public const string FIELD_AMOUNT = "AMOUNT";
        /// <summary>First Split</summary>
        public const string FIELD_FIRST_SPLIT = "FIRST_SPLIT";
        /// <summary>Exchange Rate currency</summary>
        public const string FIELD_CURRENCY = "CURRENCY";

        #endregion

        #region Sage 50 Constants

        /// <summary>Payment Document Name</summary>
        public const string HEADER = "Payment";
        /// <summary>Split Document Name</summary>
        public const string DETAIL = "Split";

        #endregion

        #endregion
        #region Credit Control

        /// <summary>
        /// Auto allocation is recognised only when a field with exactly this name is mapped.
        /// </summary>
        public const string FIELD_AUTO_ALLOCATE = "AUTO_ALOCATE";

        #endregion

        #region IImport Members

        private string _transformId;
        private TransactionIterator _iterator;
        private eERPUpdateOperation _updateOp;
        private eTransformErrorAction _errAction;
        private Sage50APIWrapper _sageWrap;
        private WorkSpace _application;

        #endregion

        #region Private Variables

        private int _invoiceSplitsIterated;

        #endregion

        #region ISage50Import Members

        /// <summary>
        /// Must be called before CreateTransactions, since every other member relies on the state
        /// stored here.
        /// </summary>
        public void Initialise(string transformId, TransactionIterator iterator,
                               eERPUpdateOperation updateOperation, eTransformErrorAction errorAction,
                               Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _updateOp = updateOperation;
            _errAction = errorAction;
            _sageWrap = wrapper;

            _application = wrapper.Application;
        }

        public void CreateTransactions()
        {

            // Only the first record is type-checked, and only when the iterator is not at EOF.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                string transId = tran.TransactionId;
                if (transId != SAGE50_PL_PAYMENT)
                {
                    throw new Exception(string.Format(Pelrobex.Connectors.Sage50.Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                        transId, SAGE50_PL_PAYMENT));
                }
            }

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();
                CreateEntry(tran);
            }

        }

        public void Post()
        {
        }

        #endregion

        private void CreateEntry(Transaction trn)
        {

            // ValidateHeader runs outside the try block, so its exceptions skip LogError and the
            // error action and leave CreateTransactions whatever the configured action is.
            _sageWrap.AuditController.OnProcess(_transformId, trn);
            PurchaseRecord supplier = null;

            ValidateHeader(trn);

            try
            {

                //Create Transaction Post object
                TransactionPost txnPost = (TransactionPost)_application.CreateObject(TRANSACTION_POST);
                supplier = _sageWrap.GetSupplierByRef(trn.GetValue<string>(FIELD_SUPPLIER_REF));

                // Defaults to PP when TYPE is not mapped.
                TransType transType = GetDocumentType(trn);

                _sageWrap.SetField(txnPost.Header, FIELD_TYPE, transType);
                _sageWrap.SetField(txnPost.Header, FIELD_SUPPLIER_REF, trn);
                _sageWrap.SetField(txnPost.Header, FIELD_DATE, trn, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(txnPost.Header, FIELD_POSTED_DATE, trn, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(txnPost.Header, FIELD_BANK_CODE, trn);

                #region Create Split

                //Create a payment split
                SplitData data = (SplitData)_sageWrap.Add(txnPost.Items);

                //Get header data for use with splits
                HeaderData invoice = null;
                // The invoice is fetched only when INV_REF or FIRST_SPLIT is mapped; GetInvoice
                // throws when nothing matches.
                if (_sageWrap.FieldMapped(trn, FIELD_INVOICE_REF) || _sageWrap.FieldMapped(trn, FIELD_FIRST_SPLIT))
                {
                    invoice = GetInvoice(supplier, trn);
                }

                //Default fields
                _sageWrap.SetField(data, FIELD_TYPE, _sageWrap.Read<byte>(txnPost.Header, FIELD_TYPE));
                // The payment split posts to the header's bank code as its nominal code.
                _sageWrap.SetField(data, FIELD_NOMINAL_CODE, _sageWrap.Read<string>(txnPost.Header, FIELD_BANK_CODE));
                _sageWrap.SetField(data, FIELD_TAX_CODE, trn, (short)9);
                //Set gross (net + tax)
                _sageWrap.SetField(data, FIELD_NET_AMOUNT, trn,
                    invoice != null ? GetInvoiceValue(invoice) : 0D);
                // With tax fixed at zero, the net amount set above is the whole payment. Without a
                // given amount, that net is the invoice's outstanding total from GetInvoiceValue,
                // or 0 when no invoice was fetched.
                _sageWrap.SetField(data, FIELD_TAX_AMOUNT, (double)0);

                //Copy key fields from header
                _sageWrap.SetField(data, FIELD_DATE, _sageWrap.Read<string>(txnPost.Header, FIELD_DATE));
                _sageWrap.SetField(data, FIELD_DETAILS, _sageWrap.Read<string>(txnPost.Header, FIELD_DETAILS));

                #endregion

                // The payment must be posted before allocation, because AllocatePayment reads the
                // FIRST_SPLIT that Update assigns.
                if (!txnPost.Update())
                {
                    throw new Sage50ImportException("Error whilst updating payment.");
                }

                // Compares the supplier's currency with the wrapper's BaseCurrency; the result is
                // passed on to the allocation calls.
                bool foreignPayment = !((_sageWrap.Read<byte>(supplier, FIELD_CURRENCY) == _sageWrap.BaseCurrency));

                //Allocate each split
                if (_sageWrap.FieldMapped(trn, FIELD_AUTO_ALLOCATE)
                    && trn.GetValue<bool>(FIELD_AUTO_ALLOCATE))
                {
                    // The invoice is never null here: ValidateHeader requires INV_REF or
                    // FIRST_SPLIT whenever auto-allocate is mapped, and that makes the block above
                    // fetch it. An amount of 0 allocates each split's own outstanding balance.
                    AllocatePayment(txnPost, supplier, invoice, 0, foreignPayment);
                }
                else
                {
                    //Process detail for invoices linked to this credit note ...
                    if (_iterator.HasChild(SAGE50_PL_ALLOCATION))
                    {
                        // Each Allocation row is handled by CreateDetailEntry, which applies the
                        // error action to that row alone unless the action is Abort.
                        _iterator.MoveChild(SAGE50_PL_ALLOCATION);

                        while (_iterator.Read())
                        {
                            //Allocate Invoice To Credit
                            CreateDetailEntry(txnPost, supplier, _iterator.Item(),
                                foreignPayment);
                        }
                        // Restores header level so that the outer Read continues with the next
                        // payment.
                        _iterator.MoveParent();
                    }
                }

                _sageWrap.AuditController.OnInsert(_transformId, trn);
            }
            catch (Exception ex)
            {
                // Abort rethrows; RejectRecord and Continue both swallow the error and move on to
                // the next payment.
                _sageWrap.LogError(trn, ex, Sage50Rsrc.PL_PAYMENT_ERROR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
            finally 
            {
                // If an exception left the cursor on an Allocation row, MoveParent brings it back
                // to header level.
                if (_iterator.Item().TransactionId != Pelrobex.Connectors.Sage50.PLPayment.SAGE50_PL_PAYMENT)
                {
                    _iterator.MoveParent();
                }
                supplier = null;
            }
        }

        /// <summary>
        /// Rejects a header that names an invoice both by INV_REF and by FIRST_SPLIT, and a header
        /// that maps auto-allocate without naming an invoice either way.
        /// </summary>
        private void ValidateHeader(Transaction trn)
        {
            /* Error conditions

                1) Must not specify Invoice reference and Invoice Number
                2) Auto-allocate must have invoice number set

             */

            if (_sageWrap.FieldMapped(trn, FIELD_FIRST_SPLIT) && _sageWrap.FieldMapped(trn, FIELD_INVOICE_REF))
            {
                throw new Sage50ImportException("You cannot set both invoice reference and invoice number.");
            }

            if (_sageWrap.FieldMapped(trn, FIELD_AUTO_ALLOCATE))
            {
                if (!_sageWrap.FieldMapped(trn, FIELD_FIRST_SPLIT) && !_sageWrap.FieldMapped(trn, FIELD_INVOICE_REF))
                {
                    throw new Sage50ImportException("You need to specify an invoice to auto allocate.");
                }
            }

        }

        /// <summary>
        /// Allocates the payment against the invoice named in one Allocation row. An unmapped
        /// AMOUNT stays 0, which makes AllocatePayment use each split's outstanding balance.
        /// </summary>
        private void CreateDetailEntry(TransactionPost payment, PurchaseRecord supplier,
                                       Transaction trn, bool isForeignPayment)
        {
            _sageWrap.AuditController.OnProcess(_transformId, trn);

            try
            {
                //Find the invoice to allocate
                HeaderData invoice = GetInvoice(supplier, trn);

                //Do allocation
                double allocateAmount = 0D;
                if (_sageWrap.FieldMapped(trn, FIELD_AMOUNT))
                {
                    allocateAmount = trn.GetValue<double>(FIELD_AMOUNT);
                }
                // AllocatePayment either returns true or throws, so the insert is audited whenever
                // no exception occurs.
                if (AllocatePayment(payment, supplier, invoice, allocateAmount, isForeignPayment))
                {
                    _sageWrap.AuditController.OnInsert(_transformId, trn);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(trn, ex, Sage50Rsrc.PL_PAYMENT_DETAIL_ERROR);
                // Abort rethrows into CreateEntry's catch, which logs the error again and aborts
                // the whole import; the other actions skip only this row.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
        }

        /// <summary>
        /// Sums the outstanding value of every split linked to the invoice. The do-while counts the
        /// first split before MoveNext is tried. Worked example: splits (100 net, 20 tax, 50 paid)
        /// and (30, 6, 0) give 70 + 36 = 106.
        /// </summary>
        private double GetInvoiceValue(HeaderData invoice)
        {
            double invValue = 0;
            SplitData splitData = (SplitData)invoice.Link;
            splitData.MoveFirst();
            do
            {
                invValue += GetSplitValue(splitData);
            } while (splitData.MoveNext());

            return invValue;
        }

        /// <summary>
        /// Walks the invoice's splits and allocates from the payment's first split. A given amount
        /// applies to the first split only; after that the amount is reset to 0, so each later
        /// split receives its own outstanding balance. Worked example: amount 50 with splits owing
        /// 40, -5 and 30 allocates 50, then nothing (Max clamps to 0), then 30.
        /// </summary>
        private bool AllocatePayment(TransactionPost payment, PurchaseRecord supplier, HeaderData invoice,
                                double allocateAmount, bool isForeignPayment)
        {
            // Split number of the posted payment, set by Update, used as the source of every
            // allocation.
            int firstSplit = _sageWrap.Read<int>(payment.Header, FIELD_FIRST_SPLIT);

            SplitData splitData = (SplitData)invoice.Link;
            splitData.MoveFirst();
            do
            {
                if (allocateAmount == 0)
                {
                    allocateAmount = Math.Max(0, GetSplitValue(splitData));
                }

                //Only allocate if there is something to do and room in the payment left
                if (allocateAmount > 0)
                {
                    // Each allocation is dated with the payment header's DATE.
                    DateTime dt = _sageWrap.Read<DateTime>(payment.Header, FIELD_DATE);
                    if (!payment.AllocatePayment(splitData.RecordNumber, firstSplit, allocateAmount, dt))
                    {
                        throw new Sage50ImportException(string.Format("Allocation failed for invoice [{0}]",
                                                                          splitData.RecordNumber));
                    }
                    allocateAmount = 0;
                }
            } while (splitData.MoveNext());

            return true;
        }

        private TransType GetDocumentType(Transaction trn)
        {
            string invType = "PP";

            if (_sageWrap.FieldMapped(trn, FIELD_TYPE))
            {
                invType = trn.GetValue<string>(FIELD_TYPE);
            }

            switch (invType)
            {
                case "PP":
                    return TransType.sdoPP;
                case "PA":
                    return TransType.sdoPA;
                case "PD":
                    return TransType.sdoPD;
            }
            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, invType, FIELD_TYPE));
        }

        /// <summary>
        /// Outstanding value of one split: net plus tax minus paid. For example, 100 + 20 - 30 =
        /// 90. An overpaid split gives a negative value, which AllocatePayment clamps to 0.
        /// </summary>
        private double GetSplitValue(SplitData invoiceData)
        {
            double trnValue = _sageWrap.Read<double>(invoiceData, FIELD_NET_AMOUNT);
            double taxValue = _sageWrap.Read<double>(invoiceData, FIELD_TAX_AMOUNT);
            double paidValue = _sageWrap.Read<double>(invoiceData, FIELD_PAID_AMOUNT);
            return trnValue + taxValue - paidValue;
        }

        /// <summary>
        /// Scans the supplier's linked headers from the first and returns the first sdoPI whose
        /// INV_REF, or else FIRST_SPLIT, read as a string equals the record's value exactly.
        /// INV_REF is used whenever it is mapped. When nothing matches, an exception names the
        /// search value and the supplier reference.
        /// </summary>
        private HeaderData GetInvoice(PurchaseRecord supplier, Transaction trn)
        {
            //Locate active invoice
            HeaderData invoice = (HeaderData)supplier.Link;
            invoice.MoveFirst();
            string searchValue = string.Empty;
            string searchField = string.Empty;

            if (_sageWrap.FieldMapped(trn, FIELD_INVOICE_REF))
            {
                searchValue = trn.GetValue<string>(FIELD_INVOICE_REF);
                searchField = FIELD_INVOICE_REF;
            }
            else
            {
                searchValue = trn.GetValue<string>(FIELD_FIRST_SPLIT);
                searchField = FIELD_FIRST_SPLIT;
            }

            // The do-while tests the first header before any MoveNext is tried.
            do
            {
                TransType type = _sageWrap.Read<TransType>(invoice, FIELD_TYPE);

                if (type == TransType.sdoPI)
                {
                    string invValue = _sageWrap.Read<string>(invoice, searchField);
                    if (invValue == searchValue) //Test For Invoice
                    {
                        return invoice;
                    }
                }
            } while (invoice.MoveNext());

            throw new Sage50ImportException(string.Format("Could not find invoice [{0}] for customer [{1}]",
                searchValue, _sageWrap.Read<string>(supplier, FIELD_SUPPLIER_REF)));
        }

        #region IDisposable Members

        /// <summary>
        /// Makes repeated Dispose calls do nothing.
        /// </summary>
        private bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Disposes the wrapper handed in by Initialise, so the caller cannot use it
                    // after this instance is disposed.
                    _sageWrap.Dispose();
                }
                _iterator = null;
                _application = null;
                disposed = true;
            }
        }

        /// <summary>
        /// Implementation of IDisposable. Uses the standard dispose pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path only clears references and leaves the wrapper alone.
        /// </summary>
        ~PLPayment()
        {
            Dispose(false);
        }

        #endregion
    }
}
