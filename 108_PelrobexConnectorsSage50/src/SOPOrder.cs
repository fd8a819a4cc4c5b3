/*
 * Imports sales order records from a transform iterator into Sage 50, creating one SOPPost per
 * header record together with its order lines. Initialise stores the iterator, wrapper and error
 * policy; CreateTransactions then checks that the first record is a "SOPOrder" header and passes
 * each header to CreateEntry. CreateEntry fills the order header from the transaction, the
 * customer account and the setup data, steps the shared iterator into the "SOPOrderDetail"
 * children so CreateDetailEntry can add each line, then calls Update and writes the generated
 * order number back. The iterator position is shared state: CreateEntry must return to header
 * level before the outer loop reads the next record. Every failure is logged and then rethrown or
 * absorbed according to the error action.
 */
using System;
using Pelrobex.Data.Transform;
using interop.sage50;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// One instance serves one import run and takes ownership of the wrapper passed to Initialise,
    /// which Dispose(true) releases.
    /// </summary>
    internal class SOPOrder : Pelrobex.Connectors.Sage50.ISage50Import, IDisposable
    {

        #region "Private Variables"

        /// <summary>
        /// TransactionId that header records must carry, and the child collection name used to
        /// reach the order lines under each header.
        /// </summary>
        private const string SAGE50_SOP_ORDER = "SOPOrder";
        private const string SAGE50_SOP_ORDER_DETAIL = "SOPOrderDetail";
        
        /// <summary>
        /// Set only by Initialise, so every other member needs Initialise to have run first.
        /// </summary>
        private Sage50APIWrapper _sageWrap = null;
        /// <summary>
        /// Workspace taken from the wrapper and used to create the SetupData, CurrencyData and
        /// SOPPost objects for each order.
        /// </summary>
        private WorkSpace _application;
        /// <summary>
        /// Decides whether a failed header or line is rethrown or absorbed. The header handler and
        /// the line handler treat the Continue value differently.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #endregion

        #region "Interface Implementation"

        /// <summary>
        /// Reads wrapper.Application at once, so the wrapper must be non-null here.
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

 
        void ISage50Import.CreateTransactions()
        {
            // Only the first record is checked. Later records are not compared with "SOPOrder"
            // before CreateEntry processes them.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction trans = _iterator.Item();
                string testData = trans.TransactionId;

                if (testData != SAGE50_SOP_ORDER)
                {
                    // Stops the whole run before any order is created when the data belongs to a
                    // different transaction type.
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, testData, SAGE50_SOP_ORDER));
                }
            }

            // Read advances the iterator. CreateEntry moves into the child lines and back to the
            // parent, so the next Read continues with the next header.
            while (_iterator.Read())
            {
                Transaction trans = _iterator.Item();
                // OnProcess is raised for every header. OnInsert is raised later, only after the
                // order's Update has succeeded.
                _sageWrap.AuditController.OnProcess(_transformId, trans);
                
                CreateEntry(trans);
            }
        }

        void ISage50Import.Post()
        {
            
        }

        #endregion

        #region "Methods"

        // Create new Sales Order header and any transaction lines.
        private void CreateEntry(Transaction transaction)
        {
            SalesRecord customer = null;
            SopPost order = null;

            CurrencyData currency = null;
            SDOFile setup = null;

            // Every step from the setup lookup to Update sits inside this try. A bad customer, an
            // invalid payment type, a line error that is rethrown or a failed Update all end in
            // the single handler below.
            try
            {
                // Get setup records
                setup = (SDOFile)_application.CreateObject("SetupData");

                #region Check/Create Sales Order Header Record
                // The "as string" cast yields null when the field is missing or is not a string.
                // The customer lookup then finds no match and the order is rejected.
                string customerRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;
                
                // The customer record is the fallback source for many header fields below, as well
                // as for line discounts, nominal codes and tax codes.
                customer = _sageWrap.GetCustomerByRef(customerRef);
                if (customer  == null)
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, customerRef));

                // Sales Order Header
                sdoRecord custRec = customer as sdoRecord;
                // The customer's zero-based CURRENCY is shifted by one to select the currency
                // record. For example, CURRENCY 0 reads currency record 1, and its EXCHANGE_RATE
                // becomes the default FOREIGN_RATE.
                currency = (CurrencyData)_application.CreateObject("CurrencyData");

                // Note CURRENCY is index base 0
                currency.Read((_sageWrap.Read<byte>(custRec, "CURRENCY") + 1)); 

                order = (SopPost)_application.CreateObject("SOPPost");

                // ORDER_TYPE is written only when the transaction supplies it; otherwise the
                // header keeps whatever type the new SOPPost already has.
                if (transaction.HasField("ORDER_TYPE") && transaction.IsFieldSet("ORDER_TYPE"))
                {
                    _sageWrap.SetField(order.Header, "ORDER_TYPE", transaction.GetValue<byte>("ORDER_TYPE"));

                    // Workaround to get the Sage 50 Order Quote Expiry date and Quote Status right 
                    // (prevents invalid date values from being passed in when it is NOT a Quote)
                    if (_sageWrap.Read<InvoiceType>(order.Header, "ORDER_TYPE") == InvoiceType.sdoSopQuote)
                    {
                        // The check above reads ORDER_TYPE back from the header, so it tests the
                        // value Sage actually stored. QUOTE_EXPIRY and QUOTE_STATUS are touched
                        // only for quotes, with 1 passed as the status value alongside the
                        // transaction.
                        _sageWrap.SetField(order.Header, "QUOTE_EXPIRY", transaction);
                        _sageWrap.SetField(order.Header, "QUOTE_STATUS", transaction, (byte)1);
                    }
                }

                _sageWrap.SetField(order.Header, "ACCOUNT_REF", customerRef);
                // Passing the customer record lets the name and invoice address come from the
                // account when the transaction does not give them.
                _sageWrap.SetField(order.Header, "NAME", transaction, custRec);
                _sageWrap.SetField(order.Header, "ADDRESS_1", transaction, custRec);
                _sageWrap.SetField(order.Header, "ADDRESS_2", transaction, custRec);
                _sageWrap.SetField(order.Header, "ADDRESS_3", transaction, custRec);
                _sageWrap.SetField(order.Header, "ADDRESS_4", transaction, custRec);
                _sageWrap.SetField(order.Header, "ADDRESS_5", transaction, custRec);

                // The date passed with the transaction is today's date as a long date string, so
                // its text follows the current culture.
                _sageWrap.SetField(order.Header, "ORDER_DATE", transaction, DateTime.Now.Date.ToLongDateString());

                // Exchange Rate and Currency
                _sageWrap.SetField(order.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currency, "EXCHANGE_RATE"));
                // CURRENCY and CURRENCY_USED receive the customer's raw zero-based code, not the
                // shifted value used to read the currency record.
                _sageWrap.SetField(order.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(custRec, "CURRENCY"));
                _sageWrap.SetField(order.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(custRec, "CURRENCY"));

                // Delivery Name + Address
                if (transaction.HasField("DELIVERY_NAME") && transaction.IsFieldSet("DELIVERY_NAME"))
                {
                    // When a delivery name is given, all six delivery fields come from the
                    // transaction; blank address lines there are not filled from the customer.
                    _sageWrap.SetField(order.Header, "DELIVERY_NAME", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    // Without a delivery name, all six values come from the customer's delivery
                    // fields; note that the customer field is DEL_NAME while the header field is
                    // DELIVERY_NAME.
                    _sageWrap.SetField(order.Header, "DELIVERY_NAME", _sageWrap.Read<string>(custRec, "DEL_NAME"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(custRec, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(custRec, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(custRec, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(custRec, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(order.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(custRec, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(order.Header, "CUST_ORDER_NUMBER", transaction);
                // The header field name differs from the customer field it falls back to, so the
                // customer's TELEPHONE field is named explicitly.
                _sageWrap.SetField(order.Header, "CUST_TEL_NUMBER", transaction, custRec, "TELEPHONE");
                _sageWrap.SetField(order.Header, "CONTACT_NAME", transaction, custRec);
                _sageWrap.SetField(order.Header, "TAKEN_BY", transaction);
                _sageWrap.SetField(order.Header, "NOTES_1", transaction);
                _sageWrap.SetField(order.Header, "NOTES_2", transaction);
                _sageWrap.SetField(order.Header, "NOTES_3", transaction);
                _sageWrap.SetField(order.Header, "DUNS_NUMBER", transaction, custRec);
                _sageWrap.SetField(order.Header, "DESPATCH_DATE", transaction);

                // Carriage (Amount and Tax)
                _sageWrap.SetField(order.Header, "CARR_NET", transaction);
                // The tax code must be stored before it is read back on the next line, because the
                // carriage tax rate is looked up from the stored code.
                _sageWrap.SetTaxCodeField(order.Header, "CARR_TAX_CODE", transaction);
                int taxCode = _sageWrap.Read<int>(order.Header, "CARR_TAX_CODE");
                decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCode);
                // Rounds to two places with decimal.Round's default to-even mode. For example, a
                // net of 10.99 at 17.5 gives 1.923250, stored as 1.92, and 0.125 would round to
                // 0.12.
                decimal carriageTax = decimal.Round(_sageWrap.Read<decimal>(order.Header, "CARR_NET") * (taxRate / 100M), 2);   // Total = (netAmt * (taxRate / 100))
                _sageWrap.SetField(order.Header, "CARR_TAX", carriageTax);
                // This runs after the computed amount has been stored, so a CARR_TAX taken from
                // the transaction here is written last.
                _sageWrap.SetField(order.Header, "CARR_TAX", transaction);

                // Carriage Details
                _sageWrap.SetFieldForeignKeyObject(transaction, "COURIER", order.Header, "CourierWWWData", "NAME", null, string.Empty);
                // The carriage nominal code and department come from the setup record's
                // INVOICE_CARR_NOMINAL and INVOICE_CARR_DEPT when the transaction has none.
                _sageWrap.SetField(order.Header, "CARR_NOM_CODE", transaction, setup, "INVOICE_CARR_NOMINAL");
                _sageWrap.SetField(order.Header, "CARR_DEPT_NUMBER", transaction, setup, "INVOICE_CARR_DEPT");

                // Consignment Number
                _sageWrap.SetField(order.Header, "CONSIGNMENT_REF", transaction);

                // Credit Terms
                _sageWrap.SetField(order.Header, "SETTLEMENT_DISC_RATE", transaction, custRec);
                _sageWrap.SetField(order.Header, "SETTLEMENT_DUE_DAYS", transaction, custRec);

                // GL Details
                _sageWrap.SetTaxCodeField(order.Header, "GLOBAL_TAX_CODE", transaction);
                // The global nominal code is resolved against NominalRecord by ACCOUNT_REF, with
                // no customer fallback. The department on the line after it falls back to the
                // customer's DEPT_NUMBER.
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", order.Header, "NominalRecord", "ACCOUNT_REF", null, string.Empty);
                _sageWrap.SetField(order.Header, "GLOBAL_DETAILS", transaction);
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER", order.Header, "DepartmentData", "NUMBER", custRec, "DEPT_NUMBER");

                // Payment Details
                _sageWrap.SetField(order.Header, "PAYMENT_REF", transaction);
                _sageWrap.SetField(order.Header, "BANK_CODE", transaction);
                // Without a PAYMENT_TYPE the type stays 0. "SR" maps to sdoSR.
                TransType payType = 0;
                if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
                {
                    // An unrecognised value makes TranslatePaymentType throw a FormatException.
                    // This happens before any lines are added, so the order is never updated.
                    payType = TranslatePaymentType(transaction.GetValue("PAYMENT_TYPE") as string);
                }
                _sageWrap.SetField(order.Header, "PAYMENT_TYPE", (byte)payType);

                _sageWrap.SetField(order.Header, "AMOUNT_PREPAID", transaction);

                #endregion
                
                // Add Order Lines
                if (_iterator.HasChild(SAGE50_SOP_ORDER_DETAIL))
                {
                    // MoveChild changes the shared iterator's level; from here Read returns the
                    // order's detail records until they run out.
                    if (_iterator.MoveChild(SAGE50_SOP_ORDER_DETAIL))
                    {
                        int detailLineCount = 0;
                        while (_iterator.Read())
                        {
                            detailLineCount++;
                            // The customer record is passed along so lines can take discount,
                            // nominal, department and tax defaults from the account.
                            CreateDetailEntry(order, _iterator.Item(), custRec);
                        }

                        // Runs only if every line returned normally. If a line error is rethrown,
                        // the finally block below instead sees a non-header TransactionId and
                        // moves back to the parent.
                        _iterator.MoveParent();
                    }
                }
                
                // Description of Purchase
                _sageWrap.SetField(order.Header, "NETVALUE_DESCRIPTION", transaction);
                // These values and DUE_DATE are written after all lines have been added, just
                // before Update.
                _sageWrap.SetField(order.Header, "NETVALUE_DISCOUNT", transaction);
                _sageWrap.SetField(order.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);

                _sageWrap.SetField(order.Header, "DUE_DATE", transaction);
                
                //  Post sales order
                if (!order.Update())
                {
                    // A false result from Update is turned into an exception, so it is logged and
                    // handled by the same error policy as any other failure.
                    throw new Sage50ImportException("Error whilst updating Order.");
                }
                else
                {
                    // Return generated Order Number
                    if (transaction.HasField("ORDER_NUMBER"))
                    {
                        // The generated number is copied back only when the transaction already
                        // defines an ORDER_NUMBER field.
                        transaction.SetFieldValue("ORDER_NUMBER", _sageWrap.Read<int>(order.Header, "ORDER_NUMBER"), true);
                    }
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch(Exception ex)
            {
                // Logs against the header transaction before the policy decides whether the run
                // goes on.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SOP_ORD_IMP_ERR);

                // Do And Option
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        // Abort rethrows out of CreateTransactions and ends the run. Continue and
                        // RejectRecord skip this order only, and any unlisted value also falls out
                        // of the switch and is absorbed.
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue: case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
            
            finally
            {
                // Exit Header level
                if (_iterator.Item().TransactionId != SAGE50_SOP_ORDER)
                    _iterator.MoveParent();

                customer = null;
                setup = null;
            }
        }

        
        // Create transaction line for newly created order header.
        private void NewCreateDetail(SopPost invoice, Transaction transaction, sdoRecord customer)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                SopItem detail = (SopItem)_sageWrap.Add(invoice.Items);

                string code = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ? (transaction.GetValue<string>("STOCK_CODE")) : (string.Empty);
                string stockCode = code;

                _sageWrap.SetField(detail, "STOCK_CODE", stockCode);
                _sageWrap.SetField(detail, "DESCRIPTION", transaction);

                StockRecord stockRec = _sageWrap.GetStockCodeByRef(stockCode);
                _sageWrap.SetField(detail, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockRec, "NOMINAL_CODE"));

                // Sage tax code must be used, custom tax code not accepted.
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(detail, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    _sageWrap.SetField(detail, "TAX_CODE", _sageWrap.Read<int>(stockRec, "TAX_CODE"));
                }

                decimal unitPrice = transaction.GetValue<decimal>("UNIT_PRICE");
                decimal qtyOrdered = transaction.GetValue<decimal>("QTY_ORDER");
                decimal itemDiscount = 0.0000M;

                decimal amount = qtyOrdered * unitPrice;

                // Calculate DISCOUNT RATE from DISCOUNT AMOUNT
                if (unitPrice != 0.0M && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {
                    decimal discountAmount = transaction.GetValue<decimal>("DISCOUNT_AMOUNT");
                    itemDiscount = (discountAmount / amount) * 100;
                    _sageWrap.SetField(detail, "ADD_DISC_RATE", itemDiscount);
                }

                _sageWrap.SetField(detail, "QTY_ORDER", qtyOrdered);
                _sageWrap.SetField(detail, "UNIT_PRICE", unitPrice);

                _sageWrap.SetField(detail, "FULL_NET_AMOUNT", amount);

                // Calculate line NET AMOUNT = (QTY_ORDERED * UNIT_PRICE) - ((QTY_ORDERED * UNIT_PRICE / 100) * ADD_DISC_RATE)
                decimal discountTotal = amount / 100M * itemDiscount;
                _sageWrap.SetField(detail, "NET_AMOUNT", amount - discountTotal);

                // Explicitly defined TAX_AMOUNT
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                {
                    _sageWrap.SetField(detail, "TAX_FLAG", 1);
                    _sageWrap.SetField(detail, "TAX_AMOUNT", transaction);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SOP_ORD_DTL_IMP_ERR);

                // Do And Option
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort: case eTransformErrorAction.eTransformErrorActionContinue:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
        }


        // Create transaction line for newly created order header.
        private void CreateDetailEntry(SopPost invoice, Transaction transaction, sdoRecord customer)
        {
            // Each line gets its own OnProcess event. OnInsert follows only on the comment-line
            // early return or at the end of a fully built line.
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                // The new item is added to the order first; every later step writes its fields
                // onto this item.
                SopItem detail = (SopItem)_sageWrap.Add(invoice.Items);

                // check if this is a SERVICE ITEM LINE (description line) - we do not have WWData available as we are about to process lines
                string serviceItem = transaction.GetValueNullReturn("SERVICE_FLAG") as string;
                // SERVICE_FLAG is mapped through InvoiceItemType only when it is a non-empty
                // string; otherwise the item keeps its default type.
                if (!string.IsNullOrEmpty(serviceItem))
                {
                    _sageWrap.SetFieldByEnumeratedType(detail, "SERVICE_FLAG", transaction, typeof(InvoiceItemType));
                }
                
                // A missing or unset STOCK_CODE becomes an empty string, which then takes the
                // standard stock path and must resolve to a stock record.
                string code = (transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")) ? (transaction.GetValue<string>("STOCK_CODE")) : (string.Empty);
                string stockCode = code;

                // "M" and "S3" are matched exactly and case-sensitively. Every other code,
                // including an empty one, is treated as a real stock code.
                bool isCommentLine = (stockCode == "M");
                bool isServiceItem = (stockCode == "S3");

                StockRecord stockRec = null;
                if (isCommentLine)
                {
                    _sageWrap.SetField(detail, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(detail, "DESCRIPTION", transaction);
                    _sageWrap.SetField(detail, "COMMENT_1", transaction);
                    _sageWrap.SetField(detail, "COMMENT_2", transaction);
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    // Comment lines stop here with no quantity, price, nominal code or tax, and
                    // are audited as inserted.
                    return;
                }
                else
                {
                    // existing no stock code row
                    if (isServiceItem)
                    {
                        _sageWrap.SetField(detail, "STOCK_CODE", stockCode);
                        _sageWrap.SetField(detail, "DESCRIPTION", transaction);
                    }
                    else
                    {
                        // standard stock code row - get the stock data
                        _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", detail, "StockRecord", "STOCK_CODE", null, string.Empty);
                        // The foreign key call sets STOCK_CODE on the line from StockRecord. The
                        // record is then fetched again to provide the defaults used below.
                        stockRec = _sageWrap.GetStockCodeByRef(stockCode);

                        if (stockRec == null)
                        {
                            // An unknown stock code rejects the line, and the error policy below
                            // then decides what happens to the whole order.
                            throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, stockCode));
                        }

                        // The stock record's DESCRIPTION and UNIT_OF_SALE are passed as the values
                        // to use when the transaction gives none.
                        _sageWrap.SetField(detail, "DESCRIPTION", transaction, _sageWrap.Read<string>(stockRec, "DESCRIPTION"));
                        _sageWrap.SetField(detail, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stockRec, "UNIT_OF_SALE"));
                    }
                }
                // These text and comment fields are shared by service and stock lines.
                _sageWrap.SetField(detail, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(detail, "TEXT", transaction);
                _sageWrap.SetField(detail, "COMMENT_1", transaction);
                _sageWrap.SetField(detail, "COMMENT_2", transaction);

                if (isServiceItem)
                {
                    // Load from Customer
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", detail, "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");
                    // S3 lines have no stock record, so the nominal code and department default to
                    // the customer's DEF_NOM_CODE and DEPT_NUMBER.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", detail, "DepartmentData", "NUMBER", customer, "DEPT_NUMBER");
                }
                else
                {
                    // Lookup Stock Code value or allow use of explicit mapping
                    _sageWrap.SetField(detail, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockRec, "NOMINAL_CODE"));
                    // stockRec is non-null here, because a missing record would already have
                    // thrown.
                    _sageWrap.SetField(detail, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stockRec, "DEPT_NUMBER"));
                }

                // The quantity has to be stored before the price lookup and the reads below, which
                // take QTY_ORDER from the item.
                _sageWrap.SetField(detail, "QTY_ORDER", transaction);

                // This sets value but Sage takes precedence and will set it
                // to what we have passed in anyway
                _sageWrap.SetField(detail, "UNIT_PRICE", transaction, _sageWrap.DetermineCustomerPrice(_sageWrap.Read<string>(detail, "STOCK_CODE"), _sageWrap.Read<string>(customer, "ACCOUNT_REF")));

                // If the item's DISCOUNT_RATE reads as 0, the customer's rate is used instead. For
                // example, a customer rate of 5 with a line rate of 0 gives 5.
                decimal customerDiscount = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
                decimal itemDiscount = _sageWrap.Read<decimal>(detail, "DISCOUNT_RATE");  // S50 normal invoice DISCOUNT_RATE not ADD_DISC_RATE
                itemDiscount = (itemDiscount == 0.0M) ? customerDiscount : itemDiscount;

                // Quantity and price are read back from the item, so the calculation uses the
                // values Sage holds after the price lookup or mapping.
                decimal qtyOrdered = _sageWrap.Read<decimal>(detail, "QTY_ORDER");
                decimal unitPrice = _sageWrap.Read<decimal>(detail, "UNIT_PRICE");
                // For example, 3 × 19.99 = 59.97 at 5% gives 2.9985, which rounds to 3.00, so the
                // net amount below becomes 56.97.
                decimal lineDiscountAmount = decimal.Round(qtyOrdered * unitPrice * (itemDiscount / 100M), 2);
                
                decimal amount = qtyOrdered * unitPrice;

                // Set NET AMOUNT less the discount amount; set again below from a given DISCOUNT AMOUNT.
                _sageWrap.SetField(detail, "NET_AMOUNT", amount - lineDiscountAmount);
                
                // Use given DISCOUNT AMOUNT
                if (unitPrice != 0.0M && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {
                    // A DISCOUNT_AMOUNT that is not stored as a string yields null here, and the
                    // rate-based net amount above stays in place.
                    string trans = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;
                    if (!string.IsNullOrEmpty(trans))
                    {
                        // When parsing fails, TryParse sets lineDiscountAmount to 0, so the rate
                        // and net amount below are recomputed with no discount.
                        decimal.TryParse(trans, out lineDiscountAmount);

                        // Re-calculate item Discount Percentage (ADD_DISC_RATE)
                        itemDiscount = (lineDiscountAmount / (qtyOrdered * unitPrice)) * 100M;
                        _sageWrap.SetField(detail, "ADD_DISC_RATE", itemDiscount);
                        _sageWrap.SetField(detail, "NET_AMOUNT", amount - lineDiscountAmount);
                    }
                }

                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // An explicit tax code must be a valid Sage tax code, or the line is rejected
                    // with the supplied value in the message.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                    {
                        _sageWrap.SetTaxCodeField(detail, "TAX_CODE", transaction);
                    }
                    else
                    {
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                    }
                }
                else
                {
                    // Without an explicit code, S3 lines take the customer's DEF_TAX_CODE and
                    // stock lines take the stock record's TAX_CODE.
                    if (isServiceItem)
                    {
                        // default to customer TAX_CODE
                        _sageWrap.SetField(detail, "TAX_CODE", _sageWrap.Read<int>(customer, "DEF_TAX_CODE"));
                    }
                    else
                    {
                        // standard sales row TAX_CODE value taken from stock record
                        _sageWrap.SetField(detail, "TAX_CODE", _sageWrap.Read<int>(stockRec, "TAX_CODE"));
                    }
                }

                // The code is read back from the item, so the rate lookup uses whichever code was
                // actually stored by the branches above.
                int taxCode = _sageWrap.Read<int>(detail, "TAX_CODE");

                // Calculate correct TAX RATE %
                decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCode);
                _sageWrap.SetField(detail, "TAX_RATE", taxRate);

                // Calculate correct TAX AMOUNT (for Tax Calculation overriding if neccessary)
                decimal lineDiscTotal = decimal.Round((amount - lineDiscountAmount) * (taxRate / 100M), 2);
                _sageWrap.SetField(detail, "TAX_FLAG", 1);
                _sageWrap.SetField(detail, "TAX_AMOUNT", lineDiscTotal);

                // Explicitly defined TAX AMOUNT
                if ((transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT")))
                {
                    // Written after the computed value, so an explicit TAX_AMOUNT from the
                    // transaction is the one that remains.
                    _sageWrap.SetField(detail, "TAX_AMOUNT", transaction);
                }
                
                
                
                _sageWrap.SetField(detail, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(detail, "EXT_ORDER_LINE_REF", transaction);
                _sageWrap.SetField(detail, "JOB_REFERENCE", transaction);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Logs against the line transaction, not the header.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SOP_ORD_DTL_IMP_ERR);

                // Do And Option
                switch (_errAction)
                {
                    // Abort and Continue rethrow into CreateEntry, which logs again under its own
                    // policy: Continue then skips the whole order, and Abort ends the run.
                    // RejectRecord drops only this line, and the order is still updated.
                    case eTransformErrorAction.eTransformErrorActionAbort: case eTransformErrorAction.eTransformErrorActionContinue:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
           
        }

        // Translate Invoice Types - S = Service, T = Standard Sales, C = Credit
        private InvoiceType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "SI":
                    return InvoiceType.sdoServiceInvoice;
                case "SC":
                    return InvoiceType.sdoServiceCredit;
            }

            try
            {
                InvoiceType iType = (InvoiceType)Enum.Parse(typeof(InvoiceType), docType, true);

                if (Enum.IsDefined(typeof(InvoiceType), iType))
                {
                    switch (iType)
                    {
                        case InvoiceType.sdoServiceInvoice:
                        case InvoiceType.sdoServiceCredit:
                        case InvoiceType.sdoProductInvoice:
                        case InvoiceType.sdoProductCredit:
                            return iType;
                    }
                }
            }
            catch (Exception)
            {
            }

            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "INVOICE_TYPE_CODE"));
        }

        private TransType TranslatePaymentType(string paymentType)
        {

            // "SA" and "SR" are shortcuts for sdoSA and sdoSR. Other values must parse to sdoSA or
            // sdoSR by name or number.
            switch (paymentType)
            {
                // Both shortcuts return before Enum.Parse, so their exact case matters; other
                // spellings go through the case-insensitive parse below.
                case "SA": return TransType.sdoSA; // Sales
                case "SR": return TransType.sdoSR; // Sales Return
            }

            try
            {
                // Accepts enum names in any case or numeric strings. A null or unparseable value
                // throws here and is caught below.
                TransType pType = (TransType)Enum.Parse(typeof(TransType), paymentType, true);

                // A numeric string parses even when it matches no member, so IsDefined screens it
                // out before the sdoSA/sdoSR check.
                if (Enum.IsDefined(typeof(TransType), pType))
                {
                    if (pType == TransType.sdoSA || pType == TransType.sdoSR)
                    {
                        return pType;
                    }
                }
            }
            catch (Exception)
            {
            }

            // Every rejected input, whether unparseable, undefined or another TransType, ends in
            // this FormatException naming the value and PAYMENT_TYPE.
            throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, paymentType, "PAYMENT_TYPE"));
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The finalizer takes the Dispose(false) path, which leaves the wrapper untouched and only
        /// clears the workspace reference.
        /// </summary>
        ~SOPOrder()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the wrapper that was handed to Initialise, so callers must not use that wrapper
        /// after this instance has been disposed.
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
                // Needs Initialise to have run first, because _sageWrap starts out null.
                _sageWrap.Dispose();
            }

            _application = null;
        }

    #endregion
    }
}
