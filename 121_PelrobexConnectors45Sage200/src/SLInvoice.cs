/*
 * Imports sales ledger invoices and credit notes into Sage 200 from a TransactionIterator that
 * holds header records with child records beneath them. CreateTransactions checks that the first
 * record is an SLInvoice header carrying InstrumentType, caches which optional fields that header
 * has, and then passes each header to CreateEntry. CreateEntry either hands opening balance
 * documents to CreateOpeningBalanceItem or builds a sales notification instrument, walking the
 * project, detail and tax child collections in a fixed order before saving it and writing the URN
 * and gross total back onto the header. Flags for reusing the first nominal and tax lines are
 * shared between the child helpers within one document, and the error action from Initialise
 * decides whether a failure stops the run, skips the document or skips the line.
 */
using Sage.Accounting.Exceptions;
using Pelrobex.Data.Transform;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.Common.Collections.Generic;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;

namespace Pelrobex.Connectors45.Sage200
{
    internal class SLInvoice : ISage200Import, IDisposable
    {
        #region Constants

        // Entry Fields and Ids
        private const String SAGE200_SL_INV_HDR = "SLInvoice";
        /// <summary>
        /// Transaction ids of the child collections read under each SLInvoice header. The header id
        /// is what CreateTransactions requires of the first record, and the finally block in
        /// CreateEntry compares against it to tell whether the iterator was left inside a child
        /// collection.
        /// </summary>
        private const String SAGE200_SL_INV_DTL = "SLInvoiceDetail";
        private const String SAGE200_SL_INV_TAX_DTL = "SLInvoiceTaxDetail";
        private const String SAGE200_SL_INV_PROJECT_DTL = "SLProjectDetail";

        /// <summary>
        /// Header field names looked up on each transaction. All except InstrumentType are
        /// optional, and whether each one is present is cached once by CacheTransactionFields.
        /// </summary>
        private const String FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const String FIELD_EXCHANGE_RATE = "ExchangeRate";
        private const String FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        private const String FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";

        //** Text version of instrument type
        private const String INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        /// <summary>
        /// Accepted text spellings of InstrumentType. GetInstrumentType matches them with a
        /// case-sensitive switch, so "INVOICE" maps to SalesInvoice while "Invoice" is rejected.
        /// </summary>
        private const String OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        private const String CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        private const String OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";

        #endregion

        #region Member Variables

        private Sage.Accounting.Application _application = null;
        /// <summary>
        /// Chosen in Initialise. CreateEntry rethrows only on ThrowException, while the detail,
        /// project and tax helpers rethrow on FailAndContinue as well, so under FailAndContinue one
        /// bad line fails its whole document.
        /// </summary>
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Provides customer, project and tax lookups, field setters, logging and auditing.
        /// Dispose(true) disposes it even though it is passed in from outside.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        private String _transformId;
        //** Caching representing what fields a transaction contains.
        private Boolean _tranHasDupReference = false;
        /// <summary>
        /// Filled from the first header only and then applied to every header in the run, so every
        /// header is expected to have the same fields as the first.
        /// </summary>
        private Boolean _tranHasExchangeRate = false;
        private Boolean _tranHasInstrumentType = false;
        private Boolean _tranHasPostedDocTotalFld = false;
        private Boolean _tranHasURNFld = false;
        //** Whether the next detail line may take the instrument's default nominal item.
        private Boolean _useFirstNominalLine = false;

        #endregion Member Variables

        #region ISage200Import

