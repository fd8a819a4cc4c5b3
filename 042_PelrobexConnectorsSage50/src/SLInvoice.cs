/*
 * Imports sales invoices into Sage 50 from a stream of transactions, in which each top-level
 * invoice transaction may carry child detail transactions. Initialise stores the iterator, error
 * policy and wrapper, and CreateTransactions checks the first top-level id before passing each
 * header to CreateEntry. CreateEntry builds a new InvoicePost header from the transaction,
 * offering the customer record, currency data and setup data as alternative sources. It then moves
 * the iterator into the detail children so CreateDetailEntry can add and price each item, returns
 * to the parent level and saves. Failures are handled by the error policy, and SaveAndLog saves a
 * partial invoice.
 */
using System;
using interop.sage50;
using Pelrobex.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Sage50
{
    internal class SLInvoice : ISage50Import, IDisposable
    {
        /// <summary>
        /// Required id of top-level transactions; the finally block in CreateEntry compares against
        /// it to restore the iterator level.
        /// </summary>
        private const string SAGE50_SL_INVOICE = "SLInvoice";
        /// <summary>
        /// Child transaction id walked for invoice lines.
        /// </summary>
        private const string SAGE50_SL_INVOICE_DETAIL = "SLInvoiceDetail";
        private WorkSpace _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        /// <summary>
        /// Initialises the 
        /// </summary>
        /// <param name="transformId"></param>
        /// <param name="iterator"></param>
        /// <param name="updateOperation"></param>
        /// <param name="errorAction"></param>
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
            // set iterator to top level
            if (!_iterator.EOF)
            {
                // MoveFirst comes before reading the id so that the first top-level transaction is
                // checked; a mismatch aborts the import outside any error policy.
                _iterator.MoveFirst();
                string transId = _iterator.Item().TransactionId;
                if (transId != SAGE50_SL_INVOICE)
                    throw new Exception(String.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID, transId, SAGE50_SL_INVOICE));
            }

            // This loop sees only headers, because CreateEntry reads the children itself and
            // returns the iterator to the parent level before control comes back here.
            while (_iterator.Read())
            {
                Transaction transaction = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
            }
        }

        void ISage50Import.Post()
        {
        }

        /// <summary>
        /// Creates Sales Invoice entry and initialises fields
        /// </summary>
        /// <param name="transaction"></param>
        private void CreateEntry(Transaction transaction)
        {
            // Declared outside the try so that the catch can save a partially built invoice and
            // finally can clear the customer.
            SalesRecord customer = null;
            InvoicePost invoice = null;
            CurrencyData currencyData = null;
            SDOFile context = null;
            try
            {
                // Access settings file
                context = (SDOFile)_application.CreateObject("SetupData");
                // Get customer from database and validate existence
                string customerRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;

                // A missing customer throws here and is then handled by the error policy in the
                // catch.
                customer = _sageWrap.GetCustomerByRef(customerRef);
                if (customer == null)
                    throw new Sage50ImportException(String.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, customerRef));

                sdoRecord customerR = customer as sdoRecord;
                currencyData = (CurrencyData)_application.CreateObject("CurrencyData");
                // The customer's CURRENCY value plus one selects the CurrencyData record, e.g.
                // CURRENCY 0 reads record 1.
                currencyData.Read(_sageWrap.Read<byte>(customerR, "CURRENCY") + 1);

                invoice = (InvoicePost)_application.CreateObject("InvoicePost");
                // Product invoice is the default when INVOICE_TYPE_CODE is unset; a value that
                // cannot be translated throws FormatException into the catch.
                InvoiceType docType = InvoiceType.sdoProductInvoice;
                if (transaction.HasField("INVOICE_TYPE_CODE") && transaction.IsFieldSet("INVOICE_TYPE_CODE"))
                {
                    // map into enumerated constant
                    docType = TranslateDocumentType(transaction.GetValue("INVOICE_TYPE_CODE") as string);
                }

                // unlike most API objects there is no type defined on the header object that 
                // governs the type of entry that will be created. This is achieved through the class.

                // Forward mapping of constant fix
                // Set class type
                switch (docType)
                {
                    // Each of the four document types sets a fixed numeric Type; any other docType
                    // leaves Type as created. CreateDetailEntry compares against 264 and 279 to
                    // default SERVICE_FLAG.
                    case InvoiceType.sdoProductInvoice:
                        invoice.Type = (InvoiceType)261;
                        break;
                    case InvoiceType.sdoProductCredit:
                        invoice.Type = (InvoiceType)265;
                        break;
                    case InvoiceType.sdoServiceCredit:
                        invoice.Type = (InvoiceType)279;
                        break;
                    case InvoiceType.sdoServiceInvoice:
                        invoice.Type = (InvoiceType)264;
                        break;
                }

                // We still use the sdoRecord field index API to set fields
                // because it doesn't matter what Product or Service entry is used
                // to set fields - they are indexed the same
                _sageWrap.SetField(invoice.Header, "INVOICE_TYPE_CODE", docType);
                // Set invoice number
                _sageWrap.SetField(invoice.Header, "INVOICE_NUMBER", invoice.GetNextNumber());
                _sageWrap.SetField(invoice.Header, "ACCOUNT_REF", customerRef);
                // For NAME and the five address lines the customer record is passed alongside the
                // transaction.
                _sageWrap.SetField(invoice.Header, "NAME", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "ADDRESS_1", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "ADDRESS_2", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "ADDRESS_3", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "ADDRESS_4", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "ADDRESS_5", transaction, customerR);
                // The fallback argument here is today's date as a long date string.
                _sageWrap.SetField(invoice.Header, "INVOICE_DATE", transaction, DateTime.Now.ToLongDateString());
                _sageWrap.SetField(invoice.Header, "ORDER_NUMBER", transaction);

                // Set currency information
                _sageWrap.SetField(invoice.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currencyData, "EXCHANGE_RATE"));
                // CURRENCY and CURRENCY_USED both receive the customer's currency as the
                // alternative argument.
                _sageWrap.SetField(invoice.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(customerR, "CURRENCY"));
                _sageWrap.SetField(invoice.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(customerR, "CURRENCY"));
                // Set delivery information
                if (transaction.HasField("DEL_NAME") && transaction.IsFieldSet("DEL_NAME"))
                {
                    // DEL_NAME alone chooses the source. When it is set, the name and all five
                    // delivery lines come from the transaction; otherwise all six come from the
                    // customer record, so the two sources are never mixed.
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", transaction.GetValue<string>("DEL_NAME"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", _sageWrap.Read<string>(customerR, "DEL_NAME"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(customerR, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(customerR, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(customerR, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(customerR, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(customerR, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(invoice.Header, "CUST_ORDER_NUMBER", transaction);
                _sageWrap.SetField(invoice.Header, "CUST_TEL_NUMBER", transaction, customerR, "TELEPHONE");
                _sageWrap.SetField(invoice.Header, "CONTACT_NAME", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "TAKEN_BY", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_1", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_2", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_3", transaction);
                _sageWrap.SetField(invoice.Header, "DUNS_NUMBER", transaction, customerR);

                // Carriage information
                _sageWrap.SetField(invoice.Header, "CARR_NET", transaction);
                _sageWrap.SetTaxCodeField(invoice.Header, "CARR_TAX_CODE", transaction);
                // The code is read back from the header after SetTaxCodeField, so the tax uses
                // whatever code ended up there. Example: CARR_NET 10.00 at rate 20 gives 2.00;
                // Decimal.Round rounds midpoints to even, so 0.125 becomes 0.12.
                int tax_code = _sageWrap.Read<int>(invoice.Header, "CARR_TAX_CODE");
                decimal tax_rate = _sageWrap.GetTaxRateByTaxCodeId(tax_code);
                decimal carr_tax = Decimal.Round((_sageWrap.Read<decimal>(invoice.Header, "CARR_NET")) * (tax_rate / 100m), 2);

                _sageWrap.SetField(invoice.Header, "CARR_TAX", carr_tax);

                // This transaction-based call runs after the computed CARR_TAX has been written.
                _sageWrap.SetField(invoice.Header, "CARR_TAX", transaction);
                // Setup data supplies the INVOICE_CARR_NOMINAL and INVOICE_CARR_DEPT keys as
                // alternatives for carriage nominal and department.
                _sageWrap.SetField(invoice.Header, "CARR_NOM_CODE", transaction, context, "INVOICE_CARR_NOMINAL");
                _sageWrap.SetField(invoice.Header, "CARR_DEPT_NUMBER", transaction, context, "INVOICE_CARR_DEPT");
                _sageWrap.SetField(invoice.Header, "CONSIGNMENT_REF", transaction);

                // Settlement Discounts
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DISC_RATE", transaction, customerR);
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DUE_DAYS", transaction, customerR);

                // Global Nominal Analysis
                _sageWrap.SetTaxCodeField(invoice.Header, "GLOBAL_TAX_CODE", transaction);
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", invoice.Header, "NominalRecord", "ACCOUNT_REF", null, String.Empty);
                _sageWrap.SetField(invoice.Header, "GLOBAL_DETAILS", transaction);
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER", invoice.Header, "DepartmentData", "NUMBER", customerR, "DEPT_NUMBER");
                _sageWrap.SetField(invoice.Header, "PAYMENT_REF", transaction);
                _sageWrap.SetField(invoice.Header, "BANK_CODE", transaction);

                // Payment
                TransType paymentType = TransType.sdoSR;
                // SR is the default; a PAYMENT_TYPE that cannot be translated throws
                // FormatException into the catch.
                if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
                    paymentType = TranslatePaymentType(transaction.GetValue("PAYMENT_TYPE") as string);
                // Stored on the header as a byte.
                _sageWrap.SetField(invoice.Header, "PAYMENT_TYPE", (byte)paymentType);
                _sageWrap.SetField(invoice.Header, "AMOUNT_PREPAID", transaction);

                // HasChild is checked before MoveChild; if CreateDetailEntry throws, MoveParent
                // below is skipped and the finally block returns the iterator instead.
                if (_iterator.HasChild(SAGE50_SL_INVOICE_DETAIL) && _iterator.MoveChild(SAGE50_SL_INVOICE_DETAIL))
                {
                    int detailCount = 0;
                    while (_iterator.Read())
                    {
                        detailCount++;
                        CreateDetailEntry(invoice, _iterator.Item(), customer as sdoRecord);
                    }
                    _iterator.MoveParent();
                }

                // The net value fields are set only after all items have been added.
                _sageWrap.SetField(invoice.Header, "NETVALUE_DESCRIPTION", transaction);
                _sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT", transaction);
                _sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);

                // A false result is turned into an exception so that the error policy handles it.
                if (!invoice.Update())
                    throw new Sage50ImportException("Error whilst updating Invoice.");

                // Writes the number assigned to the saved invoice back into the transaction, but
                // only when the transaction has that field.
                if (transaction.HasField("INVOICE_NUMBER"))
                    transaction.SetFieldValue("INVOICE_NUMBER", _sageWrap.Read<int>(invoice.Header, "INVOICE_NUMBER"), true);

                // Audit the transaction entry
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // Handle the error accordingly
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                        _sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR);
                        throw;
                    case eTransformErrorAction.SaveAndLog:
                        _sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR_SAVED);
                        // save whetever was created
                        if (invoice != null) invoice.Update();
                        _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        break;
                    case eTransformErrorAction.Log:
                        _sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_IMP_ERR);
                        break;
                }
            }
            finally
            {
                // move iterator to parent
                if (_iterator.Item().TransactionId != SAGE50_SL_INVOICE)
                    _iterator.MoveParent();
                // After a failure inside the detail loop the current item is a detail transaction,
                // so the MoveParent above puts the iterator back at header level before the next
                // top-level Read.
                customer = null;
            }
        }

        /// <summary>
        /// Creates Sales Invoice Detail entry and initialises fields
        /// </summary>
        /// <param name="invoice"></param>
        /// <param name="transaction"></param>
        /// <param name="customer"></param>
        private void CreateDetailEntry(InvoicePost invoice, Transaction transaction, sdoRecord customer)
        {
            // Audited as processed before the item is added, so failing lines are recorded too.
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            try
            {
                // The item is added first so that every later step writes into it. An explicit
                // SERVICE_FLAG always wins; otherwise, for the two service Type values set in
                // CreateEntry, the flag defaults to quantity-service, and product documents
                // without a flag leave it unset.
                InvoiceItem invoiceItem = (InvoiceItem)_sageWrap.Add(invoice.Items);
                // A special flag is used here to criss-cross fields because type and service flag are allowed
                // to be non-matching by accident.
                //
                // This allows a product to have no service code and not create a constraint error
                // The SERVICE_FLAG field however needs to be consistent
                if (!String.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string))
                    _sageWrap.SetFieldByEnumeratedType(invoiceItem, "SERVICE_FLAG", transaction, typeof(InvoiceItemType));
                else if (invoice.Type == (InvoiceType)264 || invoice.Type == (InvoiceType)279)
                    _sageWrap.SetField(invoiceItem, "SERVICE_FLAG", InvoiceItemType.sdoItemQtyService);

                // An empty string when STOCK_CODE is unset.
                string stockCode = transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE") ? transaction.GetValue<string>("STOCK_CODE") : String.Empty;
                // Navigation
                string navValue = stockCode;

                // Special stock entries requiring text information
                bool isTextItem = navValue == "S3";
                // "M" marks a message line and "S3" a text line; any other code is looked up as a
                // stock record.
                bool isMessageItem = navValue == "M";
                StockRecord stockRef = null;

                // A message line gets only code, description and comments, is audited and returns
                // early, so it has no pricing or tax.
                if (isMessageItem)
                {
                    // Trivial to create note field for invoice item
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", navValue);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);

                    // Audit the transaction entry
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    return;
                }

                if (isTextItem)
                {
                    // A text line has no stock record; later its nominal code, department and tax
                    // code fall back to the customer record.
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", navValue);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                }
                else
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", invoiceItem, "StockRecord", "STOCK_CODE", null, String.Empty);
                    stockRef = _sageWrap.GetStockCodeByRef(navValue);

                    // An unknown stock code throws before any pricing is done.
                    if (stockRef == null)
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM, navValue));

                    // The stock record's description and unit of sale are passed as the
                    // alternative source.
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction, _sageWrap.Read<string>(stockRef, "DESCRIPTION"));
                    _sageWrap.SetField(invoiceItem, "UNIT_OF_SALE", transaction, _sageWrap.Read<string>(stockRef, "UNIT_OF_SALE"));
                }

                // Set fields
                _sageWrap.SetField(invoiceItem, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(invoiceItem, "TEXT", transaction);
                if (isTextItem)
                    _sageWrap.SetDetailTextField(invoiceItem, "DETAIL_TEXT", transaction);
                _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);

                if (isTextItem)
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", invoiceItem, "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");
                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", invoiceItem, "DepartmentData", "NUMBER", customer, "DEPT_NUMBER");
                }
                else
                {
                    // For stock lines, the stock record's nominal code and department are the
                    // alternative values.
                    _sageWrap.SetField(invoiceItem, "NOMINAL_CODE", transaction, _sageWrap.Read<string>(stockRef, "NOMINAL_CODE"));
                    _sageWrap.SetField(invoiceItem, "DEPT_NUMBER", transaction, _sageWrap.Read<int>(stockRef, "DEPT_NUMBER"));
                }
                _sageWrap.SetField(invoiceItem, "QTY_ORDER", transaction);
                _sageWrap.SetField(invoiceItem, "UNIT_OF_SALE", transaction);
                _sageWrap.SetField(invoiceItem, "UNIT_PRICE", transaction);
                _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", transaction, customer);
                // use customer default if not set
                decimal customerDiscountRate = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
                decimal discountRate = _sageWrap.Read<decimal>(invoiceItem, "DISCOUNT_RATE");
                discountRate = discountRate == Decimal.Zero ? customerDiscountRate : discountRate;
                decimal qtyOrder = _sageWrap.Read<decimal>(invoiceItem, "QTY_ORDER");
                decimal unitPrice = _sageWrap.Read<decimal>(invoiceItem, "UNIT_PRICE");
                decimal discountAmount = Decimal.Round((qtyOrder * unitPrice) * (discountRate / 100m), 2);
                // An explicit DISCOUNT_AMOUNT recomputes the rate backwards. Example: quantity 4,
                // price 25, amount "5" gives rate 5 / 100 × 100 = 5. If TryParse fails, the amount
                // becomes 0 and so does the rate.
                if (unitPrice != Decimal.Zero && transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                {
                    // backwards calculation from DISCOUNT_AMOUNT field
                    string discAmount = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;
                    if (!String.IsNullOrEmpty(discAmount))
                    {
                        Decimal.TryParse(discAmount, out discountAmount);
                        // set new discount rate
                        discountRate = discountAmount / (qtyOrder * unitPrice) * 100m;
                        _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", discountRate);
                    }
                }

                // calc net amount
                decimal netAmount = (qtyOrder * unitPrice) - discountAmount;
                // set discount amount
                _sageWrap.SetField(invoiceItem, "DISCOUNT_AMOUNT", discountAmount);
                // set net amount
                _sageWrap.SetField(invoiceItem, "NET_AMOUNT", netAmount);
                // NET_AMOUNT and FULL_NET_AMOUNT receive the same value.
                _sageWrap.SetField(invoiceItem, "FULL_NET_AMOUNT", netAmount);
                // Tax codes
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // Tax code precedence: a transaction code, which must be valid or the line
                    // throws; then the customer DEF_TAX_CODE for text lines; then the stock
                    // record's TAX_CODE.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                        _sageWrap.SetTaxCodeField(invoiceItem, "TAX_CODE", transaction);
                    else
                        throw new Sage50ImportException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE", transaction.GetValueNullReturn("TAX_CODE")));
                }
                else if (isTextItem)
                {
                    _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(customer, "DEF_TAX_CODE"));
                }
                else
                {
                    _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(stockRef, "TAX_CODE"));
                }

                // The rate comes from the final code on the item. Example: net 90.00 at rate 20
                // gives tax 18.00.
                int tax_code = _sageWrap.Read<int>(invoiceItem, "TAX_CODE");
                decimal tax_rate = _sageWrap.GetTaxRateByTaxCodeId(tax_code);
                _sageWrap.SetField(invoiceItem, "TAX_RATE", tax_rate);
                decimal taxAmount = Decimal.Round(netAmount * (tax_rate / 100m), 2);
                _sageWrap.SetField(invoiceItem, "TAX_FLAG", 1);
                _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", taxAmount);
                // A TAX_AMOUNT set in the transaction is applied after the computed amount.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                    _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", transaction);

                _sageWrap.SetField(invoiceItem, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(invoiceItem, "EXT_ORDER_LINE_REF", transaction);

                // Audit the transaction entry
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                // Always logged. ThrowException and Log rethrow into CreateEntry, which applies
                // its own policy; SaveAndLog and other values return, and the invoice continues
                // with its remaining lines.
                _sageWrap.LogError(transaction, e, Sage50Rsrc.SL_INV_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                        throw;
                    case eTransformErrorAction.Log:
                        throw;
                    // Cannot save a detail or a header - don't save
                    case eTransformErrorAction.SaveAndLog:
                    default:
                        return;
                }
            }
        }

        /// <summary>
        /// "SI" and "SC" map directly. Any other string is parsed case-insensitively as an enum
        /// name or number and accepted only if it is service invoice, service credit, product
        /// credit or the value 0; everything else, including a parse failure, ends in
        /// FormatException.
        /// </summary>
        private InvoiceType TranslateDocumentType(string docType)
        {
            // navigation
            switch (docType)
            {
                // directly specified
                case "SI":
                    return InvoiceType.sdoServiceInvoice;
                case "SC":
                    return InvoiceType.sdoServiceCredit;
                // constant/ sage reference
                default:
                    try
                    {
                        // Enum.Parse throws on null or unknown names; the empty catch sends those
                        // cases to the FormatException below.
                        InvoiceType entryType = (InvoiceType)Enum.Parse(typeof(InvoiceType), docType, true);
                        if (Enum.IsDefined(typeof(InvoiceType), entryType))
                        {
                            // navigation
                            switch (entryType)
                            {
                                case InvoiceType.sdoServiceInvoice:
                                case InvoiceType.sdoServiceCredit:
                                    return entryType;
                                default:
                                    if ((int)entryType == 0 || entryType == InvoiceType.sdoProductCredit)
                                        return entryType;
                                    break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
            throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, docType, "INVOICE_TYPE_CODE"));
        }

        /// <summary>
        /// Same pattern as TranslateDocumentType: "SA" and "SR" map directly, a parsed value is
        /// accepted only if it is sdoSA or sdoSR, and anything else throws FormatException.
        /// </summary>
        private TransType TranslatePaymentType(string paymentType)
        {
            // navigation
            switch (paymentType)
            {
                // directly specified
                case "SA":
                    return TransType.sdoSA;
                case "SR":
                    return TransType.sdoSR;
                // constant/ sage reference
                default:
                    try
                    {
                        TransType pType = (TransType)Enum.Parse(typeof(TransType), paymentType, true);
                        if (Enum.IsDefined(typeof(TransType), pType))
                        {
                            if (pType == TransType.sdoSA || pType == TransType.sdoSR)
                                return pType;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
            throw new FormatException(String.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, paymentType, "PAYMENT_TYPE"));
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
                obj.Dispose();
        }

        ~SLInvoice()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize keeps the finalizer from running after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override for any managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
