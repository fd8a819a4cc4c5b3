/*
 * Imports purchase orders into Sage 50. Each top-level "POPOrder" transaction becomes a PopPost
 * whose header is filled from the transaction, and the supplier record, its currency and the
 * company setup data supply values the transaction leaves out. CreateTransactions checks the first
 * record's id, then walks the iterator and hands each order to CreateEntry. CreateEntry moves the
 * same iterator into the "POPOrderDetail" children, calls CreateDetailEntry for each line, and
 * then saves the order with Update. Initialise must run first, because it stores the iterator,
 * wrapper and error action that every later method reads.
 */
using System;
using interop.sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using System.Linq;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Follows the ISage50Import sequence Initialise, CreateTransactions, Post. The Sage objects it
    /// creates are locals of CreateEntry, so no Sage object is kept between orders and Dispose has
    /// nothing to release.
    /// </summary>
    internal class POPOrder : ISage50Import, IDisposable
    {
        #region Constants

        /// <summary>
        /// TransactionId expected on every top-level record. The finally block of CreateEntry also
        /// compares against it to tell whether the iterator still sits on a child row.
        /// </summary>
        private const string SAGE50_SOP_ORDER = "POPOrder";
        /// <summary>
        /// Name of the child record set that holds the order lines, used with HasChild and
        /// MoveChild.
        /// </summary>
        private const string SAGE50_SOP_ORDER_DETAIL = "POPOrderDetail";

        #endregion Constants

        #region Data Members

        /// <summary>
        /// Read by both catch blocks to decide whether an error ends the whole run or is logged and
        /// skipped.
        /// </summary>
        private Resources.eTransformErrorAction _errAction;
        /// <summary>
        /// Cursor over orders and their detail lines, shared by all methods. CreateEntry moves it
        /// into the detail children and back to the parent, so its position is state shared between
        /// CreateEntry and CreateTransactions.
        /// </summary>
        private Data.Transform.TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private String _transformId;
        private WorkSpace _application;

        private Resources.eERPUpdateOperation _updateOp;

        #endregion Data Members
        #region ISage50Import Members

        /// <summary>
        /// Stores the run settings and caches the wrapper's WorkSpace, which CreateEntry uses to
        /// create Sage objects by name.
        /// </summary>
        void ISage50Import.Initialise(string transformId, Data.Transform.TransactionIterator iterator, Resources.eERPUpdateOperation updateOperation, Resources.eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Only the first record's TransactionId is checked. An iterator already at EOF skips the
        /// check.
        /// </summary>
        void ISage50Import.CreateTransactions()
        {
            // Ensure the data is in the form we are expecting
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction t = _iterator.Item();
                String tId = t.TransactionId;

                if (tId != SAGE50_SOP_ORDER)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, tId, SAGE50_SOP_ORDER));
            }

            // An exception that escapes CreateEntry, which happens only under the Abort action,
            // ends this loop and the whole import.
            while (_iterator.Read())
            {
                Transaction t = _iterator.Item();

                // Fire off event to indicate that we have started processing an individual
                // transaction.
                _sageWrap.AuditController.OnProcess(_transformId, t);

                CreateEntry(t);
            }
        }

        /// <summary>
        /// Each order is already saved by pp.Update inside CreateEntry, so nothing is left to do at
        /// post time.
        /// </summary>
        void ISage50Import.Post()
        {
        }

        #endregion ISage50Import Members
        #region Private Methods

        /// <summary>
        /// Builds and saves one purchase order. The supplier is looked up first because its record
        /// supplies fallbacks for the name, address, currency, contact, settlement terms and, in
        /// CreateDetailEntry, the discount and default codes.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            PurchaseRecord supplier = null;
            PopPost pp = null;
            CurrencyData cd = null;
            SDOFile sdoFile = null;

            try
            {
                // Company setup data, read later for the default carriage nominal code and
                // carriage department.
                sdoFile = (SDOFile)_application.CreateObject("SetupData");

                // Load the supplier account referenced for this invoice...
                String extRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // An unknown or missing ACCOUNT_REF fails the order with PL_INVALID_SUPPLIER
                // before any PopPost is created.
                supplier = _sageWrap.GetSupplierByRef(extRef);

                if (supplier == null)
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.PL_INVALID_SUPPLIER, extRef));

                sdoRecord supplierRecord = supplier as sdoRecord;

                // Determine the exchange rate for the supplier
                cd = (CurrencyData)_application.CreateObject("CurrencyData");
                // The supplier's CURRENCY value is increased by one to get the record number
                // passed to Read. For example, a supplier CURRENCY of 0 reads currency record 1.
                cd.Read(_sageWrap.Read<byte>(supplierRecord, "CURRENCY") + 1);   // Read in the currency data from the supplier...

                pp = (PopPost)_application.CreateObject("PopPost");

                _sageWrap.SetField(pp.Header, "ACCOUNT_REF", extRef);
                // Where a call passes supplierRecord, the supplier's field of the same name is the
                // other source for the header field.
                _sageWrap.SetField(pp.Header, "NAME", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "ADDRESS_1", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "ADDRESS_2", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "ADDRESS_3", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "ADDRESS_4", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "ADDRESS_5", transaction, supplierRecord);

                // Unless the transaction gives an ORDER_DATE, today's date is passed as a long
                // date string.
                _sageWrap.SetField(pp.Header, "ORDER_DATE", transaction, DateTime.Now.Date.ToLongDateString());

                // The exchange rate comes from the currency record loaded above, and CURRENCY and
                // CURRENCY_USED both take the supplier's currency.
                _sageWrap.SetField(pp.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(cd, "EXCHANGE_RATE"));
                _sageWrap.SetField(pp.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(supplierRecord, "CURRENCY"));
                _sageWrap.SetField(pp.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(supplierRecord, "CURRENCY"));

                // A delivery address is taken from the transaction only when DELIVERY_NAME is
                // present and set. Otherwise all six delivery fields come from the supplier's
                // delivery details, so the two sources are never mixed.
                if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
                {
                    _sageWrap.SetField(pp.Header, "DELIVERY_NAME", transaction);
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    _sageWrap.SetField(pp.Header, "DELIVERY_NAME", _sageWrap.Read<string>(supplierRecord, "DEL_NAME"));
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(supplierRecord, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(supplierRecord, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(supplierRecord, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(supplierRecord, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(pp.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(supplierRecord, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(pp.Header, "SUPP_ORDER_NUMBER", transaction);

                // The supplier stores the phone number under TELEPHONE, so that field name is
                // passed as an extra argument.
                _sageWrap.SetField(pp.Header, "SUPP_TEL_NUMBER", transaction, supplierRecord, "TELEPHONE");
                _sageWrap.SetField(pp.Header, "CONTACT_NAME", transaction, supplierRecord);

                _sageWrap.SetField(pp.Header, "TAKEN_BY", transaction);

                _sageWrap.SetField(pp.Header, "NOTES_1", transaction);
                _sageWrap.SetField(pp.Header, "NOTES_2", transaction);
                _sageWrap.SetField(pp.Header, "NOTES_3", transaction);

                _sageWrap.SetField(pp.Header, "CARR_NET", transaction);
                // CARR_NET and CARR_TAX_CODE must be on the header before the next lines, because
                // the tax is computed from the values read back from the header.
                _sageWrap.SetTaxCodeField(pp.Header, "CARR_TAX_CODE", transaction);

                Int32 taxCodeId = _sageWrap.Read<Int32>(pp.Header, "CARR_TAX_CODE");
                Decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                // Carriage tax is net times rate percent, rounded to 2 places. For example,
                // CARR_NET 10.00 at a 20 rate gives 10.00 × 0.20 = 2.00.
                Decimal taxAmount = Decimal.Round((_sageWrap.Read<Decimal>(pp.Header, "CARR_NET")) * (taxRate / 100), 2);

                _sageWrap.SetField(pp.Header, "CARR_TAX", taxAmount);

                // If the values are specified in the transaction, then
                // override the default
                _sageWrap.SetField(pp.Header, "CARR_TAX", transaction);

                // The courier is looked up by NAME in CourierWWWData, with no fallback record or
                // field.
                _sageWrap.SetFieldForeignKeyObject(transaction, "COURIER", pp.Header, "CourierWWWData", "NAME", null, String.Empty);

                // Carriage nominal code and department fall back to the purchase carriage defaults
                // in setup data.
                _sageWrap.SetField(pp.Header, "CARR_NOM_CODE", transaction, sdoFile, "PURCHASE_CARR_NOMINAL");
                _sageWrap.SetField(pp.Header, "CARR_DEPT_NUMBER", transaction, sdoFile, "PURCHASE_CARR_DEPT");

                _sageWrap.SetField(pp.Header, "CONSIGNMENT_REF", transaction);

                // Some Payment all the various amounts...
                _sageWrap.SetField(pp.Header, "SETTLEMENT_DISC_RATE", transaction, supplierRecord);
                _sageWrap.SetField(pp.Header, "SETTLEMENT_DUE_DAYS", transaction, supplierRecord);

                // Lines are added only after the header is complete. After the lines, MoveParent
                // returns the iterator to the order so the outer Read loop continues with the next
                // order.
                if (_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL))
                {
                    if (_iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
                    {
                        Int32 detailLine = 0;

                        while (_iterator.Read())
                        {
                            detailLine++;
                            // Under Abort or RejectRecord, a failing line rethrows out of this
                            // loop. MoveParent is then skipped, and the order is never saved
                            // because Update is not reached.
                            CreateDetailEntry(pp, _iterator.Item(), supplierRecord);
                        }

                        _iterator.MoveParent();
                    }
                }

                // Update sage data with the new/edited invoice.
                if (!pp.Update())
                {
                    // A false result from Update fails the order, so no ORDER_NUMBER is written
                    // back and no insert is audited.
                    throw new Sage50ImportException(Sage50Rsrc.POP_ORD_UPDATE_ERR);
                }

                // Write back any transaction values that may have been automatically allocated
                if (transaction.HasField("ORDER_NUMBER"))
                    transaction.SetFieldValue("ORDER_NUMBER", _sageWrap.Read<int>(pp.Header, "ORDER_NUMBER"), true);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Every failure is logged against the order before the error action is applied.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.POP_ORD_IMP_ERR);

                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                        // Abort rethrows up through CreateTransactions and stops the import.
                        throw;

                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        // Continue and RejectRecord both swallow the error, so the failed order is
                        // skipped and the next order is processed.
                        break;

                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
            finally
            {
                // If an exception was thrown while the iterator was on a detail row, the current
                // item is not an order, so the iterator is moved back to the parent. Without this,
                // the outer loop would go on reading detail rows.
                if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
                    _iterator.MoveParent();

                supplier = null;
                sdoFile = null;
            }
        }

        /// <summary>
        /// Adds one item line to the order.
        /// Errors are rethrown for both Fail and LogAndContinue, which aborts the whole order. Only
        /// Ignore drops the line and keeps the order.
        /// </summary>
        private void CreateDetailEntry(PopPost order, Transaction transaction, sdoRecord supplier)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                // The item is added to order.Items before any field is set. Under Continue, an
                // error later in this method therefore leaves the item in the order with only the
                // fields set so far.
                PopItem popItem = (PopItem)_sageWrap.Add(order.Items);

                string serviceFlag = transaction.GetValueNullReturn("SERVICE_FLAG") as string;

                // SERVICE_FLAG is written only when the transaction supplies a non-empty value,
                // which is parsed as an InvoiceItemType.
                if (!string.IsNullOrEmpty(serviceFlag))
                {
                    _sageWrap.SetFieldByEnumeratedType(popItem, "SERVICE_FLAG", transaction, typeof(InvoiceItemType));
                }

                string serviceItemFlag = _sageWrap.Read<string>(popItem, "SERVICE_FLAG");

                // A missing or unset STOCK_CODE becomes an empty string. The empty string falls to
                // the default case and must still resolve through GetStockCodeByRef.
                string stockCode = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ? transaction.GetValue<string>("STOCK_CODE") : String.Empty;
                bool isServiceItem = stockCode == "S3";
                StockRecord sr = null;

                switch (stockCode)
                {
                    // "S3" lines carry only a code and description. Their nominal, department and
                    // tax code come from the transaction or from supplier defaults instead of a
                    // stock record.
                    case "S3":
                        _sageWrap.SetField(popItem, "STOCK_CODE", stockCode);
                        _sageWrap.SetField(popItem, "DESCRIPTION", transaction);
                        break;
                    // "M" lines carry text only. They are audited and the method returns before
                    // any pricing, nominal or tax step.
                    case "M":
                        _sageWrap.SetField(popItem, "STOCK_CODE", stockCode);
                        _sageWrap.SetField(popItem, "DESCRIPTION", transaction);
                        _sageWrap.SetField(popItem, "COMMENT_1", transaction);
                        _sageWrap.SetField(popItem, "COMMENT_2", transaction);
                        _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        return;
                    default:
                        _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", popItem, "StockRecord", "STOCK_CODE", null, String.Empty);
                        // For ordinary stock codes, the stock record supplies the description,
                        // unit of sale, nominal code, department, tax code and default
                        // PURCHASE_REF.
                        sr = _sageWrap.GetStockCodeByRef(stockCode);

                        if (sr == null)
                            throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));

                        _sageWrap.SetField(popItem, "DESCRIPTION", transaction, _sageWrap.Read<string>(sr, "DESCRIPTION"));
                        _sageWrap.SetField(popItem, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(sr, "UNIT_OF_SALE"));
                        break;
                }

                _sageWrap.SetField(popItem, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(popItem, "TEXT", transaction);
                _sageWrap.SetField(popItem, "COMMENT_1", transaction);
                _sageWrap.SetField(popItem, "COMMENT_2", transaction);

                if (isServiceItem)
                {
                    // For service items, the nominal code and department are foreign keys checked
                    // against NominalRecord and DepartmentData, with the supplier's DEF_NOM_CODE
                    // and DEPT_NUMBER as fallbacks.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", popItem, "NominalRecord", "ACCOUNT_REF", supplier, "DEF_NOM_CODE");
                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", popItem, "DepartmentData", "NUMBER", supplier, "DEPT_NUMBER");
                }
                else
                {
                    _sageWrap.SetField(popItem, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(sr, "NOMINAL_CODE"));
                    _sageWrap.SetField(popItem, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(sr, "DEPT_NUMBER"));
                }

                _sageWrap.SetField(popItem, "QTY_ORDER", transaction);

                string PURCHASE_REF = string.Empty;
                // The supplier for pricing is the transaction's PURCHASE_REF if set, otherwise the
                // stock record's. If both are empty, the line fails with ArgumentException.
                if (transaction.HasField("PURCHASE_REF") && transaction.IsFieldSet("PURCHASE_REF"))
                {
                    PURCHASE_REF = transaction.GetValue<string>("PURCHASE_REF");
                }
                else
                {
                    PURCHASE_REF = _sageWrap.Read<string>(sr, "PURCHASE_REF");
                }

                if (String.IsNullOrEmpty(PURCHASE_REF)) throw new ArgumentException("Supplier not defined and no supplier set for product.");

                // Unless the transaction gives UNIT_PRICE, the price comes from
                // DetermineSupplierPrice for the item's stock code and that supplier.
                _sageWrap.SetField(popItem, "UNIT_PRICE", transaction, _sageWrap.DetermineSupplierPrice(_sageWrap.Read<string>(popItem, "STOCK_CODE"), PURCHASE_REF));
                _sageWrap.SetField(popItem, "DISCOUNT_RATE", transaction);

                // If the discount rate was not sent through, get from the supplier.
                Decimal supplierDiscountRate = _sageWrap.Read<Decimal>(supplier, "DISCOUNT_RATE");
                Decimal discountRate = _sageWrap.Read<Decimal>(popItem, "DISCOUNT_RATE");
                // A zero item rate is replaced by the supplier's DISCOUNT_RATE for the calculation
                // only. The item's DISCOUNT_RATE field keeps its value unless it is overwritten
                // below.
                discountRate = (discountRate == System.Decimal.Zero) ? supplierDiscountRate : discountRate;

                // Calculate the "Full Net Amount" and "NetAmount" fields by applying the discount
                // rate to the item total.
                Decimal quantity = _sageWrap.Read<Decimal>(popItem, "QTY_ORDER");
                Decimal unitPrice = _sageWrap.Read<Decimal>(popItem, "UNIT_PRICE");

                // For example, quantity 4 at unit price 12.50 with rate 10 gives a discount of
                // 50.00 × 0.10 = 5.00.
                Decimal discountAmount = Decimal.Round((quantity * unitPrice) * (discountRate / 100), 2);

                // A zero unit price skips this branch, so the division below never sees a zero
                // price.
                if (unitPrice != Decimal.Zero)
                {
                    if (transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                    {
                        string discountAmountStr = (transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string);

                        if (!String.IsNullOrEmpty(discountAmountStr))
                        {
                            // An explicit DISCOUNT_AMOUNT replaces the computed one, and the rate
                            // is worked back from it. For example, 5.00 / (4 × 12.50) × 100 = 10.
                            // If TryParse fails, discountAmount becomes 0, so the rate is also set
                            // to 0.
                            Decimal.TryParse(discountAmountStr, out discountAmount);
                            discountRate = ((discountAmount / (quantity * unitPrice)) * 100);
                            _sageWrap.SetField(popItem, "DISCOUNT_RATE", discountRate);
                        }
                    }
                }

                // NET_AMOUNT and FULL_NET_AMOUNT both get gross minus discount. For example, 50.00
                // − 5.00 = 45.00.
                Decimal netAmount = (quantity * unitPrice) - discountAmount;

                _sageWrap.SetField(popItem, "DISCOUNT_AMOUNT", discountAmount);
                _sageWrap.SetField(popItem, "NET_AMOUNT", netAmount);
                _sageWrap.SetField(popItem, "FULL_NET_AMOUNT", netAmount);

                // These need to be calulated each time as they depend on output from preceding function calls...
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(popItem, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    if (isServiceItem)
                    {
                        _sageWrap.SetField(popItem, "TAX_CODE", _sageWrap.Read<Int32>(supplier, "DEF_TAX_CODE"));
                    }
                    else
                    {
                        _sageWrap.SetField(popItem, "TAX_CODE", _sageWrap.Read<Int32>(sr, "TAX_CODE"));
                    }
                }

                // The rate is looked up from the code now stored on the item, whichever source set
                // it.
                Int32 taxCodeId = _sageWrap.Read<Int32>(popItem, "TAX_CODE");
                Decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                _sageWrap.SetField(popItem, "TAX_RATE", taxRate);

                // Line tax is net times rate percent, rounded to 2 places. For example, 45.00 at a
                // 20 rate gives 9.00.
                Decimal taxAmount = Decimal.Round(netAmount * (taxRate / 100), 2);
                _sageWrap.SetField(popItem, "TAX_FLAG", 1);
                _sageWrap.SetField(popItem, "TAX_AMOUNT", taxAmount);

                // Override the calculated tax amount if a value is supplied in the transaction...
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    // A TAX_AMOUNT given in the transaction overrides the computed tax amount.
                    _sageWrap.SetField(popItem, "TAX_AMOUNT", transaction);
                }

                _sageWrap.SetField(popItem, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(popItem, "EXT_ORDER_LINE_REF", transaction);
                _sageWrap.SetField(popItem, "JOB_REFERENCE", transaction);

                _sageWrap.SetField(popItem, "DUE_DATE", transaction);

                // Each completed line is audited on its own, separately from the order's insert
                // event.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage50Rsrc.POP_ORD_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.eTransformErrorActionAbort:
                    case Resources.eTransformErrorAction.eTransformErrorActionRejectRecord:
                        // Abort and RejectRecord rethrow to CreateEntry, which then fails the
                        // whole order. Continue logs the error and keeps the partly filled item.
                        throw;

                    case Resources.eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                }
            }
        }

        #endregion Private Methods
        #region Destructors

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, so the disposing branch never runs from the garbage
        /// collector. Dispose() calls SuppressFinalize so this finalizer is skipped once disposal
        /// has run.
        /// </summary>
        ~POPOrder()
        {
            this.Dispose(false);
        }

        #endregion Destructors
        #region IDisposable Members

        /// <summary>
        /// Gracefully releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing branch is empty, because the class keeps no disposable object in a field.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
            }
        }

        #endregion IDisposable Members

    }
}