        /// <summary>
        /// Must be called before CreateTransactions, which uses the iterator, wrapper, transform id
        /// and error action stored here. The update operation argument is not stored.
        /// </summary>
        void ISage200Import.Initialise(String transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        Boolean ISage200Import.IsPrintJob
        {
            // Always false, so this import is never handled as a print job.
            get { return false; }
        }

        void ISage200Import.CreateTransactions()
        {
            // An empty iterator skips the first-record checks. The record read here is used only
            // for validation and for caching field presence; the import itself is driven by the
            // Read loop below.
            if (_iterator.EOF == false)
            {
                // Validate the first entry
                this._iterator.MoveFirst();
                Transaction firstLine = this._iterator.Item();

                String ret = firstLine.TransactionId;

                //Cache for whether usable fields exists in the transaction, better performance when looking up multiple times.
                CacheTransactionFields(firstLine);

                // In line format check
                if (ret != SAGE200_SL_INV_HDR)
                {
                    // A first record that is not an SLInvoice header stops the whole import before
                    // any document is created, whatever the error action.
                    throw new Exception(String.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, ret, SAGE200_SL_INV_HDR));
                }
                // InstrumentType decides which kind of instrument CreateEntry builds, so a header
                // layout without it is rejected up front.
                if (this._tranHasInstrumentType == false)
                {
                    throw new Sage200ImportException(String.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
                }
            }
            // Counts processed headers. The count is passed by reference to
            // MemoryManager.UpdateReleaseMemory after each header, so that call may change it.
            int count = 0;

            while (_iterator.Read())
            {
                Transaction tran = _iterator.Item();
                // Each header is reported to the audit controller as processed before it is built.
                // OnInsert is called only after a successful save.
                _sageWrap.AuditController.OnProcess(_transformId, tran);
                CreateEntry(tran);
                count++;
                MemoryManager.UpdateReleaseMemory(ref count);
            }
        }

        void ISage200Import.Post()
        {
            // This import saves each document as it is built, so no separate posting step is
            // offered.
            throw new NotSupportedException();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        private void CreateEntry(Transaction transaction)
        {
            //force disposal of notificationinstrument then we can guarantee saving the data
            SalesNotificationInstrument instrument = null;
            // Declared outside the try so the finally block can dispose them on every path,
            // including the early return for opening balances. DisposeObj ignores nulls, so it
            // works even when lookup or creation failed.
            Customer customer = null;
            try
            {
                // Throws for any value that is not one of the four supported document kinds. The
                // catch below then logs the header and applies the error action.
                CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);

                //** Open Balance instruments - not inserted as part of the DAL bulk operation.
                if (instrumentType == CreateInstrumentTypeEnum.OpeningBalanceInvoice ||
                    instrumentType == CreateInstrumentTypeEnum.OpeningBalanceCreditNote)
                {
                    //** Process open balance imports immediately and return.
                    CreateOpeningBalanceItem(transaction, instrumentType);
                    // The finally block still runs after this return. Customer and instrument are
                    // still null here, so only the iterator check does anything.
                    return;
                }
                // Create and init instrument
                instrument = (SalesNotificationInstrument)((Sage.Accounting.Common.Module)Sage.Accounting.SalesLedger.SalesModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);
                // These suppressions stop a customer's credit limit, on-hold status or discount
                // rules from blocking the import. The opening balance path suppresses only the
                // first two.
                instrument.SuppressExceedsCreditLimitException = true;
                instrument.SuppressDiscountLessThanNetValueException = true;
                instrument.SuppressInvCredAccountOnHoldException = true;

                // Account code for the customer
                //** This is now going to just be a text based field held in transactionfields table.
                //** and is just converted into a Customer as needed in this class.
                String customerCode = transaction.GetValueNullReturn("Customer") as String;
                // The customer code is read as text from the header. An unknown code throws
                // CustomerNotFoundException, which the catch below logs against this header.
                customer = _sageWrap.GetCustomerByRef(customerCode);

                if (customer == null)
                {
                    throw new CustomerNotFoundException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerCode), null);
                }
                // The customer is set first, before the reference, dates and due date are copied
                // from the header through the wrapper.
                _sageWrap.SetField(instrument, "Customer", customer);
                _sageWrap.SetField(instrument, "InstrumentNo", transaction);
                _sageWrap.SetField(instrument, "SecondReferenceNo", transaction);
                _sageWrap.SetField(instrument, "InstrumentDate", transaction);
                _sageWrap.SetField(instrument, "DueDate", transaction);
                // Avoid duplicate invoices if required
                if (this._tranHasDupReference)
                {
                    // The check runs only if the header holds a value that Boolean.TryParse reads
                    // as true, for example "true" or "True". A missing, empty or unparsable value
                    // leaves it false.
                    Boolean checkDupRef = false;
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as String, out checkDupRef);
                    if (checkDupRef)
                    {
                        try
                        {
                            // A non-unique reference, like any other exception from
                            // ValidateReference, fails the document.
                            instrument.ValidateReference(customer, instrument.InstrumentNo, instrument.InstrumentDate);
                        }
                        catch (Ex10752Exception ) //** invoice reference not unique
                        {
                            //** Only happens if  INSTRUMENT_REFNO_CHECK_INCLUDE is set to Yes, and is due to a code where only the
                            //** the payment terms code on the customer balance differ; Invoice1 @ 30 days, Invoice1 @ 20 days
                            throw;
                        }
                    }
                }
                // Applied before any analysis lines are added, so lines are entered against the
                // document's rate.
                SetExchangeRate(instrument, customer, transaction);

