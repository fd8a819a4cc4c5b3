/*
 * Imports invoices and credit notes from a TransactionIterator into Sage 50, building one
 * TransactionPost per top-level record. Initialise must run first, because every other member
 * reads the iterator, error action and wrapper it stores. CreateTransactions then checks that the
 * first record is an "Invoice" and hands each top-level record to CreateEntry, which fills the
 * header and adds one split per "InvoiceDetail" child through CreateDetailEntry before calling
 * Update. The TYPE field picks purchase or sales handling, and with it whether the account is
 * looked up as a supplier or a customer. Failures are logged through the wrapper and then rethrown
 * or swallowed according to the configured error action.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using interop.sage50;
using Pelrobex.Connectors.Sage50;

namespace Pelrobex.Connectors.Sage50
{
    //Also used for Credit Notes - TYPE field determines this
    internal class AuditInvoice : ISage50Import, IDisposable
    {
        /// <summary>
        /// TransactionId that every top-level record carries. CreateTransactions rejects a first
        /// record with any other id, and CreateEntry's finally block uses it to tell whether the
        /// iterator was left on a child level.
        /// </summary>
        private const string SAGE50_PL_INVOICE = "Invoice";
        /// <summary>
        /// Name of the child record set whose rows become the invoice's split lines.
        /// </summary>
        private const string SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";

        #region IInport Members
        private string                  _transformId;
        private WorkSpace               _application;
        private eTransformErrorAction   _errAction;
        /// <summary>
        /// Shared cursor: CreateEntry moves it down into the detail rows and back up, so the outer
        /// loop in CreateTransactions depends on it being returned to header level.
        /// </summary>
        private TransactionIterator     _iterator;
        private Sage50APIWrapper        _sageWrap;
        private eERPUpdateOperation     _updateOp;

        #endregion



        #region ISage50Import Members

        void ISage50Import.Initialise(string transformId, TransactionIterator iterator,
                               eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, 
                               Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp= updateOperation;
            _sageWrap = wrapper;

            // Cached workspace, used to create the TransactionPost and CurrencyData objects.
            _application = wrapper.Application;

        }

        void ISage50Import.CreateTransactions()
        {
            // Only the first record's id is checked, and only when the iterator is not already at
            // EOF.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran = _iterator.Item();
                string transId = tran.TransactionId;
                if (transId != SAGE50_PL_INVOICE)
                {
                    throw new Exception(string.Format(Pelrobex.Connectors.Sage50.Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                        transId, SAGE50_PL_INVOICE));
                }
            }

            // Each header is reported to the audit controller before it is processed. CreateEntry
            // handles its own errors, so only the Abort action ends this loop early.
            while (_iterator.Read()) {
                Transaction tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                CreateEntry(tran); 
            }
        }

        void ISage50Import.Post()
        {
        }

        #endregion

        private void CreateEntry(Transaction transaction)
        {
            sdoRecord account = null;
            TransactionPost txnPost = null;
            CurrencyData currency = null;
            // Purchase invoice is the default when TYPE is missing or not set.
            TransType transType = TransType.sdoPI;

            try
            {

                //Setup invoice header
                txnPost = (TransactionPost)_application.CreateObject("TransactionPost");
                

                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                {
                    // An unknown code makes TranslateDocumentType throw a FormatException, which
                    // the catch below logs and then handles according to the error action.
                    transType = TranslateDocumentType(transaction.GetValue("TYPE") as string);
                }
                _sageWrap.SetField(txnPost.Header, "TYPE", transType);

                #region Get customer / supplier

                string accountRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // PI and PC are looked up as suppliers, SI and SC as customers. An unknown account
                // reference raises a Sage50ImportException that names the reference.
                if (transType == TransType.sdoPI || transType == TransType.sdoPC)
                {
                    account = (_sageWrap.GetSupplierByRef(accountRef) as sdoRecord);
                    if (account == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.PL_INVALID_SUPPLIER,
                            accountRef));
                    }
                }
                else
                {
                    account = (_sageWrap.GetCustomerByRef(accountRef) as sdoRecord);
                    if (account == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER,
                            accountRef));
                    }
                }

                #endregion

                currency = (CurrencyData)_application.CreateObject("CurrencyData");
                // The currency record read is the account's CURRENCY value plus one. For example,
                // CURRENCY 2 reads currency record 3.
                currency.Read(_sageWrap.Read<byte>(account, "CURRENCY") + 1);

                _sageWrap.SetField(txnPost.Header, "ACCOUNT_REF", accountRef);
                _sageWrap.SetField(txnPost.Header, "INV_REF", transaction);
                _sageWrap.SetField(txnPost.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(txnPost.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(txnPost.Header, "DATE_DUE", transaction);
                _sageWrap.SetField(txnPost.Header, "DETAILS", transaction);


                #region Foreign Invoice

                // The exchange rate comes from that currency record, and the currency codes come
                // from the account. Each is passed to the wrapper together with the transaction.
                _sageWrap.SetField(txnPost.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currency, "EXCHANGE_RATE"));
                _sageWrap.SetField(txnPost.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(account, "CURRENCY"));
                _sageWrap.SetField(txnPost.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(account, "CURRENCY"));

                // The invoice counts as foreign when the account's currency differs from the
                // wrapper's BaseCurrency. This flag makes the line amounts go to the FOREIGN_
                // fields.
                bool foreignInvoice = !((_sageWrap.Read<byte>(account, "CURRENCY") == _sageWrap.BaseCurrency));

                #endregion

                //Invoice detail lines ...
                if (_iterator.HasChild(SAGE50_PL_INVOICE_DETAIL))
                {
                    // Detail rows are read only if the move to the child level succeeds. Otherwise
                    // the header is posted with no splits added here.
                    if (_iterator.MoveChild(SAGE50_PL_INVOICE_DETAIL))
                    {
                        int detailLine = 0;
                        while (_iterator.Read())
                        {
                            detailLine++;
                            CreateDetailEntry(txnPost, _iterator.Item(), account, foreignInvoice);
                        }
                        // Returns the cursor to header level so the next Read in
                        // CreateTransactions moves to the next invoice.
                        _iterator.MoveParent();
                    }
                }

                // Update posts the header together with all of its splits. A false result becomes
                // an exception, so the record goes through the error handling below.
                if (!txnPost.Update())
                {
                    throw new Sage50ImportException("Error whilst updating Invoice.");
                }

                if (transaction.HasField("FIRST_SPLIT"))
                {
                    // Copies the FIRST_SPLIT number that Sage assigned back into the transaction,
                    // but only when the record defines that field.
                    transaction.SetFieldValue("FIRST_SPLIT", _sageWrap.Read<int>(txnPost.Header,"FIRST_SPLIT"), true);
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

            }
            catch (Exception ex)
            {
                // Only sdoPI selects the purchase message; PC, SI and SC all log the sales
                // message.
                _sageWrap.LogError(transaction, ex, (transType == TransType.sdoPI ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR));
                // Abort rethrows and stops the whole import. RejectRecord and Continue both
                // swallow the error, so the loop moves on to the next header.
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
                // If an exception left the cursor on a detail row, the current item is no longer
                // an Invoice, and MoveParent restores header level.
                if (_iterator.Item().TransactionId != Pelrobex.Connectors.Sage50.AuditInvoice.SAGE50_PL_INVOICE)
                {
                    _iterator.MoveParent();
                }
                account = null;
            }
        }
        /// <summary>
        /// Adds one split to the invoice and fills it from a detail row. The supplier parameter
        /// holds whichever account CreateEntry found, customer or supplier, and its DEF_NOM_CODE,
        /// DEPT_NUMBER and DEF_TAX_CODE fields are handed to the wrapper for the nominal,
        /// department and tax code.
        /// </summary>
        private void CreateDetailEntry(TransactionPost invoice, Transaction transaction, sdoRecord supplier, bool isForeignInvoice)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            // Prefix that switches the amount fields to FOREIGN_NET_AMOUNT and FOREIGN_TAX_AMOUNT.
            string foreignPrefix = isForeignInvoice ? "FOREIGN_" : String.Empty;

            try
            {
                //New detail line
                SplitData data = (SplitData)_sageWrap.Add(invoice.Items);
                // The split's TYPE is copied from the header so that every line matches the
                // document type.
                _sageWrap.SetField(data, "TYPE", _sageWrap.Read<TransType>(invoice.Header, "TYPE"));

                _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", data, "NominalRecord", "ACCOUNT_REF", supplier, "DEF_NOM_CODE");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", data, "DepartmentData", "NUMBER", supplier, "DEPT_NUMBER");
                _sageWrap.SetProject(data, "Project", transaction);
                _sageWrap.SetProjectCostCode(data, "CostCode", transaction);
                _sageWrap.SetField(data, "INTERNAL_REF", transaction);
                _sageWrap.SetField(data, "EXTRA_REF", transaction);
                _sageWrap.SetField(data, "DETAILS", transaction);
                // The line date is read back from the header, so every line carries the invoice's
                // date.
                _sageWrap.SetField(data, "DATE", _sageWrap.Read<string>(invoice.Header, "DATE"));


                #region Foreign Field Mappings
                // For a foreign invoice with NET_AMOUNT set, the raw value goes into
                // FOREIGN_NET_AMOUNT. Otherwise the transaction's NET_AMOUNT is mapped to
                // NET_AMOUNT.
                if (isForeignInvoice && transaction.HasField("NET_AMOUNT") && transaction.IsFieldSet("NET_AMOUNT"))
                {
                    _sageWrap.SetField(data, foreignPrefix + "NET_AMOUNT", transaction.GetValue("NET_AMOUNT"));
                }
                else
                {
                    _sageWrap.SetField(data, "NET_AMOUNT", transaction);
                }


                #region Work out Tax Code to use

                // An explicit tax code must pass the wrapper's lookup or the line is rejected;
                // when none is given, the account's DEF_TAX_CODE is used.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    //Validate Tax Code Lookup
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(data, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                            "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    _sageWrap.SetField(data, "TAX_CODE", _sageWrap.Read<int>(supplier, "DEF_TAX_CODE"));
                }

                // Net and tax code are read back from the split, so the tax below is based on the
                // values as stored.
                decimal net = _sageWrap.Read<decimal>(data, foreignPrefix + "NET_AMOUNT");
                int taxCode = _sageWrap.Read<int>(data, "TAX_CODE");

                decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCode);
                // Worked example: net 100.00 at rate 20 gives 20.00, and net 33.33 at rate 17.5
                // gives 5.83275, which rounds to 5.83. decimal.Round uses banker's rounding, so
                // 0.125 becomes 0.12.
                decimal tax = decimal.Round(net * (taxRate / 100), 2);

                string foreignTaxField = foreignPrefix + "TAX_AMOUNT";

                _sageWrap.SetField(data, foreignTaxField, tax);

                // A supplied TAX_AMOUNT overwrites the computed tax in the same field.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(data, foreignTaxField, transaction.GetValue("TAX_AMOUNT"));
                }


                #endregion

                #endregion

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.PL_INV_DTL_IMP_ERR);
                // Abort and Continue rethrow, so the header's catch logs the error again and
                // applies the action to the whole invoice. RejectRecord drops only this line, and
                // the header continues.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        throw;
                }
            }
        }
        /// <summary>
        /// "PI", "PC", "SI" and "SC" map directly. Anything else is parsed as a TransType name,
        /// ignoring case, so "SDOSC" gives sdoSC. Other TransType members, unknown text and null
        /// all end in the FormatException below, because a null makes Enum.Parse throw, which is
        /// caught.
        /// </summary>
        private TransType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "PI":
                    return TransType.sdoPI;
                case "PC":
                    return TransType.sdoPC;
                case "SI":
                    return TransType.sdoSI;
                case "SC":
                    return TransType.sdoSC;
            }
            try
            {
                //If document type is a direct map (E.g. sdoPI, sdoPC) then return it
                TransType trans = (TransType)Enum.Parse(typeof(TransType), docType, true);
                if (Enum.IsDefined(typeof(TransType), trans) && (trans == TransType.sdoPI ||
                                trans == TransType.sdoPC ||
                                trans == TransType.sdoSI ||
                                trans == TransType.sdoSC))
                {
                    return trans;
                }
            }
            catch (System.Exception) { }

            throw new System.FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "TYPE"));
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
        /// The finalizer and Dispose both route through Dispose(bool), which releases nothing here.
        /// </summary>
        ~AuditInvoice()
        {
            Dispose(false);
        }

        /// <summary>
        /// Implementation of IDisposable. Uses the standard dispose pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {

            }
        }
    }

}
