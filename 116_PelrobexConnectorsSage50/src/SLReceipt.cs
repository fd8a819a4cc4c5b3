/*
 * Imports sales ledger receipts into Sage 50 from a transaction iterator and allocates each
 * receipt against customer invoices. Initialise stores the transform id, iterator, error policy
 * and wrapper. CreateTransactions then walks the top-level transactions and hands each to
 * CreateEntry. CreateEntry posts a receipt header with one split line, then steps the shared
 * iterator into any "Allocation" children, which CreateDetailEntry and FindSalesDocument match to
 * invoices. Failures are logged, then rethrown or swallowed according to the error action. The
 * iterator's position is shared state, so CreateEntry must leave it back at the top level before
 * the outer loop reads again.
 */
namespace Pelrobex.Connectors.Sage50
{
    using Pelrobex.Data.Transform;
    using Pelrobex.Resources;
    using System;
    using interop.sage50;

    internal class SLReceipt : ISage50Import, IDisposable
    {
        private const string SAGE50_SL_RECEIPT = "Receipt";
        private const string SAGE50_SL_ALLOCATION = "Allocation";
        private WorkSpace _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Must run before CreateTransactions, since every other method reads these fields; the
        /// workspace is taken from the wrapper rather than passed in separately.
        /// </summary>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            this._transformId = transformId;
            this._iterator = iterator;
            this._errAction = errorAction;
            this._updateOp = updateOperation;
            this._sageWrap = wrapper;
            this._application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            // Only the first top-level item's id is checked, and only when the iterator is not
            // already at its end; an empty iterator skips the check and the loop below does
            // nothing.
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                string transactionId = this._iterator.Item().TransactionId;
                if (transactionId != "Receipt")
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, "Receipt"));
                }
            }
            // Each transaction is audited as processed before CreateEntry handles it. CreateEntry
            // deals with its own errors, so the loop only stops early when the error action
            // rethrows.
            while (this._iterator.Read())
            {
                Transaction item = this._iterator.Item();
                this._sageWrap.AuditController.OnProcess(this._transformId, item);
                this.CreateEntry(item);
            }
        }

        void ISage50Import.Post()
        {
        }

        private void CreateEntry(Transaction transaction)
        {
            sdoRecord customer = null;
            TransactionPost post = null;
            // Default used when TYPE is absent or unset; a set TYPE must translate to one of the
            // two receipt types or TranslateDocumentType throws, which lands in the catch below.
            TransType type = TransType.trtReceiptOnAccount;
            try
            {
                post = (TransactionPost)this._application.CreateObject("TransactionPost");
                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                {
                    type = this.TranslateDocumentType(transaction.GetValue("TYPE") as string);
                }
                this._sageWrap.SetField(post.Header, "TYPE", type);

                string reference = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                customer = this._sageWrap.GetCustomerByRef(reference) as sdoRecord;
                if (customer == null)
                {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, reference));
                }

                // Read by the currency "index" number, whereas the referenced currency is set as a one-based reference.
                // So the item should be in the array 'sage_base_0' + INDEX. E.g. REFERENCE == 2 then INDEX == 1, and so on.
                CurrencyData customerCurrency = this._application.CreateObject("CurrencyData") as CurrencyData;
                customerCurrency.Read(this._sageWrap.Read<byte>(customer, "CURRENCY") + 1);

                this._sageWrap.SetField(post.Header, "ACCOUNT_REF", reference);
                this._sageWrap.SetField(post.Header, "INV_REF", transaction);
                this._sageWrap.SetField(post.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
                this._sageWrap.SetField(post.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());

                // trtReceipt gets "Sales Receipt" and trtReceiptOnAccount gets "Payment On
                // Account"; like today's date on the two date fields, it is passed to SetField
                // along with the transaction.
                string description = type == TransType.trtReceipt ? "Sales Receipt" : "Payment On Account";
                this._sageWrap.SetField(post.Header, "DETAILS", transaction, description);
                this._sageWrap.SetField(post.Header, "BANK_CODE", transaction);

                // True when the customer's CURRENCY byte differs from the wrapper's BaseCurrency;
                // it is computed before posting and handed to each allocation.
                bool isForeignCurrency = this._sageWrap.Read<byte>(customer, "CURRENCY") != this._sageWrap.BaseCurrency;

                // One split line carries the whole receipt. TYPE, DATE and DETAILS are read back
                // from the header and the bank code becomes the nominal code, so the line matches
                // what was just set on the header. Tax code 9 is used with a zero tax amount.
                SplitData item = (SplitData)this._sageWrap.Add(post.Items);
                this._sageWrap.SetField(item, "TYPE", this._sageWrap.Read<byte>(post.Header, "TYPE"));
                this._sageWrap.SetField(item, "NOMINAL_CODE", this._sageWrap.Read<string>(post.Header, "BANK_CODE"));
                this._sageWrap.SetField(item, "TAX_CODE", (short)9);
                this._sageWrap.SetField(item, "NET_AMOUNT", transaction);
                this._sageWrap.SetField(item, "TAX_AMOUNT", 0.0);
                this._sageWrap.SetField(item, "DATE", this._sageWrap.Read<string>(post.Header, "DATE"));
                this._sageWrap.SetField(item, "DETAILS", this._sageWrap.Read<string>(post.Header, "DETAILS"));

                // The header must post successfully before any allocation, because
                // CreateDetailEntry passes this post's PostingNumber to AllocatePayment.
                if (!post.Update())
                {
                    throw new Sage50ImportException("Error whilst updating Receipt.");
                }

                // Allocation children are read at a child level of the iterator; MoveParent
                // returns it to the receipt so the outer Read in CreateTransactions continues with
                // the next receipt.
                if (this._iterator.HasChild("Allocation"))
                {
                    if (this._iterator.MoveChild("Allocation"))
                    {
                        while (this._iterator.Read())
                        {
                            this.CreateDetailEntry(post, this._iterator.Item(), customer as SalesRecord, isForeignCurrency);
                        }
                        this._iterator.MoveParent();
                    }
                }
                // Reached only when the post and every allocation succeed.
                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
            }
            catch (Exception exception)
            {
                // With the receipt types set above, this picks SL_INV_IMP_ERR.
                string errorMessage = type == TransType.trtPurchaseInvoice ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR;
                this._sageWrap.LogError(transaction, exception, errorMessage);
                // HALT rethrows and ends CreateTransactions. DO_NOTHING and ROLLBACK_CONTINUE
                // swallow the error so the next receipt is processed.
                switch (this._errAction)
                {
                    case eTransformErrorAction.TRF_ERROR_HALT_ENTIRE_TRANSFOR:
                        throw;

                    case eTransformErrorAction.TRF_ERROR_DO_NOTHING:
                    case eTransformErrorAction.TRF_ERROR_ROLLBACK_CONTINUE:
                        break;
                }
            }
            finally
            {
                // If an exception was thrown while reading allocations, the current item is an
                // Allocation rather than a Receipt. Moving back to the parent here keeps the outer
                // loop on the top level. After a normal MoveParent the item is already a Receipt,
                // so no move is made.
                if (this._iterator.Item().TransactionId != "Receipt")
                {
                    this._iterator.MoveParent();
                }
                customer = null;
            }
        }

        /// <summary>
        /// Finds the invoice named by the allocation's INV_REF and allocates AMOUNT from its
        /// FIRST_SPLIT against this receipt, dated with the receipt header's DATE. Errors from the
        /// lookup or the allocation reach CreateEntry's catch. Only the audit call is guarded here,
        /// and there both HALT and ROLLBACK_CONTINUE rethrow.
        /// </summary>
        private void CreateDetailEntry(TransactionPost receipt, Transaction transaction, SalesRecord customer, bool isForeignReceipt)
        {
            this._sageWrap.AuditController.OnProcess(this._transformId, transaction);
            HeaderData document = this.FindSalesDocument(customer, transaction.GetValue<string>("INV_REF"));
            int documentLedger = this._sageWrap.Read<int>(document, "FIRST_SPLIT");
            double amount = transaction.GetValue<double>("AMOUNT");
            DateTime date = this._sageWrap.Read<DateTime>(receipt.Header, "DATE");

            receipt.AllocatePayment(documentLedger, receipt.PostingNumber, amount, date);

            try
            {
                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
            }
            catch (Exception exception)
            {
                this._sageWrap.LogError(transaction, exception, Sage50Rsrc.PL_INV_DTL_IMP_ERR);
                switch (this._errAction)
                {
                    case eTransformErrorAction.TRF_ERROR_HALT_ENTIRE_TRANSFOR:
                    case eTransformErrorAction.TRF_ERROR_ROLLBACK_CONTINUE:
                        throw;

                    case eTransformErrorAction.TRF_ERROR_DO_NOTHING:
                        break;
                }
            }
        }

        /// <summary>
        /// Scans the customer's linked documents from the first, comparing INV_REF exactly. It
        /// returns the same link object left positioned on the match, so callers read fields at
        /// that cursor. When no document matches, it throws naming the invoice and the customer's
        /// ACCOUNT_REF.
        /// </summary>
        private HeaderData FindSalesDocument(SalesRecord customer, string invoiceNumber)
        {
            HeaderData link = (HeaderData)customer.Link;
            link.MoveFirst();
            do
            {
                if (this._sageWrap.Read<string>(link, "INV_REF") == invoiceNumber)
                {
                    return link;
                }
            }
            while (link.MoveNext());
            throw new Sage50ImportException(string.Format("Could not find document [{0}] for Customer [{1}].", invoiceNumber, this._sageWrap.Read<string>(customer, "ACCOUNT_REF")));
        }

        /// <summary>
        /// "SA" maps to trtReceiptOnAccount and "SR" to trtReceipt. Any other string is parsed
        /// case-insensitively as an enum name, so "trtreceipt" gives trtReceipt. Null, unknown
        /// names and defined but non-receipt types such as trtPurchaseInvoice all end in the
        /// FormatException.
        /// </summary>
        private TransType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "SA":
                    return TransType.trtReceiptOnAccount;

                case "SR":
                    return TransType.trtReceipt;
            }

            try
            {
                // Duplicate check to ensure value is correct, as this command doesn't check it.
                TransType type = (TransType)Enum.Parse(typeof(TransType), docType, true);
                if (Enum.IsDefined(typeof(TransType), type))
                {
                    if ((type == TransType.trtReceiptOnAccount) || (type == TransType.trtReceipt))
                    {
                        return type;
                    }
                }
            }
            catch (Exception)
            {
            }

            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "TYPE"));
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~SLReceipt()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Runs Dispose(true) and then suppresses the finalizer, so Dispose(false) will not run
        /// again for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing at present; both the finalizer and Dispose route through here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