                // used to decide whether to use the 1st tax line 
                Boolean useFirstTaxLine = true;

                // Project lines are read first, which sets up project revenue analysis and adds
                // each line's GoodsValue to NetValue. They are read again later, after the
                // discount fields are set, to build their tax analysis.
                if (this._iterator.HasChild(SAGE200_SL_INV_PROJECT_DTL))
                {
                    if (this._iterator.MoveChild(SAGE200_SL_INV_PROJECT_DTL))
                    {
                        int count = 0;
                        while (this._iterator.Read())
                        {
                            count++;
                            CreateProjectDetail(instrument, this._iterator.Item());
                        }
                        this._iterator.MoveParent();
                    }
                }

                // Stays unassigned unless detail lines exist. If they do, NetValue is replaced by
                // their summed Amount, overwriting anything the project lines added.
                Decimal netValue;
                if (this._iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    netValue = 0;
                    // Lets the first detail line take over the single nominal item already on the
                    // instrument instead of adding a new one. CreateDetailEntry clears it after
                    // one use.
                    _useFirstNominalLine = true;
                    if (this._iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        int count = 0;
                        while (this._iterator.Read())
                        {
                            count++;
                            CreateDetailEntry(instrument, this._iterator.Item(), ref useFirstTaxLine, ref netValue);
                        }
                        this._iterator.MoveParent();
                    }
                    // Example: two detail lines with Amount 100.00 and 25.50 give NetValue 125.50.
                    // A line that failed and was skipped adds nothing.
                    instrument.NetValue = netValue;
                }

