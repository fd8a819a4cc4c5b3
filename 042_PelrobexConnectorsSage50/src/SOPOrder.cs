/*
 * Imports sales orders into Sage 50 by building a SOPPost document for each order row from a
 * transaction iterator, including its detail lines. The caller first runs Initialise to store the
 * iterator, error policy and Sage wrapper, then CreateTransactions. That method checks the first
 * row's transaction id and sends each row to CreateEntry. CreateEntry fills the header from the
 * transaction, the customer record and setup data, then moves the shared iterator into the detail
 * rows, calls CreateDetailEntry for each, steps back out and saves with Update. Failures are
 * logged, and the stored error action decides whether they are rethrown or skipped.
 */
using Pelrobex.Connectors;
using Pelrobex.Connectors.Sage50;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using sage50 = interop.sage50;
using System;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Created without constructor arguments. Initialise must run before CreateTransactions,
    /// because every other member reads the fields it sets. Dispose also disposes the
    /// Sage50APIWrapper passed to Initialise, so this object owns that wrapper's lifetime.
    /// </summary>
    internal class SOPOrder : ISage50Import, IDisposable
    {
        /// <summary>
        /// The transaction id required on the first iterator row, and checked again in
        /// CreateEntry's finally block to tell whether the cursor was left on a detail row.
        /// </summary>
        private const string SAGE50_SOP_ORDER = "SOPOrder";
        /// <summary>
        /// The child collection name used to step the iterator into an order's lines and back out.
        /// </summary>
        private const string SAGE50_SOP_ORDER_DETAIL = "SOPOrderDetail";
        /// <summary>
        /// The Sage workspace taken from the wrapper in Initialise and used by CreateObject to
        /// build setup, currency and posting objects. Dispose clears it.
        /// </summary>
        private sage50.WorkSpace _application;
        /// <summary>
        /// Controls the catch blocks. Cancel rethrows at header level, while Cancel and Stop
        /// rethrow at line level.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// A single cursor shared by the header loop and the detail loop, so any method that moves
        /// it into a child must move it back to the parent.
        /// </summary>
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

                /// <summary>
                /// Copies the arguments into fields and pulls the workspace from the wrapper.
                /// Nothing is validated here, so a null wrapper fails at once on
                /// wrapper.Application.
                /// </summary>
                void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }
          /// <summary>
          /// Processes every row the iterator returns, one order per top-level row. An empty
          /// iterator skips the id check and the loop does nothing.
          /// </summary>
          void ISage50Import.CreateTransactions()
        {
            // The type check looks only at the first row. It throws before anything is written
            // when that row's TransactionId is not "SOPOrder".
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                string transId = _iterator.Item().TransactionId;

                if (transId != SAGE50_SOP_ORDER)
                {
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE50_SOP_ORDER));
                }
            }

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();
                // Audit processing is recorded before the import is tried, so failed orders are
                // audited as processed too. OnInsert in CreateEntry is reached only on success.
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                CreateEntry(tran);
            }
            
        }

        /// <summary>
        /// Has no posting step. Each order is already written by orderPost.Update inside
        /// CreateEntry, so calling this has no effect.
        /// </summary>
        void ISage50Import.Post()
        {

        }
        /// <summary>
        /// Builds and saves one order. The customer must exist, the currency comes from the
        /// customer's CURRENCY, and header fields come from the transaction alongside the customer
        /// record, setup data or computed values passed with each SetField call. Any exception goes
        /// through the error-action switch, and the finally block always puts the iterator back at
        /// order level.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            sage50.SalesRecord customer = null;
            sage50.SopPost orderPost = null;
            sage50.CurrencyData currency = null;
            sage50.SDOFile setupData = null;
            try
            {
                setupData = (sage50.SDOFile)_application.CreateObject("SetupData");
                string accRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                // A missing or unknown ACCOUNT_REF leaves customer null and triggers the
                // invalid-customer exception below, before any posting object exists.
                customer = _sageWrap.GetCustomerByRef(accRef);


                if (customer == null)
                {
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, accRef));
                }
                sage50.sdoRecord record = customer as sage50.sdoRecord;

                currency = (sage50.CurrencyData)_application.CreateObject("CurrencyData");

                // The currency record read is the customer's CURRENCY byte plus one, so a customer
                // CURRENCY of 0 reads currency record 1.
                currency.Read(_sageWrap.Read<byte>(record, "CURRENCY") + 1);

                orderPost = (sage50.SopPost)_application.CreateObject("SOPPost");

                // ORDER_TYPE is written only when the transaction both defines and sets it. The
                // quote fields are filled only when the header value read back equals sdoSopQuote.
                if (transaction.HasField("ORDER_TYPE") && transaction.IsFieldSet("ORDER_TYPE"))
                {
                    _sageWrap.SetField(orderPost.Header, "ORDER_TYPE", transaction.GetValue<byte>("ORDER_TYPE"));

                    if (_sageWrap.Read<sage50.InvoiceType>(orderPost.Header, "ORDER_TYPE") == sage50.InvoiceType.sdoSopQuote)
                    {
                        _sageWrap.SetField(orderPost.Header, "QUOTE_EXPIRY", transaction);
                        // QUOTE_STATUS is given the transaction along with the byte 1.
                        _sageWrap.SetField(orderPost.Header, "QUOTE_STATUS", transaction, (byte) 1);
                    }
                }

                _sageWrap.SetField(orderPost.Header, "ACCOUNT_REF", accRef);

                _sageWrap.SetField(orderPost.Header, "NAME", transaction, record);
                _sageWrap.SetField(orderPost.Header, "ADDRESS_1", transaction, record);
                _sageWrap.SetField(orderPost.Header, "ADDRESS_2", transaction, record);
                _sageWrap.SetField(orderPost.Header, "ADDRESS_3", transaction, record);
                _sageWrap.SetField(orderPost.Header, "ADDRESS_4", transaction, record);
                _sageWrap.SetField(orderPost.Header, "ADDRESS_5", transaction, record);
                // Today's date is formatted with ToLongDateString, which follows the current
                // culture's long date pattern.
                _sageWrap.SetField(orderPost.Header, "ORDER_DATE", transaction, DateTime.Now.Date.ToLongDateString());
                // FOREIGN_RATE is given the EXCHANGE_RATE of the currency record read above. Both
                // CURRENCY and CURRENCY_USED are given the customer's CURRENCY byte.
                _sageWrap.SetField(orderPost.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currency, "EXCHANGE_RATE"));
                _sageWrap.SetField(orderPost.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(record, "CURRENCY"));
                _sageWrap.SetField(orderPost.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(record, "CURRENCY"));

                // The whole delivery block comes from one source. If DELIVERY_NAME is set, all six
                // fields come from the transaction. Otherwise all six are copied from the
                // customer's DEL_NAME and DEL_ADDRESS_1 to 5, even when the transaction carries
                // DEL_ADDRESS values.
                if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
                {
                    _sageWrap.SetField(orderPost.Header, "DELIVERY_NAME", transaction);

                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    _sageWrap.SetField(orderPost.Header, "DELIVERY_NAME", _sageWrap.Read<string>(record, "DEL_NAME"));

                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(record, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(record, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(record, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(record, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(orderPost.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(record, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(orderPost.Header, "CUST_ORDER_NUMBER", transaction);
                // The customer record is passed with the field name "TELEPHONE", because the
                // header field is named CUST_TEL_NUMBER.
                _sageWrap.SetField(orderPost.Header, "CUST_TEL_NUMBER", transaction, record, "TELEPHONE");
                _sageWrap.SetField(orderPost.Header, "CONTACT_NAME", transaction, record);
                _sageWrap.SetField(orderPost.Header, "TAKEN_BY", transaction);

                _sageWrap.SetField(orderPost.Header, "NOTES_1", transaction);
                _sageWrap.SetField(orderPost.Header, "NOTES_2", transaction);
                _sageWrap.SetField(orderPost.Header, "NOTES_3", transaction);
                _sageWrap.SetField(orderPost.Header, "DUNS_NUMBER", transaction, record);
                _sageWrap.SetField(orderPost.Header, "DESPATCH_DATE", transaction);
                _sageWrap.SetField(orderPost.Header, "CARR_NET", transaction);
                _sageWrap.SetTaxCodeField(orderPost.Header, "CARR_TAX_CODE", transaction);
                // Carriage tax is worked out from the tax code now on the header. For example,
                // CARR_NET 10.00 at a rate of 20 gives 10.00 × 0.20 = 2.00, rounded to two places.
                int taxCodeId = _sageWrap.Read<int>(orderPost.Header, "CARR_TAX_CODE");
                decimal rate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                decimal tax = decimal.Round(_sageWrap.Read<decimal>(orderPost.Header, "CARR_NET") * (rate / 100), 2);
                _sageWrap.SetField(orderPost.Header, "CARR_TAX", tax);
                // Runs after the computed CARR_TAX, so any value this call writes from the
                // transaction replaces the calculated figure.
                _sageWrap.SetField(orderPost.Header, "CARR_TAX", transaction);
                // COURIER is resolved as a foreign key against CourierWWWData by NAME before it is
                // stored on the header.
                _sageWrap.SetFieldForeignKeyObject(transaction, "COURIER", orderPost.Header, "CourierWWWData", "NAME");
                // The setup record is passed with INVOICE_CARR_NOMINAL here, and with
                // INVOICE_CARR_DEPT on the next line, for the carriage nominal and department.
                _sageWrap.SetField(orderPost.Header, "CARR_NOM_CODE", transaction, setupData, "INVOICE_CARR_NOMINAL");
                _sageWrap.SetField(orderPost.Header, "CARR_DEPT_NUMBER", transaction, setupData, "INVOICE_CARR_DEPT");
                _sageWrap.SetField(orderPost.Header, "CONSIGNMENT_REF", transaction);

                _sageWrap.SetField(orderPost.Header, "SETTLEMENT_DISC_RATE", transaction, record);
                _sageWrap.SetField(orderPost.Header, "SETTLEMENT_DUE_DAYS", transaction, record);

                _sageWrap.SetTaxCodeField(orderPost.Header, "GLOBAL_TAX_CODE", transaction);
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", orderPost.Header, "NominalRecord", "ACCOUNT_REF");
                _sageWrap.SetField(orderPost.Header, "GLOBAL_DETAILS", transaction);

                // The department is looked up in DepartmentData by NUMBER. The customer's
                // DEPT_NUMBER is also passed to the call.
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER",
                    orderPost.Header, "DepartmentData", "NUMBER",
                    record, "DEPT_NUMBER");

                _sageWrap.SetField(orderPost.Header, "PAYMENT_REF", transaction);
                _sageWrap.SetField(orderPost.Header, "BANK_CODE", transaction);

                // With no PAYMENT_TYPE, the header gets payment type 0. "SR" maps to sdoSR.
                sage50.TransType transType = 0;
                // Only a set PAYMENT_TYPE is translated. Any value other than SA or SR makes
                // TranslatePaymentType throw a FormatException, which ends this order through the
                // catch below.
                if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
                {
                    transType = TranslatePaymentType(transaction.GetValue("PAYMENT_TYPE") as string);
                }

                _sageWrap.SetField(orderPost.Header, "PAYMENT_TYPE", (byte)transType);
                _sageWrap.SetField(orderPost.Header, "AMOUNT_PREPAID", transaction);

                // Detail rows are read from the same iterator. After the loop, MoveParent returns
                // to the order row so the outer loop in CreateTransactions resumes there. If a
                // line rethrows, MoveParent is skipped here and the finally block does it instead.
                if (_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL) && _iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
                {
                    int rowNum = 0;

                    while (_iterator.Read())
                    {
                        rowNum += 1;
                        // Each line is added to orderPost.Items. The customer record is passed so
                        // service lines can default their nominal, department and tax code.
                        CreateDetailEntry(orderPost, _iterator.Item(), customer as sage50.sdoRecord);
                    }

                    _iterator.MoveParent();
                }

                _sageWrap.SetField(orderPost.Header, "NETVALUE_DESCRIPTION", transaction);
                _sageWrap.SetField(orderPost.Header, "NETVALUE_DISCOUNT", transaction);
                _sageWrap.SetField(orderPost.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);
                _sageWrap.SetField(orderPost.Header, "DUE_DATE", transaction);

                // Update saves the order with all lines added above. A false return is turned into
                // an exception so it takes the same logging path as other failures.
                if (!orderPost.Update())
                    throw new Sage50ImportException("Error whilst updating Order.");

                if (transaction.HasField("ORDER_NUMBER"))
                {
                    // The order number assigned by Sage is read back from the header and written
                    // into the transaction, but only when the transaction defines ORDER_NUMBER.
                    transaction.SetFieldValue("ORDER_NUMBER", _sageWrap.Read<int>(orderPost.Header, "ORDER_NUMBER"), true);
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                // The error is logged for every failure. Cancel then rethrows to stop the whole
                // import, while Stop and Continue both swallow it so the next order is still read.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.SOP_ORD_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Cancel:
                        throw;
                    case eTransformErrorAction.Stop:
                    case eTransformErrorAction.Continue:
                        break;
                }
            }
            finally
            {
                // If an exception left the cursor on a detail row, its TransactionId is not
                // "SOPOrder", so the cursor moves back up. Without this step the outer loop would
                // keep reading child rows.
                if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
                {
                    _iterator.MoveParent();
                }

                customer = null;
                setupData = null;
            }
        }


        /// <summary>
        /// Adds one line to the given SopPost. The line price is UNIT_PRICE × QTY_ORDER, and a set
        /// DISCOUNT_AMOUNT is turned into a percentage. Errors are logged, rethrown on Cancel or
        /// Stop, and swallowed on Continue.
        /// </summary>
        private void NewCreateDetail(sage50.SopPost invoice, Transaction transaction, sage50.sdoRecord customer)
        {

            
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
               
                // The new item comes from the wrapper's Add on the post's Items collection and is
                // cast to SopItem.
                sage50.SopItem orderItem = (sage50.SopItem) _sageWrap.Add(invoice.Items);

                string strValue = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ? transaction.GetValue<string>("STOCK_CODE") : string.Empty;
                string stockCode = strValue;

                

                stockCode = strValue;

                _sageWrap.SetField(orderItem, "STOCK_CODE", stockCode);
                _sageWrap.SetField(orderItem, "DESCRIPTION", transaction);

                sage50.StockRecord stockRecord = _sageWrap.GetStockCodeByRef(stockCode);

                _sageWrap.SetField(orderItem, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockRecord, "NOMINAL_CODE"));

                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // A TAX_CODE that is set but fails HasValidTaxCode throws a reference error.
                    // When TAX_CODE is not set, the stock record's TAX_CODE is used.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(orderItem, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    _sageWrap.SetField(orderItem, "TAX_CODE", _sageWrap.Read<int>(stockRecord, "TAX_CODE"));
                }

                decimal unitCost = transaction.GetValue<decimal>("UNIT_PRICE");
                decimal qty = transaction.GetValue<decimal>("QTY_ORDER");
                // Starts as zero with a scale of four, so with no discount the line keeps its full
                // net amount.
                decimal discRate = new decimal(0, 0, 0, false, 4);
                decimal netPrice = qty * unitCost;

                // The discount is converted to a rate of the line total. For example, quantity 4
                // at 5.00 gives 20.00, and a DISCOUNT_AMOUNT of 2 gives a rate of 10. The unit
                // price check keeps a zero price from dividing by zero.
                if (unitCost != decimal.Zero && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {

                    discRate = (transaction.GetValue<decimal>("DISCOUNT_AMOUNT") / netPrice) * 100;
                    _sageWrap.SetField(orderItem, "ADD_DISC_RATE", discRate);
                }    

                _sageWrap.SetField(orderItem, "QTY_ORDER", qty);
                _sageWrap.SetField(orderItem, "UNIT_PRICE", unitCost);
                _sageWrap.SetField(orderItem, "FULL_NET_AMOUNT", netPrice);

                // Applies the rate back to the total. With a total of 20.00 and a rate of 10, the
                // discount is 2.00 and NET_AMOUNT is 18.00.
                decimal discAmount = (netPrice / 100) * discRate;
                _sageWrap.SetField(orderItem, "NET_AMOUNT", (netPrice - discAmount));

                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    // TAX_FLAG is set to 1 only when the transaction supplies TAX_AMOUNT.
                    _sageWrap.SetField(orderItem, "TAX_FLAG", 1);
                    _sageWrap.SetField(orderItem, "TAX_AMOUNT", transaction);
                }

            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage50Rsrc.SOP_ORD_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Cancel:
                    case eTransformErrorAction.Stop:
                        throw;

                    case eTransformErrorAction.Continue:
                        break;
                }
            }

        }

        /// <summary>
        /// Adds one line to the order. Stock code "M" writes only its text fields and returns. Code
        /// "S3" takes nominal, department and default tax from the customer. Any other code must
        /// exist as a stock record, which supplies its defaults. Price, discount and tax are then
        /// worked out from the values stored on the item.
        /// </summary>
        private void CreateDetailEntry(sage50.SopPost invoice, Transaction transaction, sage50.sdoRecord customer)
        {

            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                sage50.SopItem orderItem = (sage50.SopItem) _sageWrap.Add(invoice.Items);

                // SERVICE_FLAG is mapped through the InvoiceItemType enumeration only when its
                // value is a non-empty string.
                if (!string.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string))
                {
                    _sageWrap.SetFieldByEnumeratedType(orderItem, "SERVICE_FLAG", transaction, typeof(sage50.InvoiceItemType));
                }

                string strValue = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ? transaction.GetValue<string>("STOCK_CODE") : string.Empty;
                string stockCode = strValue;

                bool isService = stockCode == "S3";
                bool isComment = stockCode == "M";

                sage50.StockRecord stockRecord = null;

                // This branch writes the stock code, description and two comments, records the
                // insert, and returns. No nominal, quantity, price or tax is set for this line.
                if (isComment)
                {
                    _sageWrap.SetField(orderItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(orderItem, "DESCRIPTION", transaction);
                    _sageWrap.SetField(orderItem, "COMMENT_1", transaction);
                    _sageWrap.SetField(orderItem, "COMMENT_2", transaction);

                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    return;
                }
                else if (isService)
                {
                    _sageWrap.SetField(orderItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(orderItem, "DESCRIPTION", transaction);
                }
                else
                {
                    // Every other code goes through a StockRecord foreign-key lookup. A code with
                    // no stock record throws, so stockRecord is never null on the non-service path
                    // below.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", orderItem, "StockRecord", "STOCK_CODE");

                    stockRecord = _sageWrap.GetStockCodeByRef(stockCode);

                    if (stockRecord == null)
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));
                    }

                    // The stock record's DESCRIPTION and UNIT_OF_SALE are passed along with the
                    // transaction.
                    _sageWrap.SetField(orderItem, "DESCRIPTION", transaction, _sageWrap.Read<string>(stockRecord, "DESCRIPTION"));
                    _sageWrap.SetField(orderItem, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stockRecord, "UNIT_OF_SALE"));
                }

                _sageWrap.SetField(orderItem, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(orderItem, "TEXT", transaction);
                _sageWrap.SetField(orderItem, "COMMENT_1", transaction);
                _sageWrap.SetField(orderItem, "COMMENT_2", transaction);

                if (isService)
                {
                    // Nominal is resolved against NominalRecord by ACCOUNT_REF, and the customer's
                    // DEF_NOM_CODE is also passed. Department follows the same pattern with
                    // DepartmentData and the customer's DEPT_NUMBER.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", orderItem, "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");

                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER",
                        orderItem, "DepartmentData", "NUMBER",
                        customer, "DEPT_NUMBER");
                }
                else
                {
                    _sageWrap.SetField(orderItem, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockRecord, "NOMINAL_CODE"));
                    _sageWrap.SetField(orderItem, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stockRecord, "DEPT_NUMBER"));
                }


                _sageWrap.SetField(orderItem, "QTY_ORDER", transaction);
                // The price passed is DetermineCustomerPrice for the stock code already on the
                // item and the customer's ACCOUNT_REF.
                _sageWrap.SetField(orderItem, "UNIT_PRICE", transaction, _sageWrap.DetermineCustomerPrice(_sageWrap.Read<string>(orderItem, "STOCK_CODE"), _sageWrap.Read<string>(customer, "ACCOUNT_REF")));
                
                decimal customerDiscount = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
                                decimal tranDiscount = _sageWrap.Read<decimal>(orderItem, "DISCOUNT_RATE");

                // If the item's DISCOUNT_RATE reads zero, the customer's DISCOUNT_RATE is used
                // instead.
                tranDiscount = (tranDiscount == decimal.Zero) ? customerDiscount : tranDiscount;

                decimal qty = _sageWrap.Read<decimal>(orderItem, "QTY_ORDER");
                decimal price = _sageWrap.Read<decimal>(orderItem, "UNIT_PRICE");
                // For example, quantity 2 at 12.50 with a 10 percent discount gives a discount of
                // 2.50, rounded to two places, and a NET_AMOUNT of 22.50.
                decimal discountAmount = decimal.Round((qty * (price)) * (tranDiscount / 100), 2);
                decimal totalAmount = qty * price;

                _sageWrap.SetField(orderItem, "NET_AMOUNT", totalAmount - discountAmount);

                // A DISCOUNT_AMOUNT stored as a non-empty string replaces the percentage discount.
                // With a total of 25.00, "5" gives an ADD_DISC_RATE of 20 and a NET_AMOUNT of
                // 20.00. If the text does not parse, TryParse yields zero, so the net amount
                // becomes the full total.
                if (price != decimal.Zero && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {
                    string strDiscAmount = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;

                    if(!string.IsNullOrEmpty(strDiscAmount))
                    {
                        decimal.TryParse(strDiscAmount, out tranDiscount);
                        discountAmount = tranDiscount;

                        tranDiscount = (tranDiscount/(qty * price)) * 100;

                        _sageWrap.SetField(orderItem, "ADD_DISC_RATE", tranDiscount);
                        _sageWrap.SetField(orderItem, "NET_AMOUNT", totalAmount - discountAmount);
                        
                    }
                }


                // A set TAX_CODE must pass HasValidTaxCode or the line throws. When TAX_CODE is
                // not set, "S3" lines use the customer's DEF_TAX_CODE and stock lines use the
                // stock record's TAX_CODE.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(orderItem, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    if (isService) _sageWrap.SetField(orderItem, "TAX_CODE", _sageWrap.Read<int>(customer, "DEF_TAX_CODE"));
                    else _sageWrap.SetField(orderItem, "TAX_CODE", _sageWrap.Read<int>(stockRecord, "TAX_CODE"));
                }

                int taxCodeId = _sageWrap.Read<int>(orderItem, "TAX_CODE");
                decimal rate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);
                _sageWrap.SetField(orderItem, "TAX_RATE", rate);

                // Tax is taken on the total before any discount. A total of 25.00 at a rate of 20
                // gives 5.00.
                decimal tax = decimal.Round(totalAmount * (rate / 100), 2);

                _sageWrap.SetField(orderItem, "TAX_FLAG", 1);
                _sageWrap.SetField(orderItem, "TAX_AMOUNT", tax);

                // A TAX_AMOUNT set on the transaction is written after the calculated one, so it
                // replaces it.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(orderItem, "TAX_AMOUNT", transaction);
                }

                _sageWrap.SetField(orderItem, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(orderItem, "EXT_ORDER_LINE_REF", transaction);
                _sageWrap.SetField(orderItem, "JOB_REFERENCE", transaction);


                _sageWrap.AuditController.OnInsert(_transformId, transaction);
               
            }
            catch (Exception e)
            {
                // Cancel and Stop rethrow into CreateEntry's catch. There the order is abandoned
                // before Update, and under Stop the import moves on to the next order. Continue
                // drops only this line and keeps building the order.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.SOP_ORD_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.Cancel:
                    case eTransformErrorAction.Stop:
                        throw;

                    case eTransformErrorAction.Continue:
                        break;
                }
            }

        }

        /// <summary>
        /// Maps "SI" and "SC" directly. Any other text is parsed case-insensitively as an
        /// InvoiceType name or number, and only value 0, service invoice, service credit or product
        /// credit is accepted. Anything else, including null, ends in a FormatException.
        /// </summary>
        private sage50.InvoiceType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "SI":
                    return sage50.InvoiceType.sdoServiceInvoice;

                case "SC":
                    return sage50.InvoiceType.sdoServiceCredit;
            }

            try
            {

                sage50.InvoiceType invType = (sage50.InvoiceType)Enum.Parse(typeof(sage50.InvoiceType), docType, true);

                if (Enum.IsDefined(typeof(sage50.InvoiceType), invType))
                {
                    switch (invType)
                    {
                        case 0:
                        case sage50.InvoiceType.sdoServiceInvoice:
                        case sage50.InvoiceType.sdoServiceCredit:
                        case sage50.InvoiceType.sdoProductCredit:
                            return invType;
                    }
                }
            }
            catch (Exception)
            {

            }

            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "INVOICE_TYPE_CODE"));
        }

        /// <summary>
        /// Maps "SA" and "SR" directly. Other text, such as "sdosa", is parsed case-insensitively
        /// and accepted only if it resolves to sdoSA or sdoSR. Parse failures are caught, so null,
        /// unknown or other types all end in a FormatException.
        /// </summary>
        private sage50.TransType TranslatePaymentType(string paymentType)
        {
            switch (paymentType)
            {
                case "SA":
                    return sage50.TransType.sdoSA;

                case "SR":
                    return sage50.TransType.sdoSR;
            }

            try
            {
                sage50.TransType transType = (sage50.TransType)Enum.Parse(typeof(sage50.TransType), paymentType, true);

                if (Enum.IsDefined(typeof(sage50.TransType), transType))
                {
                    if (transType == sage50.TransType.sdoSA || transType == sage50.TransType.sdoSR) return transType;
                }
            }
            catch (Exception)
            {

            }

            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, paymentType, "PAYMENT_TYPE"));
        }

        /// <summary>
        /// Disposes the argument only when it is not null.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which leaves the wrapper alone and only clears the
        /// workspace reference.
        /// </summary>
        ~SOPOrder()
        {
            this.Dispose(false);
            
        }

        /// <summary>
        /// Disposes the wrapper, then suppresses finalization so the finalizer does not run again
        /// afterward.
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
                // dispose of any managed resources.
                _sageWrap.Dispose();

            }

            // Runs on both the Dispose and finalizer paths, so the workspace reference is always
            // dropped.
            _application = null;
        }
    }
}
