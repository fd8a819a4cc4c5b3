/*
 * Imports sales invoices into Sage50 from a transaction iterator, creating and updating one
 * invoice for each top-level record. Initialise stores the iterator, the wrapper, the error action
 * and the workspace, so it has to run before CreateTransactions. CreateTransactions checks the
 * first record's ID and then hands each header record to CreateEntry. CreateEntry fills the
 * invoice header from transaction fields, the customer record, currency data and setup data, and
 * moves the shared iterator into the child detail records so CreateDetailEntry can add one line
 * per record. After that it updates the invoice and writes the generated number back, and both
 * entry methods report to the audit controller and handle failures according to the stored error
 * action.
 */
using System;

using Pelrobex.Data.Transform;
using Pelrobex.Resources;

using Logger = Pelrobex.Log.Logger;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Manages the import of Sage50 Sales Invoices
    /// </summary>
    internal class SLInvoice : ISage50Import, IDisposable
    {
        #region Variable Declarations

        /// <summary>
        /// Transaction IDs for header and detail records. CreateTransactions rejects data whose
        /// first record has another ID. CreateEntry uses the detail ID to find child records and
        /// the header ID in its finally block to check where the iterator is.
        /// </summary>
        private const string
            SAGE50_SL_INVOICE = "SLInvoice",
            SAGE50_SL_INVOICE_DETAIL = "SLInvoiceDetail";

        /// <summary>
        /// Workspace taken from the wrapper in Initialise; CreateEntry creates every Sage50 object
        /// it needs through its CreateObject method.
        /// </summary>
        private interop.sage50.WorkSpace _application;
        /// <summary>
        /// Read in both catch blocks to decide whether a failure is rethrown or logged and skipped.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Cursor shared by the methods. CreateTransactions reads header records with it, and
        /// CreateEntry moves it down into detail records and back up, so its position has to be
        /// restored before control returns to the outer loop.
        /// </summary>
        private TransactionIterator _iterator;
        private Sage50APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOp;

        #endregion
        #region Interface Members

        /// <summary>
        /// Initialises the ERP object ready to import data
        /// </summary>
        /// <param name="transformId">The ID of the transform in use</param>
        /// <param name="iterator">The iterator containing the data</param>
        /// <param name="updateOperation">Specifies whether we are performing an add or edit operation</param>
        /// <param name="errorAction">Specifies what action is to be taken if an error occurs</param>
        /// <param name="wrapper">The wrapper being used to handle Sage50 data</param>
        void ISage50Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation,
            eTransformErrorAction errorAction, Sage50APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOp = updateOperation;
            _sageWrap = wrapper;
            // Cached here so CreateEntry can create Sage50 objects without going back through the
            // wrapper.
            _application = wrapper.Application;
        }

        /// <summary>
        /// Works through a list of transactions and updates Sage50 records
        /// </summary>
        void ISage50Import.CreateTransactions()
        {
            // The type check only runs when the iterator has data; an empty iterator skips it.
            if (!_iterator.EOF)
            {
                // Rewound so the check looks at the first record.
                _iterator.MoveFirst();

                var tranId = _iterator.Item().TransactionId;

                // A first record of any other transaction type stops the whole import before any
                // invoice is created, whatever the error action is.
                if (tranId != SAGE50_SL_INVOICE)
                    throw new Exception(string.Format(Sage50Rsrc.INVALID_ENTRY_TRAN_ID,
                                                      tranId, SAGE50_SL_INVOICE));
            }

            // Each Read moves to the next header record. CreateEntry returns the iterator to the
            // header level before it returns, so this loop keeps reading headers.
            while (_iterator.Read())
            {
                var tran = _iterator.Item();

                // OnProcess is reported before the invoice is built; OnInsert is reported only
                // once it has been saved, or under DoNotSaveAndContinue.
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);
            }
        }

        /// <summary>
        /// Empty body: each invoice is already written by the Update call in CreateEntry.
        /// </summary>
        void ISage50Import.Post()
        { }

        #endregion

        /// <summary>
        /// Builds one invoice from a header transaction and its child detail records, then calls
        /// Update and copies the generated invoice number back into the transaction. Any exception
        /// is handled by the error action, and the iterator is put back at header level in the
        /// finally block.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            interop.sage50.SalesRecord customer = null;
            interop.sage50.InvoicePost invoice = null;
            interop.sage50.CurrencyData currencyData = null;
            interop.sage50.SDOFile settings = null;
            try
            {
                // Setup data is passed to the carriage nominal and department calls as a second
                // source, next to the transaction.
                settings = _application.CreateObject("SetupData") as interop.sage50.SDOFile;

                var accRef = transaction.GetValueNullReturn("ACCOUNT_REF") as string;

                // Get the customer data
                customer = _sageWrap.GetCustomerByRef(accRef);

                // A missing or unknown account reference raises an exception, which the catch
                // block below handles according to the error action.
                if (customer == null)
                    throw new Sage50ImportException(string.Format(Sage50Rsrc.SL_INVALID_CUSTOMER, accRef));

                // The customer is cast once so it can be passed as a record source to the
                // wrapper's SetField and Read calls.
                var record = customer as interop.sage50.sdoRecord;

                currencyData = _application.CreateObject("CurrencyData") as interop.sage50.CurrencyData;
                // The customer's CURRENCY value plus one selects the currency record to read; for
                // example, currency 0 reads record 1. The exchange rate of that record is then
                // passed for FOREIGN_RATE.
                currencyData.Read(_sageWrap.Read<byte>(record, "CURRENCY") + 1);

                invoice = _application.CreateObject("InvoicePost") as interop.sage50.InvoicePost;

                // Set drop down list field values
                var invType = interop.sage50.InvoiceType.invTypeSOP;
                // When INVOICE_TYPE_CODE is absent or unset, invType stays invTypeSOP. An unknown
                // code makes TranslateDocumentType throw a FormatException.
                if (transaction.HasField("INVOICE_TYPE_CODE") && transaction.IsFieldSet("INVOICE_TYPE_CODE"))
                    invType = TranslateDocumentType(transaction.GetValue("INVOICE_TYPE_CODE") as string);

                // Ensure the correct invoice type gets chosen
                switch (invType)
                {
                    // Maps the requested type to the posting type: SOP to SOI, SOR to SOC, SIN to
                    // SRI and SCR to SRC. For example, "SC" becomes invTypeSCR here and sets
                    // invoice.Type to invTypeSRC. TranslateDocumentType only returns these four
                    // values.
                    case interop.sage50.InvoiceType.invTypeSOP:
                        invoice.Type = interop.sage50.InvoiceType.invTypeSOI;
                        break;
                    case interop.sage50.InvoiceType.invTypeSOR:
                        invoice.Type = interop.sage50.InvoiceType.invTypeSOC;
                        break;
                    case interop.sage50.InvoiceType.invTypeSIN:
                        invoice.Type = interop.sage50.InvoiceType.invTypeSRI;
                        break;
                    case interop.sage50.InvoiceType.invTypeSCR:
                        invoice.Type = interop.sage50.InvoiceType.invTypeSRC;
                        break;
                }

                // The header keeps the requested type, not the value that was put in invoice.Type.
                _sageWrap.SetField(invoice.Header, "INVOICE_TYPE_CODE", invType);

                // Auto-gen invoice number!
                _sageWrap.SetField(invoice.Header, "INVOICE_NUMBER", invoice.GetNextNumber());
                _sageWrap.SetField(invoice.Header, "ACCOUNT_REF", accRef);
                // Passing the customer record as well as the transaction gives the wrapper a
                // second source for the same field name.
                _sageWrap.SetField(invoice.Header, "NAME", transaction, record);
                _sageWrap.SetField(invoice.Header, "ADDRESS_1", transaction, record);
                _sageWrap.SetField(invoice.Header, "ADDRESS_2", transaction, record);
                _sageWrap.SetField(invoice.Header, "ADDRESS_3", transaction, record);
                _sageWrap.SetField(invoice.Header, "ADDRESS_4", transaction, record);
                _sageWrap.SetField(invoice.Header, "ADDRESS_5", transaction, record);
                // Today's date as a long date string, formatted by the current culture, is passed
                // as the value for INVOICE_DATE.
                _sageWrap.SetField(invoice.Header, "INVOICE_DATE", transaction,
                                    DateTime.Now.ToLongDateString());
                _sageWrap.SetField(invoice.Header, "ORDER_NUMBER", transaction);
                // The exchange rate from the currency record and the customer's currency are
                // passed as values beside the transaction.
                _sageWrap.SetField(invoice.Header, "FOREIGN_RATE", transaction, _sageWrap.Read<decimal>(currencyData, "EXCHANGE_RATE"));
                _sageWrap.SetField(invoice.Header, "CURRENCY", transaction, _sageWrap.Read<byte>(record, "CURRENCY"));
                _sageWrap.SetField(invoice.Header, "CURRENCY_USED", transaction, _sageWrap.Read<byte>(record, "CURRENCY"));

                // If delivery name is specified, assume they are changing the delivery name, if not, default to account name
                if (transaction.HasField("DEL_NAME") && transaction.IsFieldSet("DEL_NAME"))
                {
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", transaction.GetValue<string>("DEL_NAME"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", transaction);
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", transaction);
                }
                else
                {
                    // With no delivery name in the transaction, the customer's delivery name and
                    // address are copied, and any DEL_ADDRESS fields in the transaction are not
                    // read.
                    _sageWrap.SetField(invoice.Header, "DELIVERY_NAME", _sageWrap.Read<string>(record, "DEL_NAME"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_1", _sageWrap.Read<string>(record, "DEL_ADDRESS_1"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_2", _sageWrap.Read<string>(record, "DEL_ADDRESS_2"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_3", _sageWrap.Read<string>(record, "DEL_ADDRESS_3"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_4", _sageWrap.Read<string>(record, "DEL_ADDRESS_4"));
                    _sageWrap.SetField(invoice.Header, "DEL_ADDRESS_5", _sageWrap.Read<string>(record, "DEL_ADDRESS_5"));
                }

                _sageWrap.SetField(invoice.Header, "CUST_ORDER_NUMBER", transaction);
                // The customer record field used here is TELEPHONE, which has a different name
                // from the header field.
                _sageWrap.SetField(invoice.Header, "CUST_TEL_NUMBER", transaction, record, "TELEPHONE");
                _sageWrap.SetField(invoice.Header, "CONTACT_NAME", transaction, record);
                _sageWrap.SetField(invoice.Header, "TAKEN_BY", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_1", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_2", transaction);
                _sageWrap.SetField(invoice.Header, "NOTES_3", transaction);
                _sageWrap.SetField(invoice.Header, "DUNS_NUMBER", transaction, record);
                _sageWrap.SetField(invoice.Header, "CARR_NET", transaction);
                _sageWrap.SetTaxCodeField(invoice.Header, "CARR_TAX_CODE", transaction);

                // Calculate and pass the tax amount for carriage
                int taxCode = _sageWrap.Read<int>(invoice.Header, "CARR_TAX_CODE");
                // The tax code and net amount are read back from the header, so the calculation
                // uses whatever values the calls above left there.
                decimal taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCode);

                // Carriage tax is the net amount times the rate over 100, rounded to two places;
                // for example, 50.00 at 20 gives 10.00.
                decimal taxAmount = decimal.Round(_sageWrap.Read<decimal>(invoice.Header, "CARR_NET")
                                                  * (taxRate / 100), 2);

                _sageWrap.SetField(invoice.Header, "CARR_TAX", taxAmount);

                // This call runs after the computed amount is set, so any value it writes from the
                // transaction is the one left in the header.
                _sageWrap.SetField(invoice.Header, "CARR_TAX", transaction);
                _sageWrap.SetField(invoice.Header, "CARR_NOM_CODE", transaction, settings,
                                "INVOICE_CARR_NOMINAL");
                _sageWrap.SetField(invoice.Header, "CARR_DEPT_NUMBER", transaction, settings,
                                "INVOICE_CARR_DEPT");
                _sageWrap.SetField(invoice.Header, "CONSIGNMENT_REF", transaction);
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DISC_RATE", transaction, record);
                _sageWrap.SetField(invoice.Header, "SETTLEMENT_DUE_DAYS", transaction, record);

                _sageWrap.SetTaxCodeField(invoice.Header, "GLOBAL_TAX_CODE", transaction);

                // Names NominalRecord and its ACCOUNT_REF field as the object and key that the
                // GLOBAL_NOM_CODE value refers to.
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_NOM_CODE", invoice.Header,
                                                   "NominalRecord", "ACCOUNT_REF");

                _sageWrap.SetField(invoice.Header, "GLOBAL_DETAILS", transaction);

                // Names DepartmentData and its NUMBER field as the object and key, and passes the
                // customer's DEPT_NUMBER as another source.
                _sageWrap.SetFieldForeignKeyObject(transaction, "GLOBAL_DEPT_NUMBER", invoice.Header,
                                                    "DepartmentData", "NUMBER", record, "DEPT_NUMBER");

                _sageWrap.SetField(invoice.Header, "PAYMENT_REF", transaction);
                _sageWrap.SetField(invoice.Header, "BANK_CODE", transaction);

                // Stays transSRC unless PAYMENT_TYPE is set. TranslatePaymentType only returns
                // transSI or transSRC, and throws for anything else.
                var payType = interop.sage50.TransType.transSRC;

                if (transaction.HasField("PAYMENT_TYPE") && transaction.IsFieldSet("PAYMENT_TYPE"))
                    payType = TranslatePaymentType(transaction.GetValue("PAYMENT_TYPE") as string);

                // The header field takes the enum value cast to a byte.
                _sageWrap.SetField(invoice.Header, "PAYMENT_TYPE", (byte) payType);

                _sageWrap.SetField(invoice.Header, "AMOUNT_PREPAID", transaction);

                // Now add the details
                if (_iterator.HasChild(SAGE50_SL_INVOICE_DETAIL) && _iterator.MoveChild(SAGE50_SL_INVOICE_DETAIL))
                {
                    var count = 0;

                    // Inside the child level, each Read moves to the next detail record of this
                    // invoice, and every line is added to the same invoice before Update.
                    while (_iterator.Read())
                    {
                        count++;

                        CreateDetailEntry(invoice, _iterator.Item(), customer as interop.sage50.sdoRecord);
                    }

                    // Returns the iterator to the header level so the loop in CreateTransactions
                    // goes on with the next invoice.
                    _iterator.MoveParent();
                }

                _sageWrap.SetField(invoice.Header, "NETVALUE_DESCRIPTION", transaction);
                _sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT", transaction);
                _sageWrap.SetField(invoice.Header, "NETVALUE_DISCOUNT_PERCENT", transaction);
                

                // A false result is turned into an exception. The catch block handles it like any
                // other failure, and INVOICE_NUMBER is not written back.
                if (!invoice.Update())
                    throw new Sage50ImportException("Error whilst updating Invoice.");

                // Now write back the generated Invoice Number
                if (transaction.HasField("INVOICE_NUMBER"))
                    transaction.SetFieldValue("INVOICE_NUMBER",
                        _sageWrap.Read<int>(invoice.Header, "INVOICE_NUMBER"), true);

                // Reported only after the invoice has been updated.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // The message is written to the console for every failure, before the error action
                // is applied.
                Console.WriteLine(ex.Message);

                // FailAndRaiseException logs and rethrows, which ends the loop in
                // CreateTransactions. DoNotSaveAndContinue logs, updates the customer and reports
                // OnInsert. DoNotSaveAndContinueNotLog logs and carries on. Any other value falls
                // through with nothing logged.
                switch (_errAction)
                {
                    case eTransformErrorAction.FailAndRaiseException:
                        _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_INV_IMP_ERR);
                        // A bare throw keeps the original stack trace.
                        throw;
                    case eTransformErrorAction.DoNotSaveAndContinue:
                        _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_INV_IMP_ERR_SAVED);

                        if (customer != null)
                            customer.Update();
                        _sageWrap.AuditController.OnInsert(_transformId, transaction);
                        break;
                    case eTransformErrorAction.DoNotSaveAndContinueNotLog:
                        _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_INV_IMP_ERR);
                        break;
                }
            }
            finally
            {
                // If an exception left the iterator on a detail record, this moves it back to the
                // header level so the outer loop is not left reading child records.
                if (_iterator.Item().TransactionId != SAGE50_SL_INVOICE)
                    _iterator.MoveParent();

                customer = null;
            }
        }

        /// <summary>
        /// Adds one line to the invoice's item collection from a detail transaction, using the
        /// customer record for defaults. The line is saved when CreateEntry calls Update on the
        /// invoice, not here.
        /// </summary>
        private void CreateDetailEntry(interop.sage50.InvoicePost invoice, Transaction transaction, interop.sage50.sdoRecord customer)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                // The wrapper adds a new item to the invoice's item collection and returns it.
                var invoiceItem = _sageWrap.Add(invoice.Items) as interop.sage50.InvoiceItem;

                // Check if item is a service item
                if (!string.IsNullOrEmpty(transaction.GetValueNullReturn("SERVICE_FLAG") as string))
                    _sageWrap.SetFieldByEnumeratedType(invoiceItem, "SERVICE_FLAG", transaction,
                                                       typeof (interop.sage50.InvoiceItemType));
                else
                {
                    // Check if we are dealing with a Sales Invoice or Credit: invSIN = 2, invSCR = 4
                    if (invoice.Type == interop.sage50.InvoiceType.invTypeSIN
                        || invoice.Type == interop.sage50.InvoiceType.invTypeSCR
                        || invoice.Type == interop.sage50.InvoiceType.invTypeSRI
                        || invoice.Type == interop.sage50.InvoiceType.invTypeSRC)
                        _sageWrap.SetField(invoiceItem, "SERVICE_FLAG", interop.sage50.InvoiceItemType.invItemTypeNonStock);
                }

                var serviceFlag = _sageWrap.Read<interop.sage50.InvoiceItemType>(invoiceItem, "SERVICE_FLAG");

                // When STOCK_CODE is absent or unset the code is an empty string, and that empty
                // code goes through the stock lookup branch below.
                var stockCode = transaction.HasField("STOCK_CODE") && transaction.IsFieldSet("STOCK_CODE")
                                    ? transaction.GetValue<string>("STOCK_CODE")
                                    : string.Empty; ;

                interop.sage50.StockRecord stockRecord = null;

                // A code of "M" gets only its code, description and comments, is reported as
                // inserted, and returns before any pricing or tax is set.
                if (stockCode == "M")
                {
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                    _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                    return;
                }

                // A code of "S3" is not looked up as a stock item; its nominal code, department
                // and default tax code come from the customer further down.
                if (stockCode == "S3")
                {
                    _sageWrap.SetField(invoiceItem, "STOCK_CODE", stockCode);
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction);
                }
                else
                {
                    // Any other code is looked up as a stock item. If it is not found, an
                    // exception is thrown, and the item's description and unit of sale become the
                    // values passed beside the transaction.
                    _sageWrap.SetFieldForeignKeyObject(transaction, "STOCK_CODE", invoiceItem,
                                                       "StockRecord",
                                                       "STOCK_CODE");

                    stockRecord = _sageWrap.GetStockCodeByRef(stockCode);

                    if (stockRecord == null)
                        throw new Sage50ImportException(string.Format(Sage50Rsrc.SOP_ORDER_INVALID_ITEM,
                                                                      stockCode));

                    // Do not set Nominal Code or Department, get Nominals from stock item
                    _sageWrap.SetField(invoiceItem, "DESCRIPTION", transaction,
                                            _sageWrap.Read<string>(stockRecord, "DESCRIPTION"));

                    _sageWrap.SetField(invoiceItem, "UNIT_OF_SALE", transaction,
                                        _sageWrap.Read<string>(stockRecord, "UNIT_OF_SALE"));
                }

                _sageWrap.SetField(invoiceItem, "SERVICE_ITEM_LINES", transaction);
                _sageWrap.SetField(invoiceItem, "TEXT", transaction);

                // Detail text is only set for "S3" lines.
                if (stockCode == "S3")
                    _sageWrap.SetDetailTextField(invoiceItem, "DETAIL_TEXT", transaction);

                _sageWrap.SetField(invoiceItem, "COMMENT_1", transaction);
                _sageWrap.SetField(invoiceItem, "COMMENT_2", transaction);

                // "S3" lines take their nominal and department from the customer's DEF_NOM_CODE
                // and DEPT_NUMBER; other lines take them from the stock record.
                if (stockCode == "S3")
                {
                    _sageWrap.SetFieldForeignKeyObject(transaction, "NOMINAL_CODE", invoiceItem,
                                                       "NominalRecord", "ACCOUNT_REF", customer, "DEF_NOM_CODE");

                    _sageWrap.SetFieldForeignKeyObject(transaction, "DEPT_NUMBER", invoiceItem,
                                                       "DepartmentData",
                                                       "NUMBER", customer, "DEPT_NUMBER");
                }
                else
                {
                    _sageWrap.SetField(invoiceItem, "NOMINAL_CODE", transaction,
                                        _sageWrap.Read<string>(stockRecord, "NOMINAL_CODE"));
                    _sageWrap.SetField(invoiceItem, "DEPT_NUMBER", transaction,
                                        _sageWrap.Read<int>(stockRecord, "DEPT_NUMBER"));
                }

                _sageWrap.SetField(invoiceItem, "QTY_ORDER", transaction);
                _sageWrap.SetField(invoiceItem, "UNIT_OF_SALE", transaction);
                _sageWrap.SetField(invoiceItem, "UNIT_PRICE", transaction);

                // The customer record is passed as a second source for the discount rate.
                _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", transaction, customer);

                var discount = _sageWrap.Read<decimal>(customer, "DISCOUNT_RATE");
                var discountRate = _sageWrap.Read<decimal>(invoiceItem, "DISCOUNT_RATE");
                // A zero rate on the item falls back to the customer's discount rate.
                discountRate = discountRate == decimal.Zero ? discount : discountRate;

                var unitQuantity = _sageWrap.Read<decimal>(invoiceItem, "QTY_ORDER");
                var price = _sageWrap.Read<decimal>(invoiceItem, "UNIT_PRICE");

                // The discount is the gross amount times the rate over 100, rounded to two places;
                // for example, 3 at 10.00 with a rate of 5 gives 1.50.
                var discountAmount = decimal.Round((unitQuantity * price)
                                                   * (discountRate/100), 2);

                // A zero price skips the explicit discount handling, so the division below never
                // runs with a price of zero.
                if (price != decimal.Zero)
                {
                    if (transaction.HasField("DISCOUNT_AMOUNT") && transaction.IsFieldSet("DISCOUNT_AMOUNT"))
                    {
                        var discountValue = transaction.GetValueNullReturn("DISCOUNT_AMOUNT") as string;

                        if (!string.IsNullOrEmpty(discountValue))
                        {
                            // An explicit DISCOUNT_AMOUNT replaces the computed amount and the
                            // rate is worked out again from it; for example, 3.00 off 30.00 gives
                            // a rate of 10. If parsing fails, TryParse leaves discountAmount at
                            // zero.
                            decimal.TryParse(discountValue, out discountAmount);

                            discountRate = ((discountAmount / (unitQuantity * price)) * 100);

                            _sageWrap.SetField(invoiceItem, "DISCOUNT_RATE", discountRate);
                        }
                    }
                }

                // The net amount is the gross amount minus the discount, for example 30.00 − 1.50
                // = 28.50, and it is written to both NET_AMOUNT and FULL_NET_AMOUNT.
                var netAmount = (unitQuantity * price) - discountAmount;

                _sageWrap.SetField(invoiceItem, "DISCOUNT_AMOUNT", discountAmount);
                _sageWrap.SetField(invoiceItem, "NET_AMOUNT", netAmount);
                _sageWrap.SetField(invoiceItem, "FULL_NET_AMOUNT", netAmount);

                // Tax
                if (transaction.HasField("TAX_CODE") && transaction.IsFieldSet("TAX_CODE"))
                {
                    // A tax code supplied in the transaction has to pass HasValidTaxCode;
                    // otherwise an exception naming the field and its value is thrown.
                    if (_sageWrap.HasValidTaxCode(transaction, "TAX_CODE"))
                        _sageWrap.SetTaxCodeField(invoiceItem, "TAX_CODE", transaction);
                    else
                        throw new Sage50ImportException(
                            string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, "TAX_CODE",
                                          transaction.GetValueNullReturn("TAX_CODE")));
                }
                // Tax code not set as transform field, so we will have to do some manual lookups
                else
                {
                    // With no tax code supplied, "S3" lines use the customer's DEF_TAX_CODE and
                    // other lines use the stock item's TAX_CODE.
                    if (stockCode == "S3")
                        _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(customer,
                                                                            "DEF_TAX_CODE"));
                    else
                        _sageWrap.SetField(invoiceItem, "TAX_CODE", _sageWrap.Read<int>(stockRecord,
                                                                        "TAX_CODE"));
                }

                // Reading the code back from the item brings both branches together before the
                // rate lookup.
                var taxCodeId = _sageWrap.Read<int>(invoiceItem, "TAX_CODE");

                var taxRate = _sageWrap.GetTaxRateByTaxCodeId(taxCodeId);

                _sageWrap.SetField(invoiceItem, "TAX_RATE", taxRate);

                // The tax is the net amount times the rate over 100, rounded to two places; for
                // example, 28.50 at 20 gives 5.70.
                var taxAmount = decimal.Round(netAmount * (taxRate/100), 2);

                _sageWrap.SetField(invoiceItem, "TAX_FLAG", 1);
                _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", taxAmount);

                // A TAX_AMOUNT supplied in the transaction is set after the computed amount, so it
                // is the last value written.
                if (transaction.HasField("TAX_AMOUNT") && transaction.IsFieldSet("TAX_AMOUNT"))
                    _sageWrap.SetField(invoiceItem, "TAX_AMOUNT", transaction);

                _sageWrap.SetField(invoiceItem, "EXT_ORDER_REF", transaction);
                _sageWrap.SetField(invoiceItem, "EXT_ORDER_LINE_REF", transaction);

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                // Every line failure is logged. FailAndRaiseException and
                // DoNotSaveAndContinueNotLog rethrow to CreateEntry, whose catch applies the error
                // action to the whole invoice. Any other action drops the exception, and the
                // invoice goes on without this line.
                _sageWrap.LogError(transaction, ex, Sage50Rsrc.SL_INV_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.FailAndRaiseException:
                        throw;
                    case eTransformErrorAction.DoNotSaveAndContinueNotLog:
                        throw;
                }
            }
        }

        /// <summary>
        /// "SI" and "SC" are shortcuts for invTypeSIN and invTypeSCR. Any other text is parsed as
        /// an enum name, ignoring case, and only SIN, SCR, SOP and SOR are accepted. Everything
        /// else, including a null value or a parse failure, ends in a FormatException.
        /// </summary>
        private interop.sage50.InvoiceType TranslateDocumentType(string docType)
        {
            switch (docType)
            {
                case "SI":
                    return interop.sage50.InvoiceType.invTypeSIN;
                case "SC":
                    return interop.sage50.InvoiceType.invTypeSCR;

                default:
                    try
                    {
                        var type =
                            (interop.sage50.InvoiceType)
                            Enum.Parse(typeof (interop.sage50.InvoiceType), docType, true);

                        // Enum.Parse also accepts numeric strings, so this check rejects numbers
                        // that match no named member.
                        if (Enum.IsDefined(typeof(interop.sage50.InvoiceType), type))
                        {
                            switch (type)
                            {
                                case interop.sage50.InvoiceType.invTypeSIN:
                                case interop.sage50.InvoiceType.invTypeSCR:
                                case interop.sage50.InvoiceType.invTypeSOP:
                                case interop.sage50.InvoiceType.invTypeSOR:
                                    return type;
                            }
                        }

                    }
                    catch (Exception)
                    { }
                    
                    throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                                                            docType, "INVOICE_TYPE_CODE"));

            }
        }

        /// <summary>
        /// "SA" maps to transSI and "SR" to transSRC. Any other text is parsed as an enum name,
        /// ignoring case, and only those two members are accepted. Anything else ends in a
        /// FormatException.
        /// </summary>
        private interop.sage50.TransType TranslatePaymentType(string paymentType)
        {
            switch (paymentType)
            {
                case "SA":
                    return interop.sage50.TransType.transSI;
                case "SR":
                    return interop.sage50.TransType.transSRC;

                default:
                    try
                    {
                        var type =
                            (interop.sage50.TransType)
                            Enum.Parse(typeof (interop.sage50.TransType), paymentType, true);

                        // Enum.Parse also accepts numeric strings, so this check rejects numbers
                        // that match no named member.
                        if (Enum.IsDefined(typeof(interop.sage50.TransType), type))
                        {
                            switch (type)
                            {
                                case interop.sage50.TransType.transSI:
                                case interop.sage50.TransType.transSRC:
                                    return type;
                            }
                        }

                    }
                    catch (Exception)
                    { }
                    
                    throw new FormatException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR,
                                                            paymentType, "PAYMENT_TYPE"));
            }
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Destructor
        /// </summary>
        ~SLInvoice()
        {
            // The finalizer passes false so that only unmanaged cleanup would run.
            Dispose(false);
        }

        /// <summary>
        /// Disposes of the resources held by this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Suppressing finalization stops the finalizer from running again after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of the resources held by this instance
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

    }
}
