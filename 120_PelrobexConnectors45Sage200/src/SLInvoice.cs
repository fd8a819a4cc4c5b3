/*
 * Imports sales ledger invoices, credit notes and their opening-balance forms into Sage 200 from a
 * transform's tree of transaction rows. CreateTransactions checks the first header row and caches
 * which optional fields the rows carry. It then reads each SLInvoice header and passes it to
 * CreateEntry. CreateEntry sends opening-balance types to CreateOpeningBalanceItem. Otherwise it
 * builds a notification instrument from three passes over the header's children: detail rows
 * become nominal lines, tax detail rows become tax lines, and detail rows with a tax code are
 * merged into tax lines by code. Every pass moves the shared iterator into a child collection and
 * back to the header.
 */
using System;
using System.Linq;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.Common.Collections.Generic;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Initialise must run before CreateTransactions, because the other members read the iterator,
    /// wrapper and error action it stores. Post is not supported, so each instrument is written to
    /// Sage as soon as its header row is processed.
    /// </summary>
    internal class SLInvoice : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids for the three levels of the iterator tree: header rows, their detail
        /// children and their tax detail children. CreateTransactions rejects a first row whose id
        /// is not the header id.
        /// </summary>
        const string SAGE200_SL_INV_HDR = "SLInvoice";
        const string SAGE200_SL_INV_DTL = "SLInvoiceDetail";
        const string SAGE200_SL_INV_TAX_DTL = "SLInvoiceTaxDetail";

        /// <summary>
        /// InstrumentType must exist on the first row. ExchangeRate is optional and is only used
        /// when the first row has it and the current row sets it.
        /// </summary>
        const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        const string FIELD_EXCHANGE_RATE = "ExchangeRate";

        /// <summary>
        /// CheckDuplicateReference is parsed as a boolean string. PostedDocumentTotal is written
        /// back with the instrument's gross value after a successful update.
        /// </summary>
        const string FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        const string FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";

        /// <summary>
        /// Text forms accepted for InstrumentType when the value is not an integer.
        /// GetInstrumentType matches them exactly and case-sensitively, so "Invoice" is rejected.
        /// </summary>
        const string INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        const string CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";

        #region Fields

        private Application _application = null;
        /// <summary>
        /// Set once in Initialise and read in every catch block: Abort rethrows the error and
        /// Continue keeps going after logging.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor over the transaction tree. CreateEntry moves it into child collections and
        /// must leave it on the header, so the Read loop in CreateTransactions moves on to the next
        /// header.
        /// </summary>
        private Pelrobex.Data.Transform.TransactionIterator _iterator = null;

        private Sage200APIWrapper _sageWrap = null;
        /// <summary>
        /// Presence flags filled by CacheTransactionFields from the first row only. A field missing
        /// there is ignored on all later rows, even rows that carry it.
        /// </summary>
        private bool _tranHasDupReference = false;
        private bool _tranHasExchangeRate = false;
        private bool _tranHasInstrumentType = false;
        private bool _tranHasPostedDocTotalFld = false;
        private bool _tranHasURNFld = false;
        // Whether the next detail line may take the instrument's default nominal item.
        private bool _useFirstNominalLine = false;
        /// <summary>
        /// Passed to every audit call, so OnProcess and OnInsert events are tied to this transform.
        /// </summary>
        private string _transformId;

        #endregion

        #region Interface Implementation

        /// <summary>
        /// Stores its arguments for later calls and reads the Sage application from the wrapper, so
        /// a null wrapper throws here.
        /// </summary>
        void ISage200Import.Initialise(string transformId,
                                       Pelrobex.Data.Transform.TransactionIterator iterator,
                                       eERPUpdateOperation updateOperation,
                                       eTransformErrorAction errorAction,
                                       Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Reports that this import produces no print job.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Validates the first row, then imports each header row in turn. On an empty iterator the
        /// EOF check skips validation and the loop never runs, so nothing is imported.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string txnId = string.Empty;
            int count = 0;

            if (_iterator.EOF == false)
            {
                // The first row is inspected only to check its id and to cache field presence for
                // the whole run.
                _iterator.MoveFirst();
                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
                txnId = transaction.TransactionId;
                CacheTransactionFields(transaction);

                if (txnId != SAGE200_SL_INV_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, txnId, SAGE200_SL_INV_HDR));

                // Only the field's presence is checked here. A value that cannot be mapped fails
                // per row in GetInstrumentType.
                if (!_tranHasInstrumentType)
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
            }

            while (_iterator.Read())
            {
                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();
                // The audit hears of each header before it is built. OnInsert follows only when
                // the instrument is saved.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                count += 1;
                // count is passed by reference, so the memory helper can read it and change it
                // between rows.
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        /// <summary>
        /// Instruments are saved as each header is processed, so there is no separate posting step
        /// and calling this throws.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Create Entry

        /// <summary>
        /// Builds and saves one instrument for a header row. Every exception ends in the catch
        /// below, including those rethrown from the line handlers. The finally block then runs in
        /// every case to put the iterator back on the header.
        /// </summary>
        private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
        {
            SalesNotificationInstrument salesInvoice = null;
            Sage.Accounting.SalesLedger.Customer customer = null;

            try
            {
                // An unknown type throws here and is handled by the catch below like any other
                // header error.
                Sage.Accounting.CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);
                bool isOpenBalInstrument = instrumentType == CreateInstrumentTypeEnum.OpeningBalanceInvoice ||
                                                instrumentType == CreateInstrumentTypeEnum.OpeningBalanceCredit;

                // Opening balances have no detail or tax lines. CreateOpeningBalanceItem handles
                // them completely, and its errors reach this method's catch.
                if (isOpenBalInstrument)
                {
                    CreateOpeningBalanceItem(transaction, instrumentType);
                    return;
                }

                // The cast holds because only Invoice or Credit can reach this point once the
                // opening-balance branch has returned.
                salesInvoice = (SalesNotificationInstrument)((SalesModule)SalesModuleFactory.Factory.Fetch()).
                                    CreateInstrument(instrumentType);
                salesInvoice.SuppressExceedsCreditLimitException = true;
                salesInvoice.SuppressDiscountLessThanNetValueException = true;

                string custRef = transaction.GetValueNullReturn("Customer") as string;
                customer = _sageWrap.GetCustomerByRef(custRef);

                // When the customer lookup returns null, the row stops before any field is set on
                // the instrument.
                if (customer == null)
                    throw new CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, custRef), null);

                // The customer is set before the number and dates, and these come before the
                // duplicate check, which reads InstrumentNo and InstrumentDate back from the
                // instrument.
                _sageWrap.SetField(salesInvoice, "Customer", customer);
                _sageWrap.SetField(salesInvoice, "InstrumentNo", transaction);
                _sageWrap.SetField(salesInvoice, "SecondReferenceNo", transaction);
                _sageWrap.SetField(salesInvoice, "InstrumentDate", transaction);
                _sageWrap.SetField(salesInvoice, "DueDate", transaction);

                if (_tranHasDupReference)
                {
                    bool checkDupRef = false;
                    // TryParse leaves checkDupRef false for null or any text that is not a
                    // boolean, so only an explicit true turns the check on.
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupRef);

                    if (checkDupRef)
                    {
                        try
                        {
                            salesInvoice.ValidateReference(
                                        customer,
                                        salesInvoice.InstrumentNo,
                                        salesInvoice.InstrumentDate);
                        }
                        catch (Ex10752Exception)
                        {
                            // Reference in use, the record is rejected
                            throw;
                        }
                    }
                }
                SetExchangeRate(salesInvoice, customer, transaction);

                // useFirstTaxLine is shared by reference across both tax passes, so only the first
                // tax line written for this invoice, from either pass, can reuse a single default
                // tax item. _useFirstNominalLine is reset here so each invoice can reuse its
                // default nominal item once.
                bool useFirstTaxLine = true;
                _useFirstNominalLine = true;

                // First pass: each detail row becomes a nominal analysis line and adds its Amount
                // to NetValue.
                if (_iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        while (_iterator.Read()) // Iterates children of iterators detail node
                        {
                            CreateDetailEntry(salesInvoice, _iterator.Item(), ref useFirstTaxLine);
                        }

                        // MoveParent returns to the header, so the next HasChild check looks at
                        // the header's own children.
                        _iterator.MoveParent();
                    }
                }

                // Second pass: each explicit tax detail row fills one tax line and overwrites
                // goods, discount and tax with the row's values.
                if (_iterator.HasChild(SAGE200_SL_INV_TAX_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_SL_INV_TAX_DTL))
                    {
                        while (_iterator.Read())
                        {
                            CreateTaxDetail(salesInvoice, _iterator.Item(), customer, ref useFirstTaxLine, false);
                        }

                        _iterator.MoveParent();
                    }
                }

                // Third pass over the same detail rows: rows with a tax code are merged into the
                // tax line that has that code. For example, two rows coded 1 with amounts 100 and
                // 50 give one tax line with goods of 150.
                if (_iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        while (_iterator.Read()) // Iterates children of iterators detail node
                        {
                            Pelrobex.Data.Transform.Transaction detailTxn = _iterator.Item();

                            if (detailTxn.HasField("TaxCode") && detailTxn.IsFieldSet("TaxCode"))
                            {
                                CreateTaxDetail(salesInvoice, detailTxn, customer, ref useFirstTaxLine, true);
                            }
                        }

                        _iterator.MoveParent();
                    }
                }

                // Set discount fields
                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountPercent", transaction);
                // Discount fields are read from the header here, but the loop below replaces
                // DiscountValue with the sum over the tax lines.
                _sageWrap.SetField(salesInvoice, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountValue", transaction);

                // Header totals are rebuilt from the tax lines. For lines with tax 20 and 5 and
                // discounts 2 and 0, TaxValue becomes 25 and DiscountValue becomes 2.
                decimal taxTotal = decimal.Zero;
                decimal discountTotal = decimal.Zero;

                // Add taxes and discounts from tax line in CP to header total.
                for (int i = 0; i < salesInvoice.TaxAnalysisItems.Count; i++)
                {
                    TaxAnalysisItem taxItem = salesInvoice.TaxAnalysisItems[i];
                    taxTotal += taxItem.TaxAmount;
                    discountTotal += taxItem.DiscountAmount;
                }

                salesInvoice.DiscountValue = discountTotal;
                salesInvoice.TaxValue = taxTotal;

                // Check if we are overriding the totals
                _sageWrap.SetFieldDecimal(salesInvoice, "NetValue", transaction);
                // When the wrapper writes NetValue and TaxValue from the header, those values
                // replace the accumulated NetValue and the summed TaxValue.
                _sageWrap.SetFieldDecimal(salesInvoice, "TaxValue", transaction);

                // Validate runs before Update, so a failing instrument is not saved. Either
                // failure goes to the catch, and no insert is audited.
                salesInvoice.Validate();
                salesInvoice.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // URN and the posted gross total are written back onto the source row only if the
                // first row had those fields.
                if (_tranHasURNFld) transaction.SetFieldValue("URN", salesInvoice.PostingReference.URN);
                if (_tranHasPostedDocTotalFld) transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, salesInvoice.GrossValue);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_IMP_ERR);

                // Under Abort the exception leaves CreateTransactions and stops the run. Under
                // Continue and Roll_Back it is swallowed here, this instrument is not saved, and
                // the next header is read.
                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Roll_Back:
                        break;
                }
            }
            finally
            {
                DisposeObj(customer);
                DisposeObj(salesInvoice);

                // If an exception left the iterator on a detail or tax row, this moves it up one
                // level to the header so the outer loop resumes at header level. After a normal
                // run the passes have already returned to the header.
                if (_iterator.Item().TransactionId != SAGE200_SL_INV_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Builds and saves an opening-balance invoice or credit from header fields only. This
        /// method has no catch, so any error goes to CreateEntry's handler after the finally here
        /// runs.
        /// </summary>
        private void CreateOpeningBalanceItem(Pelrobex.Data.Transform.Transaction transaction,
                                              Sage.Accounting.CreateInstrumentTypeEnum instrumentType)
        {
            SalesOpeningBalanceInstrument openingBalanceItem = null;
            try
            {
                openingBalanceItem = (SalesOpeningBalanceInstrument)((SalesModule)SalesModuleFactory.Factory.Fetch()).
                                         CreateInstrument(instrumentType);
                openingBalanceItem.SuppressExceedsCreditLimitException = true;
                openingBalanceItem.SuppressDiscountLessThanNetValueException = true;

                string custRef = transaction.GetValueNullReturn("Customer") as string;
                Sage.Accounting.SalesLedger.Customer customer = _sageWrap.GetCustomerByRef(custRef);

                if (customer == null)
                    throw new CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, custRef), null);

                _sageWrap.SetField(openingBalanceItem, "Customer", customer);
                _sageWrap.SetField(openingBalanceItem, "InstrumentNo", transaction);
                _sageWrap.SetField(openingBalanceItem, "SecondReferenceNo", transaction);
                _sageWrap.SetField(openingBalanceItem, "InstrumentDate", transaction);
                _sageWrap.SetField(openingBalanceItem, "DueDate", transaction);

                if (_tranHasDupReference)
                {
                    bool checkDupRef = false;
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupRef);

                    if (checkDupRef)
                    {
                        try
                        {
                            openingBalanceItem.ValidateReference(
                                        customer,
                                        openingBalanceItem.InstrumentNo,
                                        openingBalanceItem.InstrumentDate);
                        }
                        catch (Ex10752Exception)
                        {
                            // Reference in use, the record is rejected
                            throw;
                        }
                    }
                }
                SetExchangeRate(openingBalanceItem, customer, transaction);

                // Set discount fields
                _sageWrap.SetFieldDecimal(openingBalanceItem, "DiscountPercent", transaction);
                _sageWrap.SetField(openingBalanceItem, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(openingBalanceItem, "DiscountValue", transaction);

                // Check if we are overriding the totals
                _sageWrap.SetFieldDecimal(openingBalanceItem, "NetValue", transaction);

                // Unlike the invoice path, no nominal or tax lines are built, and NetValue is the
                // only total read from the header.
                openingBalanceItem.Validate();

                // Update runs inside a persistent-object transaction. Commit is reached only if
                // Update returns, so when Update throws the scope is disposed without Commit being
                // called.
                using (PersistentObjectTransaction txScope = new PersistentObjectTransaction())
                {
                    openingBalanceItem.Update();
                    txScope.Commit();
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if (_tranHasURNFld) transaction.SetFieldValue("URN", openingBalanceItem.PostingReference.URN);
                if (_tranHasPostedDocTotalFld) transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, openingBalanceItem.GrossValue);
            }
            finally
            {
                DisposeObj(openingBalanceItem);
            }
        }

        /// <summary>
        /// Applies only when the first row had ExchangeRate and this row sets it. For a euro
        /// customer currency the value is written as the To rate; for any other non-base currency
        /// it is written as the From rate. For the base currency neither rate is written. In all
        /// three cases the coordinator's calculated rates are copied into
        /// DocumentToBaseCurrencyRate.
        /// </summary>
        private void SetExchangeRate(TradingInstrument salesInvoice, Sage.Accounting.SalesLedger.Customer customer, 
                                     Pelrobex.Data.Transform.Transaction transaction)
        {
            if (_tranHasExchangeRate && transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
            {
                object txnExRateValue = transaction.GetValue(FIELD_EXCHANGE_RATE);
                CurrencyCoordinator currencyCoord = salesInvoice.CurrencyCoordinator;

                if (customer.CustomerAccount.Currency.ThisIsEuroCurrency == true)
                {
                    _sageWrap.SetFieldDecimal(currencyCoord, "DefinedCurrencyToRate", txnExRateValue, 6);
                }
                else if (customer.CustomerAccount.Currency.ThisIsBaseCurrency == false)
                {
                    _sageWrap.SetFieldDecimal(currencyCoord, "DefinedCurrencyFromRate", txnExRateValue, 6);
                }
                salesInvoice.DocumentToBaseCurrencyRate.Copy((Sage.ObjectStore.IMetaDataObject)currencyCoord.CalculateCurrencyRates());
            }
        }

        /// <summary>
        /// Adds one nominal line for a detail row and adds the line's Amount to NetValue. Under
        /// Abort and Roll_Back the error is rethrown into CreateEntry, so the whole instrument is
        /// not saved. Under Continue only this row is skipped.
        /// </summary>
        private void CreateDetailEntry(SalesNotificationInstrument salesInvoice,
                                       Pelrobex.Data.Transform.Transaction transaction,
                                       ref bool useFirstTaxLine)
        {
            NominalAnalysisItem nominalAnalysisItem = null;
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                // The first detail row takes the instrument's single default nominal item; later
                // rows, or an instrument without one, add new items.
                if (_useFirstNominalLine && salesInvoice.NominalAnalysisItems.Count == 1)
                {
                    nominalAnalysisItem = salesInvoice.NominalAnalysisItems[0];
                }
                else
                {
                    nominalAnalysisItem = (NominalAnalysisItem)salesInvoice.NominalAnalysisItems.AddNew();
                }
                // Cleared right after the choice and before any field is set, so only the first
                // detail row of an invoice can take the default item.
                _useFirstNominalLine = false;
                // The wrapper builds the nominal specification from the row, then narrative,
                // amount and analysis code are copied onto the line.
                _sageWrap.SetField(nominalAnalysisItem, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(nominalAnalysisItem, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(nominalAnalysisItem, "Amount", transaction);
                _sageWrap.SetField(nominalAnalysisItem, "TransactionAnalysisCode", transaction);

                // Amount is read back from the line rather than from the row, so NetValue grows by
                // the value the line actually holds.
                salesInvoice.NetValue += nominalAnalysisItem.Amount;

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Roll_Back:
                        throw;
                }
            }
            finally
            {
                DisposeObj(nominalAnalysisItem);
            }
        }

        /// <summary>
        /// Fills a tax analysis line from a row. With isInlineTax false, each call writes to a new
        /// line or to the reused default line. With it true, lines are keyed by tax code, and later
        /// rows add their amounts to the matching line. Error handling follows CreateDetailEntry.
        /// </summary>
        private void CreateTaxDetail(SalesNotificationInstrument salesInvoice,
                                     Pelrobex.Data.Transform.Transaction transaction,
                                     Customer customer,
                                     ref bool useFirstTaxLine,
                                     bool isInlineTax)
        {
            bool newTaxLine = false;
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            TaxAnalysisItem taxAnalysisItem = null;

            try
            {
                // The instrument's single default tax item is reused once per invoice, by
                // whichever pass reaches it first. It counts as a new line, so its tax code is set
                // below.
                if (useFirstTaxLine && (salesInvoice.TaxAnalysisItems.Count == 1))
                {
                    taxAnalysisItem = salesInvoice.TaxAnalysisItems[0];
                    newTaxLine = true;
                    useFirstTaxLine = false;
                }
                else
                {
                    if (!isInlineTax)
                    {
                        taxAnalysisItem = (TaxAnalysisItem)salesInvoice.TaxAnalysisItems.AddNew();
                        newTaxLine = true;
                    }
                    else
                    {
                        string txCode = transaction.GetValueNullReturn("TaxCode") as string;

                        // A blank code falls back to the customer's default code, so such rows
                        // merge into that code's line.
                        if (string.IsNullOrEmpty(txCode))
                        {
                            txCode = customer.DefaultTaxCode.Code.ToString();
                        }

                        int taxCode = Converter.ConvertTo<int>(txCode);

                        // The first line with the same integer code is amended. If no line
                        // matches, a new line is added.
                        for (int i = 0; i < salesInvoice.TaxAnalysisItems.Count; i++)
                        {
                            if (salesInvoice.TaxAnalysisItems[i].TaxCode.Code == taxCode)
                            {
                                taxAnalysisItem = salesInvoice.TaxAnalysisItems[i]; // Found existing tax line, amending
                                break;
                            }
                        }

                        if (taxAnalysisItem == null)
                        {
                            taxAnalysisItem = (TaxAnalysisItem)salesInvoice.TaxAnalysisItems.AddNew();
                            newTaxLine = true; // Nothing found, adding
                        }
                    }
                }
                
                // Only new lines and the reused default line get a tax code; a matched existing
                // line already has one.
                if (newTaxLine)
                {
                    string taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                    if (string.IsNullOrEmpty(taxCode))
                    {
                        taxAnalysisItem.TaxCode = customer.DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxAnalysisItem, "TaxCode");
                    }
                }

                // Create new row or replaces/adds discount/tax value to exisitng tax rows.
                if (isInlineTax)
                {
                    // The line's current tax is captured before Goods or DiscountAmount changes,
                    // so it can be put back afterwards.
                    decimal txAmount = taxAnalysisItem.TaxAmount;
                    bool subsequentLine = false;

                    // Goods is set on a new line and added to on a matched line. Rows of 100 and
                    // then 50 at the same code leave Goods at 150.
                    if (transaction.HasField("Amount") && transaction.IsFieldSet("Amount"))
                    {
                        decimal amount = transaction.GetValue<decimal>("Amount");
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "Goods", amount);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "Goods", taxAnalysisItem.Goods + amount);
                        }
                        subsequentLine = true;

                    }

                    // DiscountAmount follows the same rule as Goods: it is set on a new line and
                    // added to on a matched line.
                    if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                    {
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "DiscountAmount", transaction);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "DiscountAmount",
                                taxAnalysisItem.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount"));
                        }
                        subsequentLine = true;
                    }

                    // If we added to an existing row then needs the tax amount in again
                    if (!newTaxLine && subsequentLine)
                        _sageWrap.SetFieldDecimal(taxAnalysisItem, "TaxAmount", Convert.ToDecimal(txAmount));

                    // On a matched line whose goods or discount changed, the captured tax has just
                    // been put back. The row's tax is then added, so with 20 captured and 10 on
                    // this row TaxAmount ends at 30. A new line takes the row's tax as given.
                    if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                    {
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "TaxAmount", transaction);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxAnalysisItem, "TaxAmount",
                                taxAnalysisItem.TaxAmount + transaction.GetValue<decimal>("TaxAmount"));
                        }
                    }
                }
                else
                {
                    // Explicit tax rows set all three amounts from the row, replacing any values
                    // already on a reused default line.
                    _sageWrap.SetFieldDecimal(taxAnalysisItem, "Goods", transaction);
                    _sageWrap.SetFieldDecimal(taxAnalysisItem, "DiscountAmount", transaction);
                    _sageWrap.SetFieldDecimal(taxAnalysisItem, "TaxAmount", transaction);
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_TAX_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.Abort:
                        throw;
                    case eTransformErrorAction.Continue:
                        break;
                    case eTransformErrorAction.Roll_Back:
                        throw;
                }
            }
            finally
            {
                DisposeObj(taxAnalysisItem);
            }
        }

        /// <summary>
        /// Accepts either a numeric enum value or one of the four text names. A defined number
        /// other than the four allowed types throws. A null or unknown text value throws from the
        /// switch default.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Pelrobex.Data.Transform.Transaction transaction)
        {
            string sInstrumentType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;
            int iInstrumentType = 0;
            CreateInstrumentTypeEnum eInstrumentType = default(CreateInstrumentTypeEnum);

            if (Int32.TryParse(sInstrumentType, out iInstrumentType))
            {
                if(Enum.IsDefined(typeof(CreateInstrumentTypeEnum), iInstrumentType))
                {
                    eInstrumentType = (CreateInstrumentTypeEnum)iInstrumentType;
                    if (!(eInstrumentType == CreateInstrumentTypeEnum.Invoice ||
                            eInstrumentType == CreateInstrumentTypeEnum.Credit ||
                            eInstrumentType == CreateInstrumentTypeEnum.OpeningBalanceInvoice ||
                            eInstrumentType == CreateInstrumentTypeEnum.OpeningBalanceCredit))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, sInstrumentType));
                    }
                }
            }
            else
            {
                switch (sInstrumentType)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.Invoice;
                    case CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.Credit;
                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalanceInvoice;
                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalanceCredit;
                    default:
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, sInstrumentType));
                }
            }

            return eInstrumentType;
        }

        // Cache some beginning file metrics to use during processing
        private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
        {
            // Read once from the first row, and every later row is treated as having the same
            // fields.
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
            _tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
            _tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
            _tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// The finalizer calls Dispose(false), which skips the disposing branch and touches no
        /// managed objects.
        /// </summary>
        ~SLInvoice()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running after an explicit Dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path reaches the wrapper, because during finalization managed
        /// objects may already have been collected.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}
