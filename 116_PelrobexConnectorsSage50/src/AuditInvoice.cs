/*
 * Posts purchase and sales invoices and credit notes into Sage 50 from transform rows.
 * CreateTransactions checks that the iterator starts on an Invoice row, then hands each top-level
 * row to CreateEntry. CreateEntry builds a TransactionPost header, resolves the account as a
 * supplier or customer, and sends the InvoiceDetail child rows through CreateDetailEntry before
 * calling Update. The iterator is shared state: entry methods move it into child rows and back, so
 * it must be at the invoice level between rows. Initialise must run before CreateTransactions, and
 * each processed and inserted row is reported to the wrapper's AuditController.
 */
namespace Pelrobex.Connectors.Sage50
{
    using System;
    using interop.sage50;
    using Pelrobex.Data.Transform;
    using Pelrobex.Resources;

    internal class AuditInvoice : ISage50Import, IDisposable
    {
        private const string SAGE50_PL_INVOICE = "Invoice";
        private const string SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";
        /// <summary>
        /// Sage workspace taken from the wrapper in Initialise; used to create the TransactionPost
        /// and CurrencyData objects.
        /// </summary>
        private WorkSpace _application;
        /// <summary>
        /// Decides whether a logged error is rethrown; CreateEntry and CreateDetailEntry act on it
        /// differently.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Only stores its arguments; no Sage call happens until CreateTransactions.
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
            // An empty iterator skips both this check and the loop below; a first row with any
            // other TransactionId stops the whole import before anything is posted.
            if (!this._iterator.EOF)
            {
                this._iterator.MoveFirst();
                string transactionId = this._iterator.Item().TransactionId;
                if (transactionId != SAGE50_PL_INVOICE)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE50_PL_INVOICE));
                }
            }
            // Read advances at the current level, so CreateEntry must leave the iterator back at
            // the invoice level for this loop to continue with the next invoice.
            while (this._iterator.Read())
            {
                Transaction transaction = this._iterator.Item();
                this._sageWrap.AuditController.OnProcess(this._transformId, transaction);
                this.CreateEntry(transaction);
            }
        }

        /// <summary>
        /// Nothing to do here, because each invoice is committed by its own Update call inside
        /// CreateEntry.
        /// </summary>
        void ISage50Import.Post()
        {
        }

        /// <summary>
        /// Builds and commits one invoice. Errors are logged and, unless the error action is
        /// RaiseException, swallowed so the next invoice still runs; an invoice that fails before
        /// Update posts nothing.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            sdoRecord headerData = null;
            TransactionPost post = null;
            CurrencyData currencyData = null;
            // PI is used when the row has no set TYPE, and PI also selects the purchase-ledger
            // message in the catch block.
            TransType pI = TransType.PI;
            try
            {
                post = (TransactionPost)this._application.CreateObject("TransactionPost");
                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                {
                    pI = this.TranslateDocumentType(transaction.GetValue("TYPE") as string);
                }
                this._sageWrap.SetField(post.Header, "TYPE", pI);
                string supplierReference = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // Purchase types (PI, PC) look the account up as a supplier, and SI and SC look it
                // up as a customer; either way a missing account ends this invoice with a message
                // naming the reference.
                if ((pI == TransType.PI) || (pI == TransType.PC))
                {
                    headerData = this._sageWrap.GetSupplierByRef(supplierReference) as sdoRecord;
                    if (headerData == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.PL_INVALID_SUPPLIER, supplierReference));
                    }
                }
                else
                {
                    headerData = this._sageWrap.GetCustomerByRef(supplierReference) as sdoRecord;
                    if (headerData == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, supplierReference));
                    }
                }
                currencyData = (CurrencyData)this._application.CreateObject("CurrencyData");
                // The currency record read is the account's CURRENCY value plus one, e.g. an
                // account CURRENCY of 0 reads currency record 1, whose EXCHANGE_RATE becomes the
                // header's FOREIGN_RATE below.
                currencyData.Read(this._sageWrap.Read<byte>(headerData, "CURRENCY") + 1);
                this._sageWrap.SetField(post.Header, "ACCOUNT_REF", supplierReference);
                this._sageWrap.SetField(post.Header, "INV_REF", transaction);
                this._sageWrap.SetField(post.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
                this._sageWrap.SetField(post.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());
                this._sageWrap.SetField(post.Header, "DETAILS", transaction);
                this._sageWrap.SetField(post.Header, "FOREIGN_RATE", transaction, this._sageWrap.Read<decimal>(currencyData, "EXCHANGE_RATE"));
                this._sageWrap.SetField(post.Header, "CURRENCY", transaction, this._sageWrap.Read<byte>(headerData, "CURRENCY"));
                this._sageWrap.SetField(post.Header, "CURRENCY_USED", transaction, this._sageWrap.Read<byte>(headerData, "CURRENCY"));
                // Foreign means the account currency differs from the wrapper's base currency; the
                // flag makes detail lines write FOREIGN_ amount fields.
                bool isForeignInvoice = this._sageWrap.Read<byte>(headerData, "CURRENCY") != this._sageWrap.BaseCurrency;
                // MoveChild puts the shared iterator on this invoice's detail rows, and MoveParent
                // returns it afterwards. If a detail row throws, the finally block does that
                // return instead.
                if (this._iterator.HasChild("InvoiceDetail") && this._iterator.MoveChild("InvoiceDetail"))
                {
                    while (this._iterator.Read())
                    {
                        this.CreateDetailEntry(post, this._iterator.Item(), headerData, isForeignInvoice);
                    }
                    this._iterator.MoveParent();
                }
                // Update commits the header and all splits together; a false result is treated as
                // an error for this invoice.
                if (!post.Update())
                {
                    throw new Sage50ImportException("Error whilst updating Invoice.");
                }
                // The FIRST_SPLIT from the posted header is written back onto the row, but only
                // when the row has that field.
                if (transaction.HasField("FIRST_SPLIT"))
                {
                    transaction.SetFieldValue("FIRST_SPLIT", this._sageWrap.Read<int>(post.Header, "FIRST_SPLIT"), true);
                }
                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
            }
            catch (Exception exception)
            {
                // Only PI selects the purchase-ledger message; PC, SI and SC all log with the
                // sales-ledger one.
                string action = (pI == TransType.PI) ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR;
                this._sageWrap.LogError(transaction, exception, action);
                // Only RaiseException propagates; with any other action the error stays logged and
                // CreateTransactions moves on to the next invoice.
                switch (this._errAction)
                {
                    case eTransformErrorAction.RaiseException:
                        throw;
                }
            }
            finally
            {
                // An exception thrown while on a detail row leaves the iterator at child level,
                // and stepping back to the parent keeps CreateTransactions reading invoices rather
                // than details. On the normal path it is already at the invoice.
                if (this._iterator.Item().TransactionId != "Invoice")
                {
                    this._iterator.MoveParent();
                }
                headerData = null;
            }
        }

        /// <summary>
        /// Adds one split to the pending post for a detail row. It runs inside CreateEntry's try
        /// block, so an error rethrown here also passes through CreateEntry's catch and its error
        /// action.
        /// </summary>
        private void CreateDetailEntry(TransactionPost invoice, Transaction transaction, sdoRecord supplier, bool isForeignInvoice)
        {
            this._sageWrap.AuditController.OnProcess(this._transformId, transaction);
            // Prefix that selects the foreign-currency amount fields on the split; empty for
            // base-currency invoices.
            string fields = isForeignInvoice ? "FOREIGN_" : string.Empty;
            try
            {
                SplitData data = (SplitData)this._sageWrap.Add(invoice.Items);
                // Each split takes the header's document type and, further down, its DATE, so all
                // lines share them.
                this._sageWrap.SetField(data, "TYPE", this._sageWrap.Read<TransType>(invoice.Header, "TYPE"));
                // Nominal code and department are resolved through the wrapper against
                // NominalRecord and DepartmentData, and the account's DEF_NOM_CODE and DEPT_NUMBER
                // fields are passed along with them.
                this._sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", data, "NominalRecord", "ACCOUNT_REF", supplier, "DEF_NOM_CODE");
                this._sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", data, "DepartmentData", "NUMBER", supplier, "DEPT_NUMBER");
                this._sageWrap.SetField(data, "INTERNAL_REF", transaction);
                this._sageWrap.SetField(data, "DETAILS", transaction);
                this._sageWrap.SetField(data, "DATE", this._sageWrap.Read<string>(invoice.Header, "DATE"));
                // A foreign invoice with a set NET_AMOUNT writes it to FOREIGN_NET_AMOUNT;
                // otherwise the row's NET_AMOUNT goes to the base field.
                if (isForeignInvoice && (transaction.HasField("NET_AMOUNT") && transaction.IsFieldSet("NET_AMOUNT")))
                {
                    this._sageWrap.SetField(data, fields + "NET_AMOUNT", transaction.GetValue("NET_AMOUNT"));
                }
                else
                {
                    this._sageWrap.SetField(data, "NET_AMOUNT", transaction);
                }
                // A tax code set on the row must be valid or the line fails; without one, the
                // account's DEF_TAX_CODE is used.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (this._sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        this._sageWrap.SetTaxCodeField(data, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    this._sageWrap.SetField(data, "TAX_CODE", this._sageWrap.Read<int>(supplier, "DEF_TAX_CODE"));
                }
                decimal net = this._sageWrap.Read<decimal>(data, fields + "NET_AMOUNT");
                int taxCode = this._sageWrap.Read<int>(data, "TAX_CODE");
                decimal taxRate = this._sageWrap.GetTaxRateByTaxCodeId(taxCode);
                // Tax is the net amount times the code's percentage rate, rounded to two places
                // with decimal.Round's default banker's rounding; e.g. net 123.45 at rate 20 gives
                // 24.69.
                decimal tax = decimal.Round(net * (taxRate / 100M), 2);
                string field = fields + "TAX_AMOUNT";
                this._sageWrap.SetField(data, field, tax);
                // A TAX_AMOUNT set on the row replaces the computed tax, so the calculation only
                // stands when the row leaves it empty.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    this._sageWrap.SetField(data, field, transaction.GetValue("TAX_AMOUNT"));
                }
                this._sageWrap.AuditController.OnInsert(this._transformId, transaction);
            }
            catch (Exception exception)
            {
                this._sageWrap.LogError(transaction, exception, Sage50Rsrc.PL_INV_DTL_IMP_ERR);
                // RaiseException and LogErrorContinue both rethrow to CreateEntry, which logs
                // again and applies its own rule; AbortAudit returns, and the next detail row is
                // processed.
                switch (this._errAction)
                {
                    case eTransformErrorAction.RaiseException:
                    case eTransformErrorAction.LogErrorContinue:
                        throw;

                    case eTransformErrorAction.AbortAudit:
                        return;
                }
            }
        }

        /// <summary>
        /// Maps a TYPE value to PI, PC, SI or SC. Exact upper-case codes match first, and anything
        /// else goes through a case-insensitive Enum.Parse, so "pc" gives PC.
        /// </summary>
        private TransType TranslateDocumentType(string docType)
        {
            if (docType != null)
            {
                if (docType == "PI")
                {
                    return TransType.PI;
                }
                if (docType == "PC")
                {
                    return TransType.PC;
                }
                if (docType == "SI")
                {
                    return TransType.SI;
                }
                if (docType == "SC")
                {
                    return TransType.SC;
                }
            }
            try
            {
                TransType tType = (TransType) Enum.Parse(typeof(TransType), docType, true);
                if (Enum.IsDefined(typeof(TransType), tType) && (((((tType == TransType.PI) || (tType == TransType.PC)) || (tType == TransType.SI)) || (tType == TransType.SC))))
                {
                    return tType;
                }
            }
            catch (Exception)
            {
            }
            // Reached for null input, for parse failures swallowed above, and for parsed values
            // other than the four accepted types.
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

        ~AuditInvoice()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases nothing, so Dispose and the finalizer both have no effect.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
