/*
 * Imports supplier payments into Sage 50. CreateTransactions checks that the first row is a
 * Payment. For each row, CreateEntry then validates it, posts a TransactionPost with one split
 * against the bank code, and allocates the payment to a purchase invoice. Allocation either covers
 * the whole invoice when AUTO_ALOCATE is true or follows each Allocation child row through
 * CreateDetailEntry. The shared iterator is moved into child rows and back. Initialise must run
 * first, and disposing this object also disposes the wrapper passed to it.
 */
namespace Pelrobex.Connectors.Sage50
{
    using System;
    using interop.sage50;
    using Pelrobex.Data.Transform;
    using Pelrobex.Resources;

    internal class PLPayment : ISage50Import, IDisposable
    {
        private const string SAGE50_PL_PAYMENT = "Payment";
        private const string SAGE50_PL_ALLOCATION = "Allocation";
        private const string FOREIGN_PREFIX = "FOREIGN_";
        private const string TRANSACTION_POST = "TransactionPost";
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
        public const string HEADER = "Payment";
        public const string DETAIL = "Split";
        private string _transformId;
        private TransactionIterator _iterator;
        private eERPUpdateOperation _updateOp;
        private eTransformErrorAction _errAction;
        private Sage50APIWrapper _sageWrap;
        private WorkSpace _application;
        private int _invoiceSplitsIterated;
        /// <summary>
        /// Guards Dispose(bool) so the wrapper is disposed at most once.
        /// </summary>
        private bool disposed;

        public void Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._updateOp = updateOperation;
            this._errAction = errorAction;
            this._sageWrap = wrapper;
            this._application = wrapper.Application;
        }

