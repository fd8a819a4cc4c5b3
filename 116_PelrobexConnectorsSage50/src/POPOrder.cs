/*
 * Imports purchase orders into Sage 50 from a TransactionIterator of order transactions.
 * CreateTransactions checks the first record's type and calls CreateEntry for each top-level
 * record. CreateEntry fills a PopPost header from the transaction and the supplier record, steps
 * the iterator into the order's detail children so CreateDetailEntry can add one priced and taxed
 * PopItem per line, and then saves everything with one Update. Initialise must run first, because
 * it stores the iterator, wrapper and workspace that every other method uses. A failure is logged,
 * then either rethrown or swallowed according to the error action.
 */
using System;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// One instance works on one iterator, and the state stored by Initialise is not reset between
    /// orders, so the iterator position is shared by all methods and has to be restored after each
    /// order.
    /// </summary>
    class POPOrder : ISage50Import, IDisposable
    {
        #region Local Constants
        /// <summary>
        /// TransactionId that the first record must carry; the finally block of CreateEntry also
        /// compares against it to tell whether the iterator was left on a child line.
        /// </summary>
        private const string SAGE50_SOP_ORDER = "POPOrder";
        /// <summary>
        /// Name of the child collection under an order that holds its line records, used both to
        /// test for and to move into the children.
        /// </summary>
        private const string SAGE50_SOP_ORDER_DETAIL = "POPOrderDetail";
        #endregion
        #region Member Variables
        private Sage50APIWrapper _sageWrap;
        private WorkSpace _application;
        private string _transformId;
        private TransactionIterator _iterator;
        /// <summary>
        /// Decides whether a failed order or line is rethrown or only logged; CreateEntry and
        /// CreateDetailEntry treat the values differently.
        /// </summary>
        private eTransformErrorAction _errAction;
        private eERPUpdateOperation _updateOp;
        #endregion

        #region ISage50Import Interface Implementation
        /// <summary>
        /// Only stores references; nothing is validated here, and wrapper.Application supplies the
        /// workspace that CreateEntry uses for every CreateObject call.
        /// </summary>
        public void Initialise(string transformId, 
                               TransactionIterator iterator, 
                               eERPUpdateOperation updateOperation,
                               eTransformErrorAction errorAction,
                               Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// An empty iterator (EOF) does nothing. Otherwise the iterator is rewound, and only the
        /// first record's type is checked before all records are processed.
        /// </summary>
        public void CreateTransactions()
        {
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string docType = _iterator.Item().TransactionId;
                if (docType != SAGE50_SOP_ORDER)
                {
                    throw new Exception(
                        string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                                      docType,
                                      SAGE50_SOP_ORDER));
                }
                // The current item is handled before the first Read, so Read moves to the next
                // sibling and returns false after the last one; if CreateEntry rethrows, the loop
                // stops at that order.
                do
                {
                    Transaction transaction = _iterator.Item();
                    _sageWrap.AuditController.OnProcess(_transformId, transaction);
                    CreateEntry(transaction);
                }
                while (_iterator.Read());
            }
        }

        public void Post()
        {
        }
        #endregion

        #region Record Creation
        /// <summary>
        /// Builds and saves one order; it leaves the iterator on the order record so the caller's
        /// Read can move to the next sibling.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            PurchaseRecord supplier = null;
            PopPost invoice = null;
            CurrencyData cd = null;
            SDOFile setupData = null;

            try
            {
                setupData = (SDOFile)_application.CreateObject("SetupData");
                // The account reference is null when the field is absent or not a string; a
                // supplier that isn't found raises Sage50ImportException, which the catch below
                // logs and handles per _errAction.
                string accountRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                supplier = _sageWrap.GetSupplierByRef(accountRef);
                if (supplier == null)
                {
                    throw new Sage50ImportException(
                        string.Format(
                            Sage50Rsrc.PL_INVALID_SUPPLIER,
                            accountRef));
                }
                sdoRecord supRecord = supplier as sdoRecord;

                cd = (CurrencyData)_application.CreateObject("CurrencyData");
                // Loads the currency record at the supplier's CURRENCY value plus one, for example
                // supplier CURRENCY 0 reads record 1, and its EXCHANGE_RATE then becomes
                // FOREIGN_RATE.
                cd.Read(_sageWrap.Read<Byte>(supRecord, "CURRENCY") + (byte)1);

                invoice = (PopPost)_application.CreateObject("PopPost");
                _sageWrap.SetField(invoice.Header, "ACCOUNT_REF", accountRef);
                // These overloads pass the supplier record as a second source for the same header
                // field, alongside the transaction.
                _sageWrap.SetField(invoice.Header, "NAME", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "ADDRESS_1", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "ADDRESS_2", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "ADDRESS_3", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "ADDRESS_4", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "ADDRESS_5", transaction, supRecord);
                // The date value supplied with the transaction is today's date, formatted as a
                // long date string.
                _sageWrap.SetField(invoice.Header, "ORDER_DATE", transaction, DateTime.Now.Date.ToLongDateString());
                _sageWrap.SetField(invoice.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<Decimal>(cd, "EXCHANGE_RATE"));
                _sageWrap.SetField(invoice.Header, "CURRENCY", transaction, _sageWrap.Read<Byte>(supRecord, "CURRENCY"));
                _sageWrap.SetField(invoice.Header, "CURRENCY_USED", transaction, _sageWrap.Read<Byte>(supRecord, "CURRENCY"));

                // The delivery block is chosen as a whole: if DELIVERY_NAME is present and set,
                // all six delivery fields come from the transaction, even address lines it leaves
                // unset; otherwise all six come from the supplier, whose name field is DEL_NAME.
                if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
                {
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", _sageWrap.Read<string>(supRecord, "DEL_NAME"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(supRecord, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(supRecord, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(supRecord, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(supRecord, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(supRecord, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(invoice.Header, "SUPP_ORDER_NUMBER", transaction);
                // The supplier-side source is named TELEPHONE, not SUPP_TEL_NUMBER, so the extra
                // argument maps between the two names.
                _sageWrap.SetField(invoice.Header, "SUPP_TEL_NUMBER", transaction, supRecord, "TELEPHONE");
                _sageWrap.SetField(invoice.Header, "CONTACT_NAME", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "TAKEN_BY", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_1", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_2", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_3", transaction);
                _sageWrap.SetField(invoice.Header, "CARR_NET", transaction);
                // The carriage tax code is stored first and then read back, so the rate lookup
                // uses the id actually held on the header.
                _sageWrap.SetTaxCodeField(invoice.Header, "CARR_TAX_CODE", transaction);

                Int32 taxCodeId = _sageWrap.Read<Int32>(invoice.Header, "CARR_TAX_CODE");
                Decimal tradingTaxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                // Carriage tax is the net amount times the rate percent, rounded to two places;
                // for example, a CARR_NET of 10.30 at a rate of 17.5 gives 1.8025, which rounds to
                // 1.80.
                Decimal tradingTaxAmount = Decimal.Round(_sageWrap.Read<Decimal>(invoice.Header, "CARR_NET") * (tradingTaxRate / 100), 2);

                _sageWrap.SetField(invoice.Header, "CARR_TAX", tradingTaxAmount);
                _sageWrap.SetField(invoice.Header, "CARR_TAX", transaction);
                // COURIER is matched against the NAME field of CourierWWWData records, with no
                // fallback record or default field.
                _sageWrap.SetFieldForeignKeyObject(transaction,
                                                   "COURIER",
                                                   invoice.Header,
                                                   "CourierWWWData",
                                                   "NAME",
                                                   null,
                                                   string.Empty);
                // The carriage nominal code and department default to the purchase carriage
                // settings in SetupData.
                _sageWrap.SetField(invoice.Header, "CARR_NOM_CODE", transaction, setupData, "PURCHASE_CARR_NOMINAL");
                _sageWrap.SetField(invoice.Header, "CARR_DEPT_NUMBER", transaction, setupData, "PURCHASE_CARR_DEPT");
                _sageWrap.SetField(invoice.Header, "CONSIGNMENT_REF", transaction);
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DISC_RATE", transaction, supRecord);
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DUE_DAYS", transaction, supRecord);

                // Both checks are needed before reading lines. After MoveChild, each Read advances
                // to the next line, and MoveParent returns the iterator to the order so the outer
                // loop's Read continues on sibling orders.
                if(_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL) && _iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
                {
                    int itemNo = 0;
                    while (_iterator.Read())
                    {
                        itemNo++;
                        // The supplier record is passed through because service lines take their
                        // nominal code, department and tax code from it, and every line falls back
                        // to its discount rate.
                        CreateDetailEntry(invoice, _iterator.Item(), supplier as sdoRecord);
                    }
                    _iterator.MoveParent();
                }

                // Update saves the header and all added lines together; a false result becomes an
                // exception and the order is not audited as inserted.
                if(!invoice.Update())
                {
                    throw new Sage50ImportException(Sage50Rsrc.POP_ORD_UPDATE_ERR);
                }
 
                // The order number is only known after Update, so it is written back to the
                // transaction when the field exists, with updateTransaction set.
                if(transaction.HasField("ORDER_NUMBER"))
                {
                    transaction.SetFieldValue("ORDER_NUMBER", _sageWrap.Read<Int32>(invoice.Header, "ORDER_NUMBER"), updateTransaction: true);
                }
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                // Only throwException rethrows. Every other action, including a skipTransaction
                // rethrow coming up from a line, is swallowed here, so that order is dropped
                // without Update and the loop goes on to the next order.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.POP_ORD_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.throwException:
                        throw;
                }
            }
            finally
            {
                // If an exception left the iterator on a detail line, the current item's
                // TransactionId is the line type, so MoveParent puts the iterator back on the
                // order before the caller's Read.
                if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
                {
                    _iterator.MoveParent();
                }
                supplier = null;
                setupData = null;
            }
        }

        /// <summary>
        /// Adds one line to the unsaved order; the item is added to order.Items before any of its
        /// fields are validated.
        /// </summary>
        private void CreateDetailEntry(PopPost order, Transaction transaction, sdoRecord supplier)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            try
            {
                PopItem invoiceItem = (PopItem)_sageWrap.Add(order.Items);

                // SERVICE_FLAG is mapped through InvoiceItemType only when it is a non-empty
                // string; otherwise the item keeps whatever value it already has.
                if (!string.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string))
                {
                    _sageWrap.SetFieldByEnumeratedType(invoiceItem,
                                                       "SERVICE_FLAG",
                                                       transaction,
                                                       typeof(InvoiceItemType));
                }
                string serviceFlag = _sageWrap.Read<string>(invoiceItem, "SERVICE_FLAG");

                // The stock code is empty when the field is absent or unset. The literal "S3"
                // selects the service branch, "M" selects the comment branch, and any other value,
                // including empty, must match a stock record.
                string stockCode = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE"))
                    ? transaction.GetValue<String>("STOCK_CODE")
                    : String.Empty;
                bool isServiceItem = (stockCode == "S3");
                bool isCommentLine = (stockCode == "M");

                StockRecord stock = null;

                // A comment line gets only its code, description and comments, and it is audited
                // and returned before any pricing, nominal or tax logic runs.
                if (isCommentLine)
                {
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    return;
                }
                else if (isServiceItem)
                {
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                }
                else
                {
                    // STOCK_CODE is checked against StockRecord, and the record is then loaded
                    // because it supplies the defaults below; an unknown code, such as an empty
                    // one, throws.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", invoiceItem,
                                                       "StockRecord", "STOCK_CODE", null, string.Empty);
                    stock = _sageWrap.GetStockCodeByRef(stockCode);
                    if(stock == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));
                    }

                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction, _sageWrap.Read<string>(stock, "DESCRIPTION"));
                    _sageWrap.SetField(invoiceItem, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stock, "UNIT_OF_SALE"));
                }

                _sageWrap.SetField(invoiceItem, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(invoiceItem, "TEXT", transaction);
                _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);

                // Service lines default their nominal code and department to the supplier's
                // DEF_NOM_CODE and DEPT_NUMBER, while stock lines take them from the stock record.
                if (isServiceItem)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", invoiceItem,
                                                       "NominalRecord", "ACCOUNT_REF", supplier,
                                                       "DEF_NOM_CODE");
                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", invoiceItem,
                                                       "NominalRecord", "ACCOUNT_REF", supplier,
                                                       "DEPT_NUMBER");
                }
                else
                {
                    _sageWrap.SetField(invoiceItem, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stock, "NOMINAL_CODE"));
                    _sageWrap.SetField(invoiceItem, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stock, "DEPT_NUMBER"));
                }

                _sageWrap.SetField(invoiceItem, "QTY_ORDER", transaction);
                // The supplier reference for pricing comes from the line's PURCHASE_REF, or else
                // from the stock record; if neither gives one, the line fails before any price is
                // set.
                string purchase_ref = string.Empty;
                if (transaction.HasField("PURCHASE_REF") && transaction.IsFieldSet("PURCHASE_REF"))
                {
                    purchase_ref = transaction.GetValue<string>("PURCHASE_REF");
                }
                else
                {
                    purchase_ref =  _sageWrap.Read<string>(stock, "PURCHASE_REF");
                }
                if (string.IsNullOrEmpty(purchase_ref))
                {
                    throw new System.ArgumentException("Supplier not defined and no supplier set for product.");
                }
                // The price is looked up from the stock code stored on the item and the supplier
                // reference.
                _sageWrap.SetField(invoiceItem, "UNIT_PRICE", transaction,
                                   _sageWrap.DetermineSupplierPrice(_sageWrap.Read<string>(invoiceItem, "STOCK_CODE"),
                                                                    purchase_ref));
                _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", transaction);
                Decimal supplierDiscount = _sageWrap.Read<Decimal>(supplier, "DISCOUNT_RATE");
                Decimal discountRate = _sageWrap.Read<Decimal>(invoiceItem, "DISCOUNT_RATE");

                // A line discount rate of zero falls back to the supplier's DISCOUNT_RATE, so a
                // line cannot override a supplier discount to zero through the rate alone.
                discountRate = (discountRate == Decimal.Zero) ? supplierDiscount : discountRate;

                Decimal quantity = _sageWrap.Read<Decimal>(invoiceItem, "QTY_ORDER");
                Decimal unitPrice = _sageWrap.Read<Decimal>(invoiceItem, "UNIT_PRICE");

                // For example, a quantity of 3 at 12.50 with a rate of 10 gives a gross of 37.50
                // and a discount of 3.75.
                Decimal discountAmount = Decimal.Round((quantity * unitPrice) * (discountRate / 100), 2);

                // An explicit DISCOUNT_AMOUNT overrides the rate, and the rate is recomputed from
                // it: 3.75 on a gross of 37.50 gives 10. The zero-gross check prevents a division
                // by zero, and a string that fails TryParse leaves both the amount and the rate at
                // 0.
                if((quantity * unitPrice) != Decimal.Zero
                   && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {
                    string discAmount = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;
                    if(!string.IsNullOrEmpty(discAmount))
                    {
                        Decimal.TryParse(discAmount, out discountAmount);
                        discountRate = (discountAmount / ((quantity*unitPrice))) * 100;
                        _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", discountRate);
                    }
                }

                // Net is gross less discount, so 37.50 minus 3.75 gives 33.75, and the same value
                // is stored as both NET_AMOUNT and FULL_NET_AMOUNT.
                Decimal netAmount = (quantity * unitPrice) - discountAmount;

                _sageWrap.SetField(invoiceItem, "DISCOUNT_AMOUNT", discountAmount);
                _sageWrap.SetField(invoiceItem, "NET_AMOUNT", netAmount);
                _sageWrap.SetField(invoiceItem, "FULL_NET_AMOUNT", netAmount);

                // An explicit tax code must be valid or the line fails. Without one, service lines
                // use the supplier's DEF_TAX_CODE and other lines use the stock record's TAX_CODE.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(invoiceItem, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(
                            string.Format(
                                Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, 
                                "TAX_CODE",
                                transaction.GetValueNullReturn("TAX_CODE")
                                ));
                    }
                }
                else
                {
                    if(isServiceItem)
                    {
                        _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(supplier, "DEF_TAX_CODE"));
                    }
                    else
                    {
                        _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(stock, "TAX_CODE"));
                    }
                }

                int tcID = _sageWrap.Read<int>(invoiceItem, "TAX_CODE");
                Decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(tcID);
                _sageWrap.SetField(invoiceItem, "TAX_RATE", taxRate);

                // Tax is net times rate percent, rounded to two places; for example, 33.75 at a
                // rate of 20 gives 6.75.
                Decimal taxableAmount = Decimal.Round(netAmount * (taxRate / 100), 2);

                _sageWrap.SetField(invoiceItem, "TAX_FLAG", 1);
                _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", taxableAmount);

                // An explicit TAX_AMOUNT replaces the computed tax, while TAX_RATE stays as looked
                // up.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", transaction);
                }
                _sageWrap.SetField(invoiceItem, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(invoiceItem, "EXT_ORDER_LINE_REF", transaction);
                _sageWrap.SetField(invoiceItem, "JOB_REFERENCE", transaction);
                _sageWrap.SetField(invoiceItem, "DUE_DATE", transaction);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                // throwException and skipTransaction both rethrow to CreateEntry, which then drops
                // the whole order; any other action logs the error and continues with the next
                // line.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.POP_ORD_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.throwException:
                    case eTransformErrorAction.skipTransaction:
                        throw;
                }
            }
        }
        #endregion
        #region Dispose Pattern
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        ~POPOrder()
        {
            // do not re-create Dispose clean-up code here 
            // calling Dispose(false) is optimal for readability and maintainability.
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources 
            Dispose(true);

            // Telling the garbage collector not to call the finalizer 
            //  since all the resources have been released. 
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Holds no cleanup; both Dispose and the finalizer route here, so any resource this class
        /// comes to own would be released in this method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion
    }
}
