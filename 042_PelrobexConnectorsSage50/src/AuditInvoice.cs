/*
 * Posts supplier and customer invoices and credit notes into Sage 50, building one TransactionPost
 * for each header row and one split for each "InvoiceDetail" child row. CreateTransactions
 * requires the first row to be an "Invoice" entry and then hands each header to CreateEntry.
 * CreateEntry resolves the account and its currency, fills the header, moves the shared iterator
 * into the child rows for CreateDetailEntry, saves with Update and copies the generated
 * FIRST_SPLIT back. Both levels report to the audit controller before and after their work, and
 * the error action decides which failures are rethrown.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using sage = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Initialise must be called before CreateTransactions, because it sets every field. The
    /// iterator's position is shared state that CreateEntry and CreateDetailEntry both move.
    /// </summary>
    internal class AuditInvoice : ISage50Import, IDisposable
    {
        #region Constants

        #region Constants : Integer

        #endregion

        #region Constants : String

        const string SAGE50_PL_INVOICE = "Invoice";
        const string SAGE50_PL_INVOICE_DETAIL = "InvoiceDetail";

        #endregion

        #endregion

        #region Fields

        sage.WorkSpace _application;
        eTransformErrorAction _errAction;
        TransactionIterator _iterator;
        Sage50APIWrapper _sageWrap;
        string _transformId;
        eERPUpdateOperation _updateOp;

        #endregion

        #region Methods

        #region Public Methods

        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        void ISage50Import.CreateTransactions()
        {
            // An empty iterator imports nothing and raises no error.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string tranId = _iterator.Item().TransactionId;
                if (tranId != SAGE50_PL_INVOICE)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE50_PL_INVOICE));
                }

                while (_iterator.Read())
                {
                    Transaction tran = _iterator.Item();
                    _sageWrap.AuditController.OnProcess(_transformId, tran);
                    CreateEntry(tran);
                }
            }
        }

        void ISage50Import.Post() { }

        #endregion

        #region Private Methods

        /// <summary>
        /// Any failure inside this method leaves the invoice unposted, because Update is never
        /// reached. That includes a detail line rethrown by CreateDetailEntry.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            sage.sdoRecord supplier = null;
            sage.TransactionPost inv = null;
            sage.CurrencyData currency = null;
          
            // Defaults to a purchase invoice when TYPE is missing or unset.
            sage.TransType transType = sage.TransType.sdoPI;
            try
            {
                inv = (sage.TransactionPost)_application.CreateObject("TransactionPost");
                if (transaction.HasField("TYPE") && transaction.IsFieldSet("TYPE"))
                {
                    transType = TranslateDocumentType(transaction.GetValue("TYPE") as string);
                }
                _sageWrap.SetField(inv.Header, "TYPE",transType );
                string supplierRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // PI and PC look the account up as a supplier. SI and SC, the only other results
                // TranslateDocumentType can return, look it up as a customer.
                if (transType == sage.TransType.sdoPI || transType == sage.TransType.sdoPC)
                {
                    supplier = _sageWrap.GetSupplierByRef(supplierRef) as sage.sdoRecord;
                    if (supplier == null)                    
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.PL_INVALID_SUPPLIER, supplierRef));                       
                }
                else // customer
                {
                    supplier = _sageWrap.GetCustomerByRef(supplierRef) as sage.sdoRecord;
                    if (supplier == null)
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, supplierRef));
                }

                currency = (sage.CurrencyData)_application.CreateObject("CurrencyData");
                // The account's CURRENCY is read as a byte and the currency record one above it is
                // loaded, so a CURRENCY of 0 reads record 1. PLSupplier stores currencies the same
                // way, subtracting one from the imported number.
                currency.Read(_sageWrap.Read<byte>(supplier, "CURRENCY") + 1);

                _sageWrap.SetField(inv.Header, "ACCOUNT_REF", supplierRef);
                _sageWrap.SetField(inv.Header, "INV_REF", transaction);
                _sageWrap.SetField(inv.Header, "DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(inv.Header, "POSTED_DATE", transaction, DateTime.Today.ToLongDateString());
                _sageWrap.SetField(inv.Header, "DATE_DUE", transaction);
                _sageWrap.SetField(inv.Header, "DETAILS", transaction);
                // The currency record's EXCHANGE_RATE and the account's CURRENCY are the values
                // passed together with the row for these fields.
                _sageWrap.SetField(inv.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currency, "EXCHANGE_RATE"));
                _sageWrap.SetField(inv.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(supplier, "CURRENCY"));
                _sageWrap.SetField(inv.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(supplier, "CURRENCY"));
               
                // An invoice counts as foreign when the account's currency differs from the
                // wrapper's base currency. In that case CreateDetailEntry writes its amounts to
                // the FOREIGN_ fields.
                bool isForeignInvoice = _sageWrap.Read<byte>(supplier, "CURRENCY") != _sageWrap.BaseCurrency;

                if (_iterator.HasChild(SAGE50_PL_INVOICE_DETAIL))
                {
                    // Detail rows are read at the child level. MoveParent then returns the
                    // iterator to the header level, so the outer Read loop continues with the next
                    // invoice.
                    if (_iterator.MoveChild(SAGE50_PL_INVOICE_DETAIL))
                    {
                        int itemCount = 0;
                        while (_iterator.Read())
                        {
                            ++itemCount;
                            CreateDetailEntry(inv, _iterator.Item(), supplier, isForeignInvoice);
                        }
                        _iterator.MoveParent();
                    }
                }

                // Header and splits are saved together in one Update. A false result becomes an
                // exception, which the catch below handles.
                if (!inv.Update())
                    throw new Sage50ImportException("Error whilst updating Invoice.");

                // Writes the FIRST_SPLIT number that Sage assigned during Update back into the
                // row, but only when the row carries that field.
                if (transaction.HasField("FIRST_SPLIT"))
                    transaction.SetFieldValue("FIRST_SPLIT", _sageWrap.Read<int>(inv.Header, "FIRST_SPLIT"), true);
        
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                string errString = transType == sage.TransType.sdoPI ? Sage50Rsrc.PL_INV_IMP_ERR : Sage50Rsrc.SL_INV_IMP_ERR;
                _sageWrap.LogError(transaction, ex, errString);

                // StopTransform rethrows and ends the run. Every other action logs, drops this
                // invoice and lets CreateTransactions move on to the next header.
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
                // If an exception escaped while the iterator was on a detail row, the skipped
                // MoveParent runs here instead. Without it, the header loop would go on reading
                // child rows.
                if (_iterator.Item().TransactionId != SAGE50_PL_INVOICE)
                    _iterator.MoveParent();

                supplier = null;
            }
        }

        /// <summary>
        /// Adds one split to the invoice for a detail row. The net and tax amounts go into FOREIGN_
        /// fields when isForeignInvoice is set. The tax amount is computed from the net and the tax
        /// code's rate, unless the row gives TAX_AMOUNT explicitly.
        /// </summary>
        private void CreateDetailEntry(sage.TransactionPost invoice, Transaction transaction, sage.sdoRecord supplier, bool isForeignInvoice)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            string foreignPrefix = isForeignInvoice ? "FOREIGN_" : string.Empty;
            
            try
            {
                sage.SplitData invoiceData = (sage.SplitData)_sageWrap.Add(invoice.Items);
                // Copies the header's TYPE so that split and header agree. NOMINAL_CODE and
                // DEPT_NUMBER are resolved through their lookup records, with the account's
                // DEF_NOM_CODE and DEPT_NUMBER fields passed alongside.
                _sageWrap.SetField(invoiceData, "TYPE", _sageWrap.Read<sage.TransType>(invoice.Header, "TYPE"));
                _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", invoiceData, "NominalRecord", "ACCOUNT_REF", supplier, "DEF_NOM_CODE");
                _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", invoiceData, "DepartmentData", "NUMBER", supplier, "DEPT_NUMBER");
                _sageWrap.SetProject(invoiceData, "Project", transaction);
                _sageWrap.SetProjectCostCode(invoiceData, "CostCode", transaction);
                _sageWrap.SetField(invoiceData, "INTERNAL_REF", transaction );
                _sageWrap.SetField(invoiceData, "EXTRA_REF", transaction);
                _sageWrap.SetField(invoiceData, "DETAILS", transaction);
                _sageWrap.SetField(invoiceData, "DATE", _sageWrap.Read<string>(invoice.Header, "DATE"));
                
                if (isForeignInvoice)
                {
                    // With a foreign account and a set NET_AMOUNT, the value goes into
                    // FOREIGN_NET_AMOUNT. Otherwise the plain NET_AMOUNT field is filled from the
                    // row.
                    if (transaction.HasField("NET_AMOUNT") && transaction.IsFieldSet("NET_AMOUNT"))
                        _sageWrap.SetField(invoiceData, foreignPrefix + "NET_AMOUNT", transaction.GetValue("NET_AMOUNT"));
                    else
                        _sageWrap.SetField(invoiceData, "NET_AMOUNT", transaction);
                }
                else
                {
                    _sageWrap.SetField(invoiceData, "NET_AMOUNT", transaction);                    
                }

                // A set TAX_CODE must pass HasValidTaxCode, or the line fails. A missing or unset
                // code takes the account's DEF_TAX_CODE.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(invoiceData, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    _sageWrap.SetField(invoiceData, "TAX_CODE",_sageWrap.Read<int>(supplier,"DEF_TAX_CODE"));     
                }

                // The net is read back from the split, so it reflects whichever field was written
                // above. Example: a net of 33.33 at rate 17.5 gives 5.83275, stored as 5.83.
                // decimal.Round rounds midpoints to even, so 2.50 at 5 gives 0.125 and stores
                // 0.12.
                decimal net = _sageWrap.Read<decimal>(invoiceData, foreignPrefix + "NET_AMOUNT");
                int taxCodeId = _sageWrap.Read<int>(invoiceData, "TAX_CODE");
                decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                decimal taxAmount = decimal.Round(net * (taxRate / 100), 2);
                string taxAmtStr = foreignPrefix + "TAX_AMOUNT";
                _sageWrap.SetField(invoiceData, taxAmtStr, taxAmount);

                // An explicit TAX_AMOUNT overwrites the computed value in the same field.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(invoiceData, taxAmtStr, transaction.GetValue("TAX_AMOUNT"));
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.PL_INV_DTL_IMP_ERR);

                // Both StopTransform and ContinueProcess rethrow, so the error reaches the catch
                // in CreateEntry and the invoice is not posted. Only Skip, or any other action,
                // drops just this line and keeps building the invoice without it.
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
        /// Maps the row's TYPE to one of four transaction types. The two-letter codes match
        /// exactly. Anything else is parsed case-insensitively as an enum name, such as "sdoSC",
        /// and accepted only if it is one of the same four. Null, unknown names and other enum
        /// members all end in a FormatException.
        /// </summary>
        private sage.TransType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "PI":
                    return sage.TransType.sdoPI;
                case "PC":
                    return sage.TransType.sdoPC;
                case "SI":
                    return sage.TransType.sdoSI;
                case "SC":
                    return sage.TransType.sdoSC;

                default :
                {
                    try
                    {
                        // Enum.Parse also accepts numeric strings. A number gets through only if
                        // it equals one of the four accepted types.
                        sage.TransType transactType = (sage.TransType) Enum.Parse(typeof (sage.TransType), docType, true);
                        if (Enum.IsDefined(typeof (sage.TransType), transactType) == true)
                        {
                            if (transactType == sage.TransType.sdoPI || transactType == sage.TransType.sdoPC ||
                                transactType == sage.TransType.sdoSI || transactType == sage.TransType.sdoSC)
                            {
                                return transactType;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                    
                    
                    break;
                }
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

        #region Destructors

        ~AuditInvoice()
        {
            Dispose(false);
        }

        #endregion

        #region Implement IDisposable

        /// <summary>
        /// Dispose(bool) releases nothing here, and the wrapper passed to Initialise is not
        /// disposed by this class.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #endregion
        #endregion
    }
}