                // Explicit tax lines are applied with isInlineTax false, so each one sets Goods,
                // DiscountAmount and TaxAmount outright on a reused or newly added tax item.
                if (this._iterator.HasChild(SAGE200_SL_INV_TAX_DTL))
                {
                    if (this._iterator.MoveChild(SAGE200_SL_INV_TAX_DTL))
                    {
                        int count = 0;
                        while (this._iterator.Read())
                        {
                            count++;
                            CreateTaxDetail(instrument, this._iterator.Item(), customer, ref useFirstTaxLine, false, "Amount");
                        }
                        this._iterator.MoveParent();
                    }
                }
                //** Detail lines with embedded tax codes need processing as well - We process these after all tax lines.
                if (this._iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    // Second pass over the same detail lines. Only lines with a TaxCode set are
                    // added into the tax analysis, merging with any existing item that has the
                    // same code. Lines without a tax code contribute nothing here.
                    if (this._iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        int count = 0;
                        while (_iterator.Read())
                        {
                            Transaction detailTran = (Transaction)this._iterator.Item();
                            // HasField guards against layouts without a TaxCode field, and
                            // IsFieldSet skips lines that leave it blank.
                            if (detailTran.HasField("TaxCode") && detailTran.IsFieldSet("TaxCode"))
                            {
                                count++;
                                CreateTaxDetail(instrument, detailTran, customer, ref useFirstTaxLine, true, "Amount");
                            }
                        }
                        this._iterator.MoveParent();
                    }
                }
                // Initialise default discount values
                _sageWrap.SetFieldDecimal(instrument, "DiscountPercent", transaction, 2);
                // Discount values from the header are set before the project tax pass and before
                // tax totals are summed from the analysis items.
                _sageWrap.SetField(instrument, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(instrument, "DiscountValue", transaction, 2);

                // Project lines feed the tax analysis as inline tax, using their GoodsValue as the
                // goods amount. A project line and a detail line with the same tax code therefore
                // add into one tax item.
                if (this._iterator.HasChild(SAGE200_SL_INV_PROJECT_DTL))
                {
                    if (this._iterator.MoveChild(SAGE200_SL_INV_PROJECT_DTL))
                    {
                        int count = 0;
                        while (this._iterator.Read())
                        {
                            count++;
                            CreateTaxDetail(instrument, this._iterator.Item(), customer, ref useFirstTaxLine, true, "GoodsValue");
                        }
                        this._iterator.MoveParent();
                    }
                }

                // Document tax and discount are rebuilt as the sum across all tax analysis items.
                // Example: items with tax 20.00 and 5.00 give TaxValue 25.00.
                Decimal taxValue = 0.0m;
                Decimal discountValue = 0.0m;
                for (int i = 0; i < instrument.TaxAnalysisItems.Count; i++)
                {
                    TaxAnalysisItem item = instrument.TaxAnalysisItems[i];
                    taxValue += item.TaxAmount;
                    discountValue += item.DiscountAmount;
                }

                instrument.DiscountValue = discountValue;
                instrument.TaxValue = taxValue;
                // Header NetValue and TaxValue fields are then passed to the wrapper, which may
                // replace the totals derived above.
                _sageWrap.SetFieldDecimal(instrument, "NetValue", transaction, 2);
                _sageWrap.SetFieldDecimal(instrument, "TaxValue", transaction, 2);

                //** Update and save
                instrument.Validate();
                // Validate runs first so a rule breach throws before anything is written. The
                // audit insert is recorded only after Update returns.
                instrument.Update();
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // URN and posted document total are written back only when the first header had
                // those fields. The final true argument is passed to SetFieldValue for each one.
                if (_tranHasURNFld)
                {
                    //** Return the URN number from sage.
                    //** Appears that PostingReference URN is the value required
                    transaction.SetFieldValue("URN", instrument.PostingReference.URN, true);
                }

                if (_tranHasPostedDocTotalFld)
                {
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, (instrument).GrossValue, true);
                }
            }
            catch (Exception ex)
            {
                //** Log and continue.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_IMP_ERR);
                // The header and exception are logged first. Only ThrowException ends the whole
                // import; every other action returns so the Read loop moves on to the next header.
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                        throw;
                    default:
                        return;
                }
            }
            finally
            {
                //Dispose of the instrument so the save happens.
                DisposeObj(customer);
                DisposeObj(instrument);
                // A child method that threw can leave the iterator inside a child collection.
                // Moving back to the parent here keeps the outer Read loop on header records.
                if (_iterator.Item().TransactionId != SAGE200_SL_INV_HDR)
                {
                    this._iterator.MoveParent();
                }

            }
        }

        /// <summary>
        /// Opening balance documents get header fields only: no project, detail or tax child lines
        /// are read. The document is saved inside its own PersistentObjectTransaction.
        /// </summary>
        private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
        {
            // Only the instrument is disposed in the finally block. The customer looked up below
            // is not passed to DisposeObj.
            SalesOpeningBalanceInstrument instrument = null;
            try
            {
                // Create and init instrument
                instrument = (SalesOpeningBalanceInstrument)((Sage.Accounting.Common.Module)Sage.Accounting.SalesLedger.SalesModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);
                // The on-hold suppression set for ordinary invoices is not set here.
                instrument.SuppressExceedsCreditLimitException = true;
                instrument.SuppressDiscountLessThanNetValueException = true;

                // Account code for the customer
                //** This is now going to just be a text based field held in transactionfields table.
                //** and is just converted into a Customer as needed in this class.
                String customerCode = transaction.GetValueNullReturn("Customer") as String;
                // Lookup and the null check work as in CreateEntry. Because this method has no
                // catch, any exception goes to CreateEntry's catch and its error handling.
                Customer customer = _sageWrap.GetCustomerByRef(customerCode);

                if (customer == null)
                {
                    throw new CustomerNotFoundException(String.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, customerCode), null);
                }
                _sageWrap.SetField(instrument, "Customer", customer);
                _sageWrap.SetField(instrument, "InstrumentNo", transaction);
                _sageWrap.SetField(instrument, "SecondReferenceNo", transaction);
                _sageWrap.SetField(instrument, "InstrumentDate", transaction);
                _sageWrap.SetField(instrument, "DueDate", transaction);
                // Avoid duplicate invoices if required
                if (this._tranHasDupReference)
                {
                    Boolean checkDupRef = false;
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as String, out checkDupRef);
                    if (checkDupRef)
                    {
                        try
                        {
                            // A reference clash throws straight through to CreateEntry, which logs
                            // it and applies the error action.
                            instrument.ValidateReference(customer, instrument.InstrumentNo, instrument.InstrumentDate);
                        }
                        catch (Ex10752Exception) //** invoice reference not unique
                        {
                            //** Only happens if  INSTRUMENT_REFNO_CHECK_INCLUDE is set to Yes, and is due to a code where only the
                            //** the payment terms code on the customer balance differ; Invoice1 @ 30 days, Invoice1 @ 20 days
                            throw;
                        }
                    }
                }
                SetExchangeRate(instrument, customer, transaction);

                // Initialise default discount values
                _sageWrap.SetFieldDecimal(instrument, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(instrument, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(instrument, "DiscountValue", transaction, 2);

                // NetValue comes only from the header; no tax analysis is built for opening
                // balances.
                _sageWrap.SetFieldDecimal(instrument, "NetValue", transaction, 2);
                //** Update and save
                instrument.Validate();
                // Update runs inside the transaction and is committed only if it returns normally.
                // An exception leaves the using block without Commit, and the transaction is
                // disposed uncommitted.
                using (PersistentObjectTransaction pot = new PersistentObjectTransaction())
                {
                    instrument.Update();
                    pot.Commit();
                }
                // Audit insert, URN and gross total write-back match the ordinary invoice path.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);


                if (_tranHasURNFld)
                {
                    //** Return the URN number from sage.
                    //** Appears that PostingReference URN is the value required
                    transaction.SetFieldValue("URN", instrument.PostingReference.URN, true);
                }

                if (_tranHasPostedDocTotalFld)
                {
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, (instrument).GrossValue, true);
                }
            }
            finally
            {
                //** Dispose instrument in all situations - the save may have happened above otherwise!
                DisposeObj(instrument);
            }
        }


        /// <summary>
        /// Runs only when the first header had an ExchangeRate field and this header sets it.
        /// Otherwise the instrument keeps whatever rate it was given when the customer was set.
        /// </summary>
        private void SetExchangeRate(TradingInstrument salesInvoice, Customer customer, Transaction transaction)
        {
            if (this._tranHasExchangeRate)
            {
                if (transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
                {
                    Object exchangeRate = transaction.GetValue(FIELD_EXCHANGE_RATE);

                    CurrencyCoordinator currCoord = salesInvoice.CurrencyCoordinator;

                    // A euro-currency account takes the value as the to-rate, and any other
                    // non-base currency takes it as the from-rate, each with 6 decimal places. A
                    // base-currency account sets neither rate but still has the rates recalculated
                    // below.
                    if (customer.CustomerAccount.Currency.ThisIsEuroCurrency)
                    {
                        _sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyToRate", exchangeRate, 6);
                    }
                    else if (!customer.CustomerAccount.Currency.ThisIsBaseCurrency)
                    {
                        _sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyFromRate", exchangeRate, 6);
                    }

                    // Update the internal values with the current exchange rate
                    salesInvoice.DocumentToBaseCurrencyRate.Copy(currCoord.CalculateCurrencyRates());
                }
            }
        }

        /// <summary>
        /// Adds one detail line as a nominal analysis item and adds its Amount to the running net
        /// total kept by CreateEntry. A line that fails under an action other than ThrowException
        /// or FailAndContinue is logged and skipped, and it adds nothing to the total.
        /// </summary>
        private void CreateDetailEntry(SalesNotificationInstrument salesInvoice, Transaction transaction, ref Boolean useFirstTaxLine, ref Decimal netValue)
        {
            NominalAnalysisItem nominal = null; ;

            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            try
            {
                // Create new item
                if (_useFirstNominalLine && salesInvoice.NominalAnalysisItems.Count == 1)
                {
                    // On the first detail line, when the instrument already holds exactly one
                    // nominal item, that item is filled in instead of adding a second. Later lines
                    // always add a new item.
                    nominal = salesInvoice.NominalAnalysisItems[0];
                    _useFirstNominalLine = false;
                }
                else
                {
                    nominal = (NominalAnalysisItem)salesInvoice.NominalAnalysisItems.AddNew();
                }

                // The nominal specification is built from the line's nominal fields by the
                // wrapper's CreateNonimalSpec.
                _sageWrap.SetField(nominal, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(nominal, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(nominal, "Amount", transaction, 2);
                _sageWrap.SetField(nominal, "TransactionAnalysisCode", transaction);
                // Reads the amount back from the item after SetFieldDecimal has set it with 2
                // decimal places, so the rounded value is what gets summed.
                netValue = netValue + nominal.Amount;

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                    case eTransformErrorAction.FailAndContinue:
                        throw;
                    default:
                        break;
                }
            }
            finally
            {
                // The nominal item is disposed after every line, whether it was the reused first
                // item or a new one.
                DisposeObj(nominal);
            }
        }

        /// <summary>
        /// Adds one project revenue analysis line to the instrument, linking it to a project and to
        /// a cost item that must belong to that project.
        /// </summary>
        private void CreateProjectDetail(SalesNotificationInstrument salesInvoice, Transaction transaction)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            PCProjectItem projItem = null;
            PCCostItem costItem = null;

            PCProjectRevenueAnalysisItem projCoordAnalysisItem = null;
            try
            {
                PCProjectAnalysisCoordinator projCoordDet;
                //** will need to take into account CR notes as well.
                //** AND Direct debit customer payment?

                //** AN error was showing relating to the tax code on the detail line not matching
                //** the tax code on the project line before selecting using details - Narrative took the description
                //** not the code.  This check related to 3 ex-consultant support tickets.
                //** This coordinator handles invoices AND credit notes

                if (salesInvoice.EntryType != TradingAccountEntryTypeEnum.SalesCreditNote)
                {
                    // Credit notes use the credit note coordinator; every other entry type uses
                    // the invoice coordinator. The analysis heading is the document's instrument
                    // number.
                    projCoordDet = PCProjectSalesInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(salesInvoice);
                }
                else
                {
                    projCoordDet = PCProjectSalesCreditNoteAnalysisCoordinatorFactory.Factory.CreateNew(salesInvoice);
                }

                projCoordDet.UseDetails = true;
                projCoordDet.TransactionAnalysisHeading = salesInvoice.InstrumentNo;

                // Create new item
                projCoordAnalysisItem = (PCProjectRevenueAnalysisItem)projCoordDet.ProjectAnalysisItems.AddNew();

                //** there is always a project for a projectdetail
                projItem = _sageWrap.GetProjectByCode(transaction.GetValue("Project").ToString());
                // Both codes must be present on the line: GetValue is followed by ToString with no
                // null check.
                costItem = _sageWrap.GetProjectItemByCode(transaction.GetValue("ProjectItem").ToString());

                // ** Sort out the current Project and project cost item.
                // Retrieve the project cost items for the current Project Item.
                PCProjectCostItems projectCostItems = PCProjectCostItemsFactory.Factory.CreateNew();

                // Finds all project cost item links for this cost item, then keeps the first one
                // whose project code equals the line's project. Example: cost item LAB linked to
                // projects P1 and P2, with a line for P2, picks the P2 link and its default
                // revenue nominal code.
                projectCostItems.Query.Filters.Add(new Filter("PCCostItemID", costItem.PCCostItemID));

                projectCostItems.Find();

                Boolean bFoundMatchingItemCode = false;

                foreach (PCProjectCostItem item in projectCostItems)
                {
                    PCProjectCostItem pci = (PCProjectCostItem)item;
                    if (pci.GetProject().Code == projItem.Code)
                    {
                        projCoordAnalysisItem.Project = (PCProject)projItem;
                        projCoordAnalysisItem.ProjectCostItem = pci;
                        projCoordAnalysisItem.NominalSpecification = pci.DefaultRevenueNominalCode;
                        bFoundMatchingItemCode = true;
                        break;
                    }
                }

                //** consultant exception, not sure when this would occur - if only one project code appears in PCCI then the below wont happen, as
                //** it will auto assign to the project item.
                //** Directly matching import data with Sage data is not enough, as not all codes might be set, we need to check projects cost items.
                bFoundMatchingItemCode.Check<Sage200ImportException>(Sage200Rsrc.PC_PROJ_ITEM_CODE_NOT_ASSIGNED,
                    projItem.Code, costItem.Code);

                // A nominal account on the line replaces the cost item's default revenue nominal
                // code.
                if (!String.IsNullOrEmpty(transaction.GetValueNullReturn("NominalAccount") as String))
                {
                    projCoordAnalysisItem.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
                }

                _sageWrap.SetTaxCode(transaction, "TaxCode", projCoordAnalysisItem, "TaxCode");

                // Default narrative when the line gives none, for example "SI / C001 / P2 / LAB"
                // on an invoice or "SC / ..." on a credit note.
                String instrumentTypeCode = salesInvoice.EntryType == TradingAccountEntryTypeEnum.SalesCreditNote ? "SC" : "SI";

                _sageWrap.SetField(projCoordAnalysisItem, "Quantity", transaction);
                _sageWrap.SetFieldDefaultValue(projCoordAnalysisItem, "Narrative", transaction,
                    String.Format("{0} / {1} / {2} / {3}", instrumentTypeCode, salesInvoice.Customer.Reference, projItem.Code, costItem.Code));

                _sageWrap.SetFieldDecimal(projCoordAnalysisItem, "Quantity", transaction, 2);
                _sageWrap.SetFieldDecimal(projCoordAnalysisItem, "RevenueRate", transaction, 2);
                _sageWrap.SetFieldDecimal(projCoordAnalysisItem, "GoodsValue", transaction, 2);
                _sageWrap.SetFieldDecimal(projCoordAnalysisItem, "DiscountAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(projCoordAnalysisItem, "TaxAmount", transaction, 2);
                // Adds this line's goods value to NetValue. If the document also has detail lines,
                // CreateEntry later replaces NetValue with their sum.
                salesInvoice.NetValue += projCoordAnalysisItem.GoodsValue;

                // Zeroes the first nominal analysis item, which requires the instrument to already
                // hold at least one.
                salesInvoice.NominalAnalysisItems[0].Amount = 0.0m;

                // Validates only this analysis item; the document is validated and saved in
                // CreateEntry.
                projCoordAnalysisItem.Validate();
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_PROJ_DTL_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                    case eTransformErrorAction.FailAndContinue:
                        throw;
                    default:
                        break;
                }
            }
            finally
            {
                // The project, cost item and analysis item are disposed on every path. The
                // coordinator is not passed to DisposeObj.
                DisposeObj(projItem);
                DisposeObj(costItem);
                DisposeObj(projCoordAnalysisItem);
            }
        }

        /// <summary>
        /// Adds or merges one tax analysis entry. When isInlineTax is false, each call sets a whole
        /// tax item from the line. When it is true, the line's goods, discount and tax amounts are
        /// added into the existing item with the same tax code if one exists. amountField names the
        /// field read as goods: Amount for detail lines, GoodsValue for project lines.
        /// </summary>
        private void CreateTaxDetail(SalesNotificationInstrument salesInvoice, Transaction transaction, Customer customer
            , ref Boolean useFirstTaxLine, Boolean isInlineTax, String amountField)
        {
            // Marks an item that was reused as the first item or newly added. Only such items get
            // a tax code assigned, and their amounts are set rather than added to.
            Boolean newTaxLine = false;
            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            TaxAnalysisItem taxItem = null;
            try
            {
                // Create new item
                if (useFirstTaxLine && salesInvoice.TaxAnalysisItems.Count == 1)
                {
                    // While the flag holds and the instrument has exactly one tax item, that item
                    // is treated as new and overwritten, whatever the kind of line.
                    taxItem = salesInvoice.TaxAnalysisItems[0];
                    newTaxLine = true;
                }
                else if (isInlineTax == false)
                {
                    taxItem = (TaxAnalysisItem)salesInvoice.TaxAnalysisItems.AddNew();
                    newTaxLine = true;
                }
                else
                {

                    //** Assumes tax analysis item at 0 is set to the default tax code of the customers.
                    //** IE need to deal with usefirsttaxline.
                    String taxCode = transaction.GetValueNullReturn("TaxCode") as String;

                    // Inline lines without a tax code fall back to the customer's default code.
                    // The code is converted to an integer and compared with each existing item's
                    // code.
                    if (String.IsNullOrEmpty(taxCode))
                    {
                        taxCode = customer.DefaultTaxCode.Code.ToString();
                    }

                    Int32 taxCodeInt = Converter.ConvertTo<Int32>(taxCode);
                    for (int i = 0; i < salesInvoice.TaxAnalysisItems.Count; i++)
                    {
                        if (salesInvoice.TaxAnalysisItems[i].TaxCode.Code == taxCodeInt)
                        {
                            taxItem = salesInvoice.TaxAnalysisItems[i];
                            break;
                        }
                    }
                    // No existing item has this code, so a new one is added and is given the code
                    // below.
                    if (taxItem == null)
                    {
                        taxItem = (TaxAnalysisItem)salesInvoice.TaxAnalysisItems.AddNew();
                        newTaxLine = true;
                    }
                }

                if (newTaxLine)
                {
                    // A new item takes the line's tax code, or the customer's default code when
                    // the line has none.
                    if (String.IsNullOrEmpty(transaction.GetValueNullReturn("TaxCode") as String))
                    {
                        taxItem.TaxCode = customer.DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxItem, "TaxCode");
                    }
                }
                if (isInlineTax)
                {
                    // Captures the current tax amount before goods or discount are changed. For a
                    // merged item it is put back afterwards, so tax is only ever increased by the
                    // line's explicit TaxAmount.
                    decimal taxAmount = taxItem.TaxAmount;
                    bool fieldSet = false;
                    if (transaction.HasField(amountField) && transaction.IsFieldSet(amountField))
                    {
                        decimal value = transaction.GetValue<decimal>(amountField);
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "Goods", value, 2);
                        }
                        else
                        {
                            // Merging example: an item with Goods 100.00 and a line with Amount
                            // 50.00 ends with Goods 150.00. With TaxAmount 10.00 on the line and
                            // 20.00 already on the item, it ends with TaxAmount 30.00.
                            _sageWrap.SetFieldDecimal(taxItem, "Goods", taxItem.Goods + value, 2);
                        }
                        fieldSet = true;
                    }

                    if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                    {
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", taxItem.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount"), 2);
                        }
                        fieldSet = true;
                    }

                    // Restores the captured tax amount only on a merged item where goods or
                    // discount were changed.
                    if (!newTaxLine && fieldSet)
                    {
                        _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", Convert.ToDecimal(taxAmount), 2);
                    }

                    if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                    {
                        if (newTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", taxItem.TaxAmount + transaction.GetValue<decimal>("TaxAmount"), 2);
                        }

                    }
                }
                else
                {

                    // Explicit tax lines set all three amounts directly from the line's own Goods,
                    // DiscountAmount and TaxAmount fields.
                    _sageWrap.SetFieldDecimal(taxItem, "Goods", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", transaction, 2);
                }

                // The reuse flag is cleared only once a line has run while the instrument still
                // has a single tax item. Adding a second item leaves it unchanged, but the count
                // check above then stops any further reuse.
                if (useFirstTaxLine && salesInvoice.TaxAnalysisItems.Count == 1)
                {
                    useFirstTaxLine = false;
                }
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_TAX_DTL_IMP_ERR);
                // CreateTaxDetail has no finally block, so tax items are not disposed here.
                switch (_errAction)
                {
                    case eTransformErrorAction.ThrowException:
                    case eTransformErrorAction.FailAndContinue:
                        throw;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Accepts either the number of a CreateInstrumentTypeEnum value or one of the four text
        /// constants. Example: "INVOICE" or the numeric value of SalesInvoice both give
        /// SalesInvoice.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            // A missing field gives null. TryParse fails on null, and the switch then sends null
            // to the default branch, which throws.
            string instrumentType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            Int32 iInstrumentType = 0;
            CreateInstrumentTypeEnum instrumentTypeEnum = 0;
            // Check couldbe int.
            //** It is decalred in API as an int, we actually set this to use the ENUMERATION
            //** of the CreateInstrumentTypeEnum and will convert as such.. so need to get this value from string.
            if (Int32.TryParse(instrumentType, out iInstrumentType))
            {
                // A number that parses but is not defined in the enum skips both checks and leaves
                // the result at zero cast to the enum.
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), iInstrumentType))
                {
                    instrumentTypeEnum = (CreateInstrumentTypeEnum)iInstrumentType;

                    // Defined enum values other than the four sales invoice and credit note kinds
                    // are rejected with INVALID_INSTRUMENT_TYPE.
                    if (instrumentTypeEnum != CreateInstrumentTypeEnum.SalesInvoice &&
                        instrumentTypeEnum != CreateInstrumentTypeEnum.SalesCreditNote &&
                        instrumentTypeEnum != CreateInstrumentTypeEnum.OpeningBalanceInvoice &&
                        instrumentTypeEnum != CreateInstrumentTypeEnum.OpeningBalanceCreditNote)
                    {
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
                    }
                }
            }
            else
            {
                // Text values must match a constant exactly, including case.
                switch (instrumentType)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.SalesInvoice;
                    case CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.SalesCreditNote;
                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalanceInvoice;
                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalanceCreditNote;
                    default:
                        throw new Sage200ImportException(String.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
                }
            }
            return instrumentTypeEnum;
        }

        #region Caching

        /// <summary>
        /// Runs once on the first header. The five flags it sets apply to every header processed
        /// afterwards.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            //** Cache existance of useful fields to avoid lookup in repeated loop when processing lines.
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
            _tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
            _tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
            _tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
        }

        #endregion

        /// <summary>
        /// Disposes the object when it is not null. Assigning null only changes the local
        /// parameter, so the caller's reference stays set.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }
        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Finaliser for a <see cref="SLInvoice" /> instance.
        /// </summary>
        ~SLInvoice()
        {
            // Finalisation passes false, which releases nothing because this class holds no
            // unmanaged resources.
            Dispose(false);
        }

        /// <summary>
        /// Performs managed resource release operations on the <see cref="SLInvoice" />.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalisation after the explicit dispose stops the finaliser from running
            // later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs managed and unmanaged resource release operations on the <see cref="SLInvoice" />.
        /// </summary>
        /// <param name="disposing">
        /// If true perform managed and unmanaged resource release operations on the <see cref="SLInvoice" />, otherwise only perform unmanaged.
        /// </param>
        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Disposes the wrapper given in Initialise, so the caller must not use it once
                // this import is disposed.
                DisposeObj(this._sageWrap);
            }
        }
        #endregion

    }
}
