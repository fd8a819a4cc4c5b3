/*
 * Imports purchase orders into Sage50. For each top-level transaction from the iterator it looks
 * up the supplier and builds a PopPost header from transaction values, with supplier and setup
 * records as alternate sources. It then walks the child detail transactions, adding one PopItem
 * per line, calls Update and writes the assigned order number back into the transaction.
 * Initialise must run before CreateTransactions, because it stores the iterator, wrapper,
 * workspace and error action that every later step reads. Each failure is logged per transaction,
 * and the error action decides whether it propagates or the import moves on.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Class to import purchase orders using the Sage50 API
    /// </summary>
    internal class POPOrder : ISage50Import, IDisposable
    {
        /// <summary>
        /// The entry name used by Sage50
        /// </summary>
        private const string SAGE50_SOP_ORDER = "POPOrder";

        /// <summary>
        /// The order detail name used by Sage50
        /// </summary>
        private const string SAGE50_SOP_ORDER_DETAIL = "POPOrderDetail";

        /// <summary>
        /// The Sage50 application being updated
        /// </summary>
        private WorkSpace _application;

        /// <summary>
        /// Action if there is an import error
        /// </summary>
        private eTransformErrorAction _errAction;

        /// <summary>
        /// Iterator that is processing the purchase order transactions
        /// </summary>
        private TransactionIterator _iterator;

        /// <summary>
        /// Wrapper for API access
        /// </summary>
        private Sage50APIWrapper _sageWrap;

        /// <summary>
        /// identifier for the running transform
        /// </summary>
        private string _transformId;

        /// <summary>
        /// The update operation to use to update the ERP system
        /// </summary>
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="transformId">The transform identifier.</param>
        /// <param name="iterator">The iterator.</param>
        /// <param name="updateOperation">The update operation.</param>
        /// <param name="errorAction">The error action.</param>
        /// <param name="wrapper">The wrapper.</param>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator,
            eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            // All state comes from these arguments, so CreateTransactions called before this
            // method would dereference a null iterator and wrapper.
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            // The workspace is the wrapper's own Application object, so objects created in
            // CreateEntry belong to the same session the wrapper's lookups use.
            _application = wrapper.Application;
        }

        /// <summary>
        /// Iterates the transactions creating the entries
        /// </summary>
        void ISage50Import.CreateTransactions()
        {
            // Only the first transaction's id is checked, and only when the iterator is not empty.
            // An empty iterator skips the check and the read loop below runs zero times.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string entryId = _iterator.Item().TransactionId;

                // If the stream's first entry is anything other than a POPOrder, for example a
                // POPOrderDetail, the whole import stops here before any order is created.
                if (entryId != SAGE50_SOP_ORDER)
                {
                    string err = string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, entryId, SAGE50_SOP_ORDER);
                    throw new Exception(err);
                }
            }

            // Each Read advances to the next top-level order. CreateEntry moves into the children
            // and back, and its finally block puts the iterator back at parent level so this loop
            // keeps stepping over orders, not lines.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                // The audit snapshot is taken before creation, so failed orders still have an
                // OnProcess record. OnInsert is raised only after a successful Update.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        /// <summary>
        /// Posts this instance.
        /// </summary>
        void ISage50Import.Post()
        {
        }

        /// <summary>
        /// Creates the PL Order entry
        /// </summary>
        /// <param name="transaction">Transaction item</param>
        private void CreateEntry(Transaction transaction)
        {
            // These are declared outside the try block so the finally block can clear them
            // whatever path is taken.
            PurchaseRecord supplier = null;
            PopPost order = null;
            CurrencyData exchangeRate = null;
            SDOFile appFile = null;

            try
            {
                // The setup record is passed below as the alternate source for the carriage
                // nominal code and department fields.
                appFile = (SDOFile)_application.CreateObject("SetupData");

                // determine the supplier
                string accountRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // A missing or unknown ACCOUNT_REF gives a null supplier and an import exception
                // for this order alone. The catch block logs it, and only ApplicationError
                // rethrows.
                supplier = _sageWrap.GetSupplierByRef(accountRef);
                if (supplier == null)
                {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.PL_INVALID_SUPPLIER, accountRef));
                }

                // The supplier record is read many times below as a fallback source for header
                // fields, currency, delivery address and settlement terms.
                sdoRecord supplierSDO = supplier as sdoRecord;

                exchangeRate = (CurrencyData)_application.CreateObject("CurrencyData");
                // The currency record read is the supplier's CURRENCY value plus one. For example,
                // a supplier currency of 0 reads currency record 1, whose EXCHANGE_RATE feeds
                // FOREIGN_RATE.
                exchangeRate.Read(_sageWrap.Read<byte>(supplierSDO, "CURRENCY") + 1);

                order = (PopPost)_application.CreateObject("PopPost");

                // order header
                _sageWrap.SetField(order.Header, "ACCOUNT_REF", accountRef);
                _sageWrap.SetField(order.Header, "NAME", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "ADDRESS_1", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "ADDRESS_2", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "ADDRESS_3", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "ADDRESS_4", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "ADDRESS_5", transaction, supplierSDO);
                // The value passed for the order date is today's date as a long date string.
                _sageWrap.SetField(order.Header, "ORDER_DATE", transaction, System.DateTime.Now.Date.ToLongDateString());
                _sageWrap.SetField(order.Header, "FOREIGN_RATE", transaction,
                    _sageWrap.Read<decimal>(exchangeRate, "EXCHANGE_RATE"));
                // CURRENCY and CURRENCY_USED both take the supplier's currency byte.
                _sageWrap.SetField(order.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(supplierSDO, "CURRENCY"));
                _sageWrap.SetField(order.Header, "CURRENCY_USED", transaction,
                    _sageWrap.Read<byte>(supplierSDO, "CURRENCY"));

                // All six delivery fields come from the transaction only when DELIVERY_NAME exists
                // and is set. Otherwise all six come from the supplier's delivery record, so a
                // transaction that supplies DEL_ADDRESS_1 without a DELIVERY_NAME still gets the
                // supplier's address.
                if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
                {
                    _sageWrap.SetField(order.Header, "DELIVERY_NAME", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    _sageWrap.SetField(order.Header, "DELIVERY_NAME",
                        _sageWrap.Read<string>(supplierSDO, "DEL_NAME"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_1",
                        _sageWrap.Read<string>(supplierSDO, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_2",
                        _sageWrap.Read<string>(supplierSDO, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_3",
                        _sageWrap.Read<string>(supplierSDO, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_4",
                        _sageWrap.Read<string>(supplierSDO, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_5",
                        _sageWrap.Read<string>(supplierSDO, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(order.Header, "SUPP_ORDER_NUMBER", transaction);
                // The header field is named SUPP_TEL_NUMBER, but the supplier field passed as its
                // alternate source is TELEPHONE.
                _sageWrap.SetField(order.Header, "SUPP_TEL_NUMBER", transaction, supplierSDO, "TELEPHONE");
                _sageWrap.SetField(order.Header, "CONTACT_NAME", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "TAKEN_BY", transaction);
                _sageWrap.SetField(order.Header, "NOTES_1", transaction);
                _sageWrap.SetField(order.Header, "NOTES_2", transaction);
                _sageWrap.SetField(order.Header, "NOTES_3", transaction);
                _sageWrap.SetField(order.Header, "CARR_NET", transaction);
                _sageWrap.SetTaxCodeField(order.Header, "CARR_TAX_CODE", transaction);

                // The carriage tax code must be set before this read. The tax is then net × rate /
                // 100, rounded to two places; for example, a CARR_NET of 10.00 at a rate of 20
                // gives 2.00.
                int taxCodeTax = _sageWrap.Read<int>(order.Header, "CARR_TAX_CODE");
                decimal rate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeTax);
                decimal taxValue = decimal.Round(_sageWrap.Read<decimal>(order.Header, "CARR_NET") * (rate / 100), 2);
                _sageWrap.SetField(order.Header, "CARR_TAX", taxValue);

                _sageWrap.SetField(order.Header, "CARR_TAX", transaction);
                // The courier value is resolved against CourierWWWData by NAME, with no
                // supplier-side default passed.
                _sageWrap.SetFieldForeignKeyObject(transaction, "COURIER", order.Header,
                    "CourierWWWData", "NAME", null, string.Empty);
                _sageWrap.SetField(order.Header, "CARR_NOM_CODE", transaction, appFile, "PURCHASE_CARR_NOMINAL");
                _sageWrap.SetField(order.Header, "CARR_DEPT_NUMBER", transaction, appFile, "PURCHASE_CARR_DEPT");
                _sageWrap.SetField(order.Header, "CONSIGNMENT_REF", transaction);
                _sageWrap.SetField(order.Header, "SETTLEMENT_DISC_RATE", transaction, supplierSDO);
                _sageWrap.SetField(order.Header, "SETTLEMENT_DUE_DAYS", transaction, supplierSDO);

                // detail lines
                if (_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL))
                {
                    if (_iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
                    {
                        int lineNum = 0;

                        while (_iterator.Read())
                        {
                            lineNum++;
                            // Each line is only added to order.Items at this point. Nothing is
                            // saved until order.Update runs below.
                            CreateDetailEntry(order, _iterator.Item(), supplier as sdoRecord);
                        }

                        _iterator.MoveParent();
                    }
                }

                // Update commits the header and every item added. A false return becomes an
                // exception, so no order number is written back and no OnInsert is raised.
                if (!order.Update())
                {
                    throw new Sage50ImportException(Sage50Rsrc.POP_ORD_UPDATE_ERR);
                }
                else
                {
                    // The order number assigned by Sage is copied back only when the transaction
                    // defines an ORDER_NUMBER field.
                    if (transaction.HasField("ORDER_NUMBER"))
                    {
                        transaction.SetFieldValue("ORDER_NUMBER",
                            _sageWrap.Read<int>(order.Header, "ORDER_NUMBER"), true);
                    }
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.POP_ORD_IMP_ERR);

                // Only ApplicationError rethrows. Any other action leaves the error logged and
                // returns, so CreateTransactions goes on to the next order.
                switch (_errAction)
                {
                    case eTransformErrorAction.ApplicationError:
                        throw;
                }
            }
            finally
            {
                // When the current item is not a POPOrder entry, for example after an exception
                // inside the detail loop left the iterator on a child line, this moves back to the
                // parent so the outer Read continues at order level.
                if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
                {
                    _iterator.MoveParent();
                }

                // release COM objects
                supplier = null;
                appFile = null;
            }
        }

        /// <summary>
        /// Adds one item to an order that has not yet been updated and fills it from the line
        /// transaction. Values come from the transaction first, then from the stock record or the
        /// supplier. ApplicationError and TransactionError both rethrow, so a bad line reaches
        /// CreateEntry's catch and that order is not updated. Other actions skip only the failing
        /// line.
        /// </summary>
        private void CreateDetailEntry(PopPost order,
            Transaction transaction, sdoRecord supplier)
        {
            // Take a snapshot of the data stream for audit
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                // The item is added to the order's collection before any field is set.
                PopItem item = (PopItem)_sageWrap.Add(order.Items);

                // Service flag influences other fields
                if (!string.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string))
                {
                    // Tranaction has service flag - use it to drive OOTB fields
                    _sageWrap.SetFieldByEnumeratedType(item, "SERVICE_FLAG", transaction,
                        typeof(InvoiceItemType));
                }

                string serviceFlag = _sageWrap.Read<string>(item, "SERVICE_FLAG");
                // The stock code is empty when the field is absent or not set.
                string stockCode = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ?
                    transaction.GetValue<string>("STOCK_CODE") : string.Empty;

                // A stock code of "S3" marks a free-text line and "M" a miscellaneous charge. Any
                // other value is looked up as a stock record.
                bool isFreeText = (stockCode == "S3");
                bool isMiscItem = (stockCode == "M");

                // a stock item, free text item or misc charge
                StockRecord stockItem = null;

                // A miscellaneous charge sets only the code, description and comments, then
                // returns. It gets no price, discount, nominal or tax handling here.
                if (isMiscItem)
                {
                    _sageWrap.SetField(item, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(item, "DESCRIPTION", transaction);
                    _sageWrap.SetField(item, "COMMENT_1", transaction);
                    _sageWrap.SetField(item, "COMMENT_2", transaction);

                    // Audit insert
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                    return;
                }

                if (isFreeText)
                {
                    _sageWrap.SetField(item, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(item, "DESCRIPTION", transaction);
                }
                else
                {
                    // For stock lines, STOCK_CODE is resolved against StockRecord, and the record
                    // is then fetched so its description, unit, nominal, department, tax code and
                    // purchase reference can serve as fallbacks. An unknown code raises an
                    // exception.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", item,
                        "StockRecord", "STOCK_CODE", null, string.Empty);

                    // get the stock item that was set
                    stockItem = _sageWrap.GetStockCodeByRef(stockCode);
                    if (stockItem == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM,
                            stockCode));
                    }
                    _sageWrap.SetField(item, "DESCRIPTION", transaction,
                        _sageWrap.Read<string>(stockItem, "DESCRIPTION"));
                    _sageWrap.SetField(item, "UNIT_OF_SALE", transaction,
                        _sageWrap.Read<string>(stockItem, "UNIT_OF_SALE"));
                }

                _sageWrap.SetField(item, "SERVICE_ITEM_LINES", transaction);

                _sageWrap.SetField(item, "TEXT", transaction);
                _sageWrap.SetField(item, "COMMENT_1", transaction);
                _sageWrap.SetField(item, "COMMENT_2", transaction);

                // Free-text lines resolve their nominal and department against NominalRecord,
                // using the supplier's DEF_NOM_CODE and DEPT_NUMBER as alternates. Stock lines
                // pass the stock record's values.
                if (isFreeText)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", item,
                        "NominalRecord", "ACCOUNT_REF", supplier, "DEF_NOM_CODE");
                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", item,
                        "NominalRecord", "ACCOUNT_REF", supplier, "DEPT_NUMBER");
                }
                else
                {
                    _sageWrap.SetField(item, "NOMINAL_CODE", transaction,
                        _sageWrap.Read<string>(stockItem, "NOMINAL_CODE"));
                    _sageWrap.SetField(item, "DEPT_NUMBER", transaction,
                        _sageWrap.Read<int>(stockItem, "DEPT_NUMBER"));
                }

                _sageWrap.SetField(item, "QTY_ORDER", transaction);

                // determine the supplier ref - based on the supplier override or the supplier
                string supplierRef = string.Empty;
                // PURCHASE_REF in the transaction takes priority over the stock record's purchase
                // reference. If both are empty, the line fails.
                if (transaction.HasField("PURCHASE_REF") && transaction.IsFieldSet("PURCHASE_REF"))
                {
                    supplierRef = transaction.GetValue<string>("PURCHASE_REF");
                }
                else
                {
                    supplierRef = _sageWrap.Read<string>(stockItem, "PURCHASE_REF");
                }

                if (string.IsNullOrEmpty(supplierRef))
                {
                    throw new ArgumentException("Supplier not defined and no supplier set for product.");
                }
                // The unit price is passed as the value DetermineSupplierPrice returns for the
                // item's stock code and the chosen supplier reference.
                _sageWrap.SetField(item, "UNIT_PRICE", transaction,
                    _sageWrap.DetermineSupplierPrice(_sageWrap.Read<string>(item, "STOCK_CODE"), supplierRef));

                _sageWrap.SetField(item, "DISCOUNT_RATE", transaction);

                // figure out the global discount against the customer
                decimal discountRate = _sageWrap.Read<decimal>(supplier, "DISCOUNT_RATE");
                // A non-zero line rate wins; otherwise the supplier's DISCOUNT_RATE applies. For
                // example, qty 4 × 2.50 at 10% gives a discount of 1.00.
                decimal itemDiscountRate = _sageWrap.Read<decimal>(item, "DISCOUNT_RATE");

                // use line discount in priority over supplier global discount
                itemDiscountRate = (itemDiscountRate == decimal.Zero) ? discountRate : itemDiscountRate;

                decimal qty = _sageWrap.Read<decimal>(item, "QTY_ORDER");
                decimal unitPrice = _sageWrap.Read<decimal>(item, "UNIT_PRICE");
                decimal discountAmount = decimal.Round(qty * unitPrice * (itemDiscountRate / 100), 2);

                // determine if we have a discount amount to use that overrides the rate
                if (unitPrice != decimal.Zero)
                {
                    // An explicit DISCOUNT_AMOUNT replaces the rate-based amount, and the rate is
                    // derived back from it. For example, 1.50 off 4 × 2.50 gives a rate of 15. An
                    // unparsable amount sets discountAmount to zero, so the rate becomes 0.
                    if (transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                    {
                        string discAmount = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;

                        if (!string.IsNullOrEmpty(discAmount))
                        {
                            // given this value we need to work out the true discount rate
                            decimal.TryParse(discAmount, out discountAmount);
                            itemDiscountRate = (discountAmount / ((qty * unitPrice))) * 100;
                            _sageWrap.SetField(item, "DISCOUNT_RATE", itemDiscountRate);
                        }
                    }
                }

                // Net is gross minus discount, for example 10.00 − 1.00 = 9.00. That value goes to
                // both NET_AMOUNT and FULL_NET_AMOUNT.
                decimal netAmount = (qty * unitPrice) - discountAmount;
                _sageWrap.SetField(item, "DISCOUNT_AMOUNT", discountAmount);
                _sageWrap.SetField(item, "NET_AMOUNT", netAmount);
                _sageWrap.SetField(item, "FULL_NET_AMOUNT", netAmount);

                // see if there is a tax code override
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // A tax code supplied in the transaction must be valid, or the line fails.
                    // Without one, free-text lines take the supplier's DEF_TAX_CODE and stock
                    // lines take the stock record's TAX_CODE.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(item, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(
                            Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE",
                            transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    // use the item or default for the account ref
                    if (isFreeText)
                    {
                        _sageWrap.SetField(item, "TAX_CODE", _sageWrap.Read<int>(supplier, "DEF_TAX_CODE"));
                    }
                    else
                    {
                        _sageWrap.SetField(item, "TAX_CODE", _sageWrap.Read<int>(stockItem, "TAX_CODE"));
                    }
                }

                // get %percent amount for tax code
                int taxCodeId = _sageWrap.Read<int>(item, "TAX_CODE");
                decimal taxCodePerc = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                _sageWrap.SetField(item, "TAX_RATE", taxCodePerc);

                // The tax is net × rate / 100, rounded to two places; for example, 9.00 at 20
                // gives 1.80. A TAX_AMOUNT set in the transaction then overwrites this computed
                // value.
                decimal taxAmount = decimal.Round(netAmount * (taxCodePerc / 100), 2);
                _sageWrap.SetField(item, "TAX_FLAG", 1);
                _sageWrap.SetField(item, "TAX_AMOUNT", taxAmount);

                // was a tax amount specified
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(item, "TAX_AMOUNT", transaction);
                }

                _sageWrap.SetField(item, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(item, "EXT_ORDER_LINE_REF", transaction);
                _sageWrap.SetField(item, "JOB_REFERENCE", transaction);
                _sageWrap.SetField(item, "DUE_DATE", transaction);

                // Audit insert
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // TransactionError also rethrows here, unlike in CreateEntry. The exception is
                // logged again there and stops Update for the whole order.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.POP_ORD_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.ApplicationError:
                    case eTransformErrorAction.TransactionError:
                        throw;
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="POPOrder"/> class.
        /// </summary>
        ~POPOrder()
        {
            // The finalizer passes false, and Dispose(bool) has an empty body in this class, so
            // nothing is released on either path.
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases all resource used by this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // SuppressFinalize stops the finalizer from running again after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Disposes the given object only when it is non-null.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
    }
}
