/*
 * Posts supplier payments into Sage 50 and allocates them against that supplier's purchase
 * invoices. CreateTransactions requires the first row to be a "Payment" entry and passes each
 * header to CreateEntry. CreateEntry validates the invoice reference fields, finds the target
 * invoice, posts a one-split payment, then allocates it automatically or through "Allocation"
 * child rows handled by CreateDetailEntry. Balances come from GetSplitValue as net plus tax minus
 * amount paid, summed over an invoice's splits where a total is needed. The error action decides
 * which failures are rethrown.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using sage50 = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Initialise must be called first. Disposing this importer also disposes the wrapper it was
    /// given.
    /// </summary>
    internal class PLPayment : ISage50Import, IDisposable
    {

        #region Constants

        #region Constants : Integer

        #endregion

        #region Constants : String

        private const string SAGE50_PL_PAYMENT = "Payment";
        private const string SAGE50_PL_ALLOCATION = "Allocation";

        private const string FOREIGN_PREFIX = "FOREIGN_";        
        public const string FIELD_SUPPLIER_REF = "ACCOUNT_REF";
        public const string FIELD_INVOICE_REF = "INV_REF";
        public const string FIELD_DATE = "DATE";
        public const string FIELD_POSTED_DATE = "POSTED_DATE";        
        public const string FIELD_TYPE = "TYPE";
        public const string FIELD_BANK_CODE = "BANK_CODE";
        public const string FIELD_NET_AMOUNT = "NET_AMOUNT";
        public const string FIELD_TAX_AMOUNT = "TAX_AMOUNT";
        public const string FIELD_PAID_AMOUNT = "AMOUNT_PAID";
        public const string FIELD_TAX_CODE = "TAX_CODE"; 
        public const string FIELD_NOMINAL_CODE = "NOMINAL_CODE";
        public const string FIELD_DETAILS = "DETAILS";
        public const string FIELD_AMOUNT = "AMOUNT";
        public const string FIELD_FIRST_SPLIT = "FIRST_SPLIT";
        public const string FIELD_CURRENCY = "CURRENCY";
        public const string FIELD_AUTO_ALLOCATE = "AUTO_ALOCATE";

        private const string TRANSACTION_POST = "TransactionPost";

        #endregion

        #endregion

        #region Fields

        public const string HEADER = "Payment";
        public const string DETAIL = "Split";

        private string _transformId;
        private TransactionIterator _iterator;
        private eERPUpdateOperation _updateOp;
        private eTransformErrorAction _errAction;
        private Sage50APIWrapper _sageWrap;
        private WorkSpace _application;
        private int _invoiceSplitsIterated;

        #endregion

        #region Methods

        #region Public Methods

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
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
            // An empty iterator imports nothing and raises no error.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string tranId = _iterator.Item().TransactionId;
                if (tranId != SAGE50_PL_PAYMENT)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_PL_PAYMENT));
                }

                while (_iterator.Read())
                {
                    Transaction tran = _iterator.Item();                    
                    CreateEntry(tran);
                }
            }
        }

        public void Post() { }

        #endregion

        #region Private Methods

        private void CreateEntry(Transaction trn)
        {
            _sageWrap.AuditController.OnProcess(_transformId, trn);
            sage50.PurchaseRecord supplier = null;
            
            // ValidateHeader runs outside the try, so its exceptions reach the caller whatever the
            // error action. The finally block that restores the iterator does not run for them.
            ValidateHeader( trn );

            try
            {
                TransactionPost pmt = (TransactionPost)_application.CreateObject(TRANSACTION_POST);
                supplier = _sageWrap.GetSupplierByRef(trn.GetValue<string>(FIELD_SUPPLIER_REF));

                // TYPE defaults to "PP" when unmapped. "PA" and "PD" are the only other accepted
                // codes.
                sage50.TransType trnType = GetDocumentType(trn);
                _sageWrap.SetField(pmt.Header, FIELD_TYPE, trnType);
                _sageWrap.SetField(pmt.Header, FIELD_SUPPLIER_REF, trn);
                _sageWrap.SetField(pmt.Header, FIELD_DATE, trn, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(pmt.Header, FIELD_POSTED_DATE, trn, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(pmt.Header, FIELD_BANK_CODE, trn);

                sage50.SplitData paymentData = (sage50.SplitData)_sageWrap.Add(pmt.Items);
                // The target invoice is looked up for every payment, even without auto-allocation.
                // A header whose invoice cannot be found therefore fails before anything is
                // posted.
                sage50.HeaderData invoice = GetInvoice(supplier, trn);                               

                // The split copies TYPE from the header and uses the header's BANK_CODE as its
                // nominal code. The tax amount is fixed at zero, so the split's value is its net
                // amount alone.
                _sageWrap.SetField(paymentData, FIELD_TYPE, _sageWrap.Read<byte>(pmt.Header, FIELD_TYPE));
                _sageWrap.SetField(paymentData, FIELD_NOMINAL_CODE, _sageWrap.Read<string>(pmt.Header, FIELD_BANK_CODE));
                _sageWrap.SetField(paymentData, FIELD_TAX_CODE, trn, (Int16)9);
                // GetInvoiceValue supplies the invoice's outstanding total as the value passed
                // with the row for NET_AMOUNT.
                _sageWrap.SetField(paymentData, FIELD_NET_AMOUNT, trn, GetInvoiceValue(invoice));
                _sageWrap.SetField(paymentData, FIELD_TAX_AMOUNT, 0d);
                _sageWrap.SetField(paymentData, FIELD_DATE, _sageWrap.Read<string>(pmt.Header, FIELD_DATE));
                _sageWrap.SetField(paymentData, FIELD_DETAILS, _sageWrap.Read<string>(pmt.Header, FIELD_DETAILS));

                // The payment is posted before any allocation. AllocatePayment then reads
                // FIRST_SPLIT from the posted header.
                if (!pmt.Update())
                    throw new Sage50ImportException("Error whilst updating payment.");

                bool isForeignPayment = _sageWrap.Read<byte>(supplier, FIELD_CURRENCY) != _sageWrap.BaseCurrency;

                // Auto-allocation passes 0.0, so each invoice split is allocated its own
                // outstanding balance. Otherwise each "Allocation" child row allocates against the
                // invoice it names.
                if (_sageWrap.FieldMapped(trn, FIELD_AUTO_ALLOCATE) && trn.GetValue<bool>(FIELD_AUTO_ALLOCATE))
                {
                    AllocatePayment(pmt, supplier, invoice, 0.0, isForeignPayment);
                }
                else if (_iterator.HasChild(SAGE50_PL_ALLOCATION))
                {
                    _iterator.MoveChild(SAGE50_PL_ALLOCATION);
                    while (_iterator.Read())
                    {
                        CreateDetailEntry(pmt, supplier, _iterator.Item(), isForeignPayment);
                    }
                    _iterator.MoveParent();
                }

                _sageWrap.AuditController.OnInsert(_transformId, trn);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(trn, ex, Sage50Rsrc.PL_PAYMENT_ERROR);
                // StopTransform rethrows. Other actions log and continue with the next payment. A
                // failure after Update leaves the posted payment in Sage.
                switch (_errAction)
                {
                    case eTransformErrorAction.StopTransform:
                        throw;
                    case eTransformErrorAction.ContinueProcess:
                    case eTransformErrorAction.Skip:
                    default:
                        break;
                }
            }
            finally
            {
                // Returns the iterator to the header level if an exception left it on an
                // allocation row.
                if (_iterator.Item().TransactionId != SAGE50_PL_PAYMENT)
                    _iterator.MoveParent();

                supplier = null;
            }
        }

        /// <summary>
        /// A row may identify its invoice by INV_REF or by FIRST_SPLIT, but not by both.
        /// Auto-allocation requires one of the two.
        /// </summary>
        private void ValidateHeader(Transaction trn)
        {
            if (_sageWrap.FieldMapped(trn, FIELD_FIRST_SPLIT ) && _sageWrap.FieldMapped(trn, FIELD_INVOICE_REF ) )
            {
                throw new Sage50ImportException("You cannot set both invoice reference and invoice number.");
            }

            if (_sageWrap.FieldMapped(trn, FIELD_AUTO_ALLOCATE) && (!_sageWrap.FieldMapped(trn, FIELD_FIRST_SPLIT ) && !_sageWrap.FieldMapped(trn, FIELD_INVOICE_REF)))
            {
                throw new Sage50ImportException("You need to specify an invoice to auto allocate.");
            }
        }

        /// <summary>
        /// Allocates one child row against the invoice it names. An unmapped AMOUNT leaves 0.0,
        /// which allocates every split's own balance. A mapped amount goes only to the first split
        /// that receives an allocation.
        /// </summary>
        private void CreateDetailEntry(TransactionPost payment, PurchaseRecord supplier, Transaction trn, bool isForeignPayment)
        {
            _sageWrap.AuditController.OnProcess(_transformId, trn);
            try
            {
                sage50.HeaderData invoice = GetInvoice(supplier, trn);
                double amount = 0.0;
                if (_sageWrap.FieldMapped(trn, FIELD_AMOUNT))
                {
                    amount = trn.GetValue<double>(FIELD_AMOUNT);
                }
                
                if (AllocatePayment(payment, supplier, invoice, amount, isForeignPayment))
                {
                    _sageWrap.AuditController.OnInsert(_transformId, trn);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(trn, ex, Sage50Rsrc.PL_PAYMENT_DETAIL_ERROR);
                // ContinueProcess rethrows just as StopTransform does, so the error reaches the
                // catch in CreateEntry after the payment is already posted. Allocations made by
                // earlier rows stay in place, and the remaining child rows are not read.
                switch (_errAction)
                {
                    case eTransformErrorAction.StopTransform:
                        throw;
                    case eTransformErrorAction.ContinueProcess:
                        throw;
                    case eTransformErrorAction.Skip:
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Sums GetSplitValue over every split reached through the invoice header's Link, starting
        /// from the first. Example: splits of net 100, tax 20, paid 50 and net 40, tax 8, paid 0
        /// give 70 + 48 = 118. The do-while always counts the first split.
        /// </summary>
        private double GetInvoiceValue(sage50.HeaderData invoice)
        {
            double value = 0;
            sage50.SplitData invoiceData = (sage50.SplitData)invoice.Link;
            invoiceData.MoveFirst();

            do
            {
                value += GetSplitValue(invoiceData);
            }
            while (invoiceData.MoveNext());
            return value;
        }

        /// <summary>
        /// Walks the invoice's splits and allocates part of the payment to each. A positive
        /// allocateAmount goes to the first split and is then reset to zero, so each later split
        /// gets its own balance, floored at zero and skipped when nothing is owed. Example: an
        /// amount of 50 over balances of 120 and 30 allocates 50, then 30. A negative amount is
        /// never reset, so nothing is allocated. A refused allocation throws; otherwise the method
        /// returns true.
        /// </summary>
        private bool AllocatePayment(TransactionPost payment, PurchaseRecord supplier, HeaderData invoice, double allocateAmount, bool isForeignPayment)
        {
            int firstSplit = _sageWrap.Read<int>(payment.Header, FIELD_FIRST_SPLIT);
            sage50.SplitData invoiceData = (sage50.SplitData)invoice.Link;
            invoiceData.MoveFirst();

            do
            {
                if (allocateAmount == 0.0)
                {
                    allocateAmount = Math.Max(0.0, GetSplitValue(invoiceData));
                }

                if (allocateAmount > 0.0)
                {
                    // The allocation date is the payment header's DATE.
                    DateTime paymentDate = _sageWrap.Read<DateTime>(payment.Header, FIELD_DATE);

                    if (!payment.AllocatePayment(invoiceData.RecordNumber, firstSplit, allocateAmount, paymentDate))
                    {
                        throw new Sage50ImportException(string.Format("Allocation failed for invoice [{0}]", invoiceData.RecordNumber));
                    }
                    allocateAmount = 0.0;
                }
            }
            while (invoiceData.MoveNext());

            return true;
        }

        private sage50.TransType GetDocumentType(Transaction trn)
        {   
            string docType = "PP";
            if( _sageWrap.FieldMapped( trn, FIELD_TYPE ) )
                docType = trn.GetValue<string>( FIELD_TYPE );

            switch( docType )
            {
                case "PP":
                    return sage50.TransType.sdoPP;
                case "PA":
                    return sage50.TransType.sdoPA;
                case "PD":
                    return sage50.TransType.sdoPD;
                default:
                    throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, FIELD_TYPE));
            }
        }

        /// <summary>
        /// Gives the outstanding balance of one split as net plus tax minus amount already paid,
        /// e.g. 100 + 20 - 50 = 70. The result goes negative when the split is overpaid.
        /// </summary>
        private double GetSplitValue(sage50.SplitData invoiceData)
        {
            double netAmount = _sageWrap.Read<double>(invoiceData, FIELD_NET_AMOUNT);
            double taxAmount = _sageWrap.Read<double>(invoiceData, FIELD_TAX_AMOUNT);
            double paidAmount = _sageWrap.Read<double>(invoiceData, FIELD_PAID_AMOUNT);
            return netAmount + taxAmount - paidAmount;
        }

        /// <summary>
        /// Scans the supplier's linked header records from the first and returns the first purchase
        /// invoice whose INV_REF matches the row's value as a string. When INV_REF is unmapped,
        /// FIRST_SPLIT is compared instead. No match throws an exception, which the callers' catch
        /// blocks handle.
        /// </summary>
        private sage50.HeaderData GetInvoice(sage50.PurchaseRecord supplier, Transaction trn)
        {
            sage50.HeaderData invoice = (sage50.HeaderData)supplier.Link;
            invoice.MoveFirst();

            string invoiceReference = string.Empty;
            string invoiceField = string.Empty;
            if (_sageWrap.FieldMapped(trn, FIELD_INVOICE_REF))
            {
                invoiceReference = trn.GetValue<string>(FIELD_INVOICE_REF);
                invoiceField = FIELD_INVOICE_REF;
            }
            else
            {
                invoiceReference = trn.GetValue<string>(FIELD_FIRST_SPLIT);
                invoiceField = FIELD_FIRST_SPLIT;
            }

            do
            {
                // Only sdoPI headers can match, so credit notes and other types with the same
                // reference are passed over.
                if (_sageWrap.Read<sage50.TransType>(invoice, FIELD_TYPE) == sage50.TransType.sdoPI &&
                    _sageWrap.Read<string>(invoice, invoiceField) == invoiceReference)
                {
                    return invoice;
                }
            }
            while (invoice.MoveNext());
            throw new Sage50ImportException(string.Format("Could not find invoice [{0}] for customer [{1}]", invoiceReference, _sageWrap.Read<string>(supplier, FIELD_SUPPLIER_REF)));            
        }

        #region Destructors

        ~PLPayment()
        {
            Dispose(false);
        }

        #endregion

        #region Implement IDisposable

        private bool disposed;

        /// <summary>
        /// When disposing is true, this also disposes the Sage50APIWrapper passed to Initialise.
        /// The finalizer path only clears references, and the flag stops a second pass.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Managed Resources
                    _sageWrap.Dispose();
                }


                _iterator = null;
                _application = null;

            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        #endregion
        #endregion
    }
}