        public void CreateTransactions()
        {
            // An empty iterator skips both the check and the loop; a non-Payment first row stops
            // the import before anything is posted.
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                string transactionId = this._iterator.Item().TransactionId;
                if (transactionId != "Payment")
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, "Payment"));
                }
            }
            while (this._iterator.Read())
            {
                Transaction transaction = this._iterator.Item();
                this.CreateEntry(transaction);
            }
        }

        /// <summary>
        /// Each payment is committed by its own Update inside CreateEntry, so nothing remains to
        /// post here.
        /// </summary>
        public void Post()
        {
        }

        /// <summary>
        /// ValidateHeader runs before the try block, so its exceptions are neither logged nor
        /// filtered by the error action and always reach the caller; the finally block does not run
        /// for them either.
        /// </summary>
        private void CreateEntry(Transaction trn)
        {
            this._sageWrap.AuditController.OnProcess(this._transformId, trn);
            PurchaseRecord supplier = null;
            this.ValidateHeader(trn);
            try
            {
                TransactionPost payment = (TransactionPost)this._application.CreateObject("TransactionPost");
                supplier = this._sageWrap.GetSupplierByRef(trn.GetValue<string>("ACCOUNT_REF"));
                TransType type = this.GetDocumentType(trn);
                this._sageWrap.SetField(payment.Header, "TYPE", type);
                this._sageWrap.SetField(payment.Header, "ACCOUNT_REF", trn);
                this._sageWrap.SetField(payment.Header, "DATE", trn, DateTime.Today.ToLongDateString());
                this._sageWrap.SetField(payment.Header, "POSTED_DATE", trn, DateTime.Today.ToLongDateString());
                this._sageWrap.SetField(payment.Header, "BANK_CODE", trn);
                // The payment carries exactly one split, posted to the header's bank code with a
                // zero tax amount.
                SplitData data = (SplitData)this._sageWrap.Add(payment.Items);
                HeaderData invoice = this.GetInvoice(supplier, trn);
                this._sageWrap.SetField(data, "TYPE", this._sageWrap.Read<byte>(payment.Header, "TYPE"));
                this._sageWrap.SetField(data, "NOMINAL_CODE", this._sageWrap.Read<string>(payment.Header, "BANK_CODE"));
                this._sageWrap.SetField(data, "TAX_CODE", trn, (short)9);
                // GetInvoiceValue supplies the referenced invoice's outstanding total alongside
                // the row's NET_AMOUNT mapping.
                this._sageWrap.SetField(data, "NET_AMOUNT", trn, this.GetInvoiceValue(invoice));
                this._sageWrap.SetField(data, "TAX_AMOUNT", 0.0);
                this._sageWrap.SetField(data, "DATE", this._sageWrap.Read<string>(payment.Header, "DATE"));
                this._sageWrap.SetField(data, "DETAILS", this._sageWrap.Read<string>(payment.Header, "DETAILS"));
                // Allocation comes after Update because AllocatePayment reads FIRST_SPLIT from the
                // posted payment header.
                if (!payment.Update())
                {
                    throw new Sage50ImportException("Error whilst updating payment.");
                }
                bool isForeignPayment = this._sageWrap.Read<byte>(supplier, "CURRENCY") != this._sageWrap.BaseCurrency;
                // With AUTO_ALOCATE true, the whole invoice is allocated and each split gets its
                // own outstanding amount. Otherwise Allocation child rows decide, and with
                // neither, nothing is allocated.
                if (this._sageWrap.FieldMapped(trn, "AUTO_ALOCATE") && trn.GetValue<bool>("AUTO_ALOCATE"))
                {
                    this.AllocatePayment(payment, supplier, invoice, 0.0, isForeignPayment);
                }
                else if (this._iterator.HasChild("Allocation"))
                {
                    // The shared iterator moves into the Allocation rows and back so that
                    // CreateTransactions continues with payments.
                    this._iterator.MoveChild("Allocation");
                    while (this._iterator.Read())
                    {
                        this.CreateDetailEntry(payment, supplier, this._iterator.Item(), isForeignPayment);
                    }
                    this._iterator.MoveParent();
                }
                this._sageWrap.AuditController.OnInsert(this._transformId, trn);
            }
            catch (Exception exception)
            {
                this._sageWrap.LogError(trn, exception, Sage50Rsrc.PL_PAYMENT_ERROR);
                // Only RaiseException rethrows. With any other action the error is logged and the
                // next payment follows, and a payment whose Update already succeeded stays posted.
                switch (this._errAction)
                {
                    case eTransformErrorAction.RaiseException:
                        throw;
                }
            }
            finally
            {
                // After an exception thrown on an Allocation row, this returns the iterator to
                // payment level so the outer loop keeps reading payments.
                if (this._iterator.Item().TransactionId != "Payment")
                {
                    this._iterator.MoveParent();
                }
                supplier = null;
            }
        }

        /// <summary>
        /// FIRST_SPLIT and INV_REF are alternative ways to name the invoice, so mapping both is
        /// rejected; auto-allocation also needs one of them.
        /// </summary>
        private void ValidateHeader(Transaction trn)
        {
            if (this._sageWrap.FieldMapped(trn, "FIRST_SPLIT") && this._sageWrap.FieldMapped(trn, "INV_REF"))
            {
                throw new Sage50ImportException("You cannot set both invoice reference and invoice number.");
            }
            if ((this._sageWrap.FieldMapped(trn, "AUTO_ALOCATE") && !this._sageWrap.FieldMapped(trn, "FIRST_SPLIT")) && !this._sageWrap.FieldMapped(trn, "INV_REF"))
            {
                throw new Sage50ImportException("You need to specify an invoice to auto allocate.");
            }
        }

        /// <summary>
        /// Allocates the payment to the invoice named by one Allocation row. AMOUNT is optional;
        /// when it is unmapped or zero, each split gets its own outstanding value.
        /// </summary>
        private void CreateDetailEntry(TransactionPost payment, PurchaseRecord supplier, Transaction trn, bool isForeignPayment)
        {
            this._sageWrap.AuditController.OnProcess(this._transformId, trn);
            try
            {
                HeaderData invoice = this.GetInvoice(supplier, trn);
                double allocateAmount = 0.0;
                if (this._sageWrap.FieldMapped(trn, "AMOUNT"))
                {
                    allocateAmount = trn.GetValue<double>("AMOUNT");
                }
                // AllocatePayment either returns true or throws, so the insert is audited whenever
                // no exception occurred.
                bool allocated = this.AllocatePayment(payment, supplier, invoice, allocateAmount, isForeignPayment);
                if (allocated)
                {
                    this._sageWrap.AuditController.OnInsert(this._transformId, trn);
                }
            }
            catch (Exception exception)
            {
                this._sageWrap.LogError(trn, exception, Sage50Rsrc.PL_PAYMENT_DETAIL_ERROR);
                // RaiseException rethrows into CreateEntry's catch; with the other two actions the
                // error is only logged and the next allocation row follows.
                switch (this._errAction)
                {
                    case eTransformErrorAction.RaiseException:
                        throw;

                    case eTransformErrorAction.LogErrorContinue:
                    case eTransformErrorAction.AbortAudit:
                        return;
                }
            }
        }

        /// <summary>
        /// Sums GetSplitValue over every split linked to the invoice, starting from the first; e.g.
        /// splits owing 100 + 20 - 0 and 50 + 10 - 30 give 120 + 30 = 150. The do-while reads the
        /// first split before checking MoveNext.
        /// </summary>
        private double GetInvoiceValue(HeaderData invoice)
        {
            double value = 0.0;
            SplitData link = (SplitData)invoice.Link;
            link.MoveFirst();
            do
            {
                value += this.GetSplitValue(link);
            }
            while (link.MoveNext());
            return value;
        }

        /// <summary>
        /// Walks the invoice's splits from the first and allocates to each one with a positive
        /// amount, dated with the payment's DATE. A nonzero allocateAmount applies to the first
        /// split visited, then resets to zero, so later splits take their own outstanding value.
        /// E.g. amount 50 over splits owing 120 and 30 allocates 50, then 30. Splits owing zero or
        /// less are skipped.
        /// </summary>
        private bool AllocatePayment(TransactionPost payment, PurchaseRecord supplier, HeaderData invoice, double allocateAmount, bool isForeignPayment)
        {
            // Read from the payment header after CreateEntry has called Update.
            int firstSplit = this._sageWrap.Read<int>(payment.Header, "FIRST_SPLIT");
            SplitData link = (SplitData)invoice.Link;
            link.MoveFirst();
            do
            {
                if (allocateAmount == 0.0)
                {
                    allocateAmount = this.GetSplitValue(link);
                }
                if (allocateAmount > 0.0)
                {
                    DateTime allocDate = this._sageWrap.Read<DateTime>(payment.Header, "DATE");
                    if (!payment.AllocatePayment(link.RecordNumber, firstSplit, allocateAmount, allocDate))
                    {
                        throw new Sage50ImportException(string.Format("Allocation failed for invoice [{0}]", link.RecordNumber));
                    }
                    allocateAmount = 0.0;
                }
            }
            while (link.MoveNext());
            return true;
        }

        /// <summary>
        /// An unmapped TYPE means PP. Matching to PP, PA or PD is exact and case-sensitive; null or
        /// any other value throws a FormatException.
        /// </summary>
        private TransType GetDocumentType(Transaction trn)
        {
            string fieldValue = "PP";
            if (this._sageWrap.FieldMapped(trn, "TYPE"))
            {
                fieldValue = trn.GetValue<string>("TYPE");
            }
            if (fieldValue != null)
            {
                if (fieldValue == "PP")
                {
                    return TransType.PP;
                }
                if (fieldValue == "PA")
                {
                    return TransType.PA;
                }
                if (fieldValue == "PD")
                {
                    return TransType.PD;
                }
            }
            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, fieldValue, "TYPE"));
        }

        /// <summary>
        /// Outstanding value of one split, net plus tax minus paid; e.g. 100 + 20 - 50 = 70.
        /// </summary>
        private double GetSplitValue(SplitData invoiceData)
        {
            double netAmount = this._sageWrap.Read<double>(invoiceData, "NET_AMOUNT");
            double taxAmount = this._sageWrap.Read<double>(invoiceData, "TAX_AMOUNT");
            double paidAmount = this._sageWrap.Read<double>(invoiceData, "AMOUNT_PAID");
            return ((netAmount + taxAmount) - paidAmount);
        }

        /// <summary>
        /// Scans the supplier's linked headers from the first and returns the first PI whose
        /// INV_REF (or FIRST_SPLIT when INV_REF is unmapped) equals the row's value as a string.
        /// Other document types with the same reference are passed over, and no match throws.
        /// </summary>
        private HeaderData GetInvoice(PurchaseRecord supplier, Transaction trn)
        {
            HeaderData link = (HeaderData)supplier.Link;
            link.MoveFirst();
            string searchValue = string.Empty;
            string searchField = string.Empty;
            if (this._sageWrap.FieldMapped(trn, "INV_REF"))
            {
                searchValue = trn.GetValue<string>("INV_REF");
                searchField = "INV_REF";
            }
            else
            {
                searchValue = trn.GetValue<string>("FIRST_SPLIT");
                searchField = "FIRST_SPLIT";
            }
            do
            {
                if ((this._sageWrap.Read<TransType>(link, "TYPE") == TransType.PI) && (this._sageWrap.Read<string>(link, searchField) == searchValue))
                {
                    return link;
                }
            }
            while (link.MoveNext());
            throw new Sage50ImportException(string.Format("Could not find invoice [{0}] for customer [{1}]", searchValue, this._sageWrap.Read<string>(supplier, "ACCOUNT_REF")));
        }

        /// <summary>
        /// Releases all unmanaged and managed resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated calls no-ops. The wrapper is disposed only on the explicit
            // Dispose path, not from the finalizer, while the references are cleared on both.
            if (!this.disposed)
            {
                if (disposing)
                {
                    this._sageWrap.Dispose();
                }
                this._iterator = null;
                this._application = null;
                this.disposed = true;
            }
        }

        /// <summary>
        /// Releases all unmanaged and managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~PLPayment()
        {
            this.Dispose(false);
        }
    }
}
