/*
 * Imports rows from a transform iterator as Sage 200 sales ledger invoices and credit notes,
 * including their opening-balance forms. CreateTransactions checks the first row, caches which
 * optional header fields exist, and then passes each header row to CreateEntry. CreateEntry sends
 * opening balances to CreateOpeningBalanceItem. Other documents are built from the customer,
 * project, nominal and tax child rows in several passes over the same child collections, then
 * totalled, validated and updated. The iterator is shared state: every child loop calls MoveChild
 * and later MoveParent, and a failure is logged and then propagates or not according to the
 * configured eTransformErrorAction.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Resources;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.TradeLedger;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.TSE.DataAccess;
using Sage.Common.DataAccess;
using Sage.Manufacturing.Accounts.Business;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Initialise must run before CreateTransactions, because it supplies the iterator, wrapper and
    /// transform id that every other method reads. Post is not supported, since CreateEntry already
    /// updates each document as it builds it. The instance owns the wrapper it is given: Dispose
    /// disposes it.
    /// </summary>
    internal class SLInvoice : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids of the header row and its child collections. The header id is checked on
        /// the first row, and CreateEntry's finally block uses it to tell whether the iterator is
        /// still on a child level.
        /// </summary>
        private const string SAGE200_SL_INV_HDR = "SLInvoice";
        private const string SAGE200_SL_INV_DTL = "SLInvoiceDetail";
        private const string SAGE200_SL_INV_TAX_DTL = "SLInvoiceTaxDetail";
        private const string SAGE200_SL_INV_PROJECT_DTL = "SLProjectDetail";

        /// <summary>
        /// Optional header fields. Whether each one exists is cached once from the first row by
        /// CacheTransactionFields.
        /// </summary>
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string FIELD_EXCHANGE_RATE = "ExchangeRate";
        private const string FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        private const string FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";

        /// <summary>
        /// Text values accepted for InstrumentType when it is not numeric. GetInstrumentType
        /// matches them exactly with a switch, so the case must match.
        /// </summary>
        private const string INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        private const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        private const string CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        private const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// Set from the first row only and then applied to every row, so all header rows are
        /// treated as having the first row's field layout.
        /// </summary>
        private bool _tranHasDupReference;
        private bool _tranHasExchangeRate;
        private bool _tranHasInstrumentType;
        private bool _tranHasPostedDocTotalFld;
        private bool _tranHasURNFld;
        /// <summary>
        /// Reset to true before each document's nominal pass, so that the first detail row fills
        /// the single nominal line a new instrument may already hold instead of adding a second
        /// line.
        /// </summary>
        private bool _useFirstNominalLine;
        private string _transformId;

        #region ISage200Import Members 

        /// <summary>
        /// Only stores its arguments. The wrapper must not be null, because its Application is read
        /// here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Header rows are read one at a time, and each one's child rows are walked inside
        /// CreateEntry before the next Read.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            int counter;

            // On an empty iterator the header checks are skipped and the loop below reads nothing.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                var transaction = _iterator.Item;
                transactionId = transaction.TransactionId();
                // The flags are cached before the id check, so they are set even when that check
                // throws.
                CacheTransactionFields(transaction);

                if (transactionId != SAGE200_SL_INV_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_SL_INV_HDR));
                }

                // This checks only that the field exists. An empty value is rejected later, for
                // each row, by GetInstrumentType, where null fails to parse and falls to the
                // default case.
                if (!_tranHasInstrumentType)
                {
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
                }
            }

            counter = 0;
            // Per-row errors are caught inside CreateEntry, so the loop goes on unless the Abort
            // action rethrows.
            while (_iterator.Read())
            {
                var transaction = _iterator.Item;
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                counter++;
                // The row count is passed by reference, so MemoryManager can read and change it
                // between rows.
                MemoryManager.UpdateReleaseMemory(ref counter);
            }
        }

        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// The order of the passes matters. Project lines come first, then nominal lines. Explicit
        /// tax rows come before inline tax from the detail rows, and the project rows' inline tax
        /// comes last. Tax and discount totals are then summed from the tax lines before the header
        /// values are applied.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            SalesNotificationInstrument salesInvoice = null;
            Customer customer = null;

            try
            {
                // Unknown or empty instrument types throw here and are handled by the catch below
                // like any other error.
                var instrumentType = GetInstrumentType(transaction);

                // Opening balances use a different instrument class and carry no lines. The return
                // still runs the finally block, which tolerates null objects.
                var isOpenBalance = instrumentType == CreateInstrumentTypeEnum.InvoiceOpeningBalance || instrumentType == CreateInstrumentTypeEnum.CreditNoteOpeningBalance;
 
                if (isOpenBalance)
                {
                    CreateOpeningBalanceItem(transaction, instrumentType);
                    return;
                }

                // This cast relies on the factory returning a notification instrument for Invoice
                // and CreditNote. The suppress flags that follow stop the credit limit, discount
                // and on-hold checks from blocking the import.
                salesInvoice = (SalesNotificationInstrument)((Module)SalesModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);
                ((TradingInstrument)salesInvoice).SuppressExceedsCreditLimitException = true;
                ((TradingInstrument)salesInvoice).SuppressDiscountLessThanNetValueException = true;
                ((TradingInstrument)salesInvoice).SuppressInvCredAccountOnHoldException = true;

                // A missing reference or one that is not found gives a null customer, which
                // becomes a CustomerNotFoundException. It is logged in the catch below.
                var reference = transaction.GetValueNullReturn("Customer") as string;
                customer = _sageWrap.GetCustomerByRef(reference);
                if (customer == null)
                {
                    throw new Sage.Accounting.Exceptions.CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, reference), null);
                }

                // The customer object is set directly. The other header fields receive the row
                // itself under the same field name.
                _sageWrap.SetField(salesInvoice, "Customer", customer);
                _sageWrap.SetField(salesInvoice, "InstrumentNo", transaction);
                _sageWrap.SetField(salesInvoice, "SecondReferenceNo", transaction);
                _sageWrap.SetField(salesInvoice, "InstrumentDate", transaction);
                _sageWrap.SetField(salesInvoice, "DueDate", transaction);
                // ValidateReference runs only when the column exists and its text parses as a
                // boolean true. A missing, empty or unparsable value leaves the flag false and
                // skips the check.
                if (_tranHasDupReference)
                {
                    var allowDuplicates = false;
                    bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out allowDuplicates);
                    if (allowDuplicates)
                    {
                        try
                        { 
                            // A reference already in use (Ex10752Exception), like any other
                            // exception, goes to the outer handler and the record is rejected.
                            salesInvoice.ValidateReference(customer, salesInvoice.InstrumentNo, salesInvoice.InstrumentDate);
                        }
                        catch (Ex10752Exception)
                        {
                            throw;
                        }
                    }
                }

                // Must follow the Customer assignment, because it reads the customer account's
                // currency.
                SetExchangeRate(salesInvoice, customer, transaction);

                // Shared by reference through every tax pass. Once a pass leaves exactly one tax
                // line, later calls stop reusing index 0.
                var useFirstTaxLine = true;

                // Project Sales Analysis
                if (_iterator.HasChild(SAGE200_SL_INV_PROJECT_DTL))
                {
                    // MoveParent is called only after MoveChild succeeds, so the iterator ends
                    // back on the header row.
                    if (_iterator.MoveChild(SAGE200_SL_INV_PROJECT_DTL))
                    {
                        var counter = 0;
                        while (_iterator.Read())
                        {
                            counter++;
                            // Each project line adds its GoodsValue to NetValue and sets the first
                            // nominal line's amount to zero.
                            CreateProjectDetail(salesInvoice, _iterator.Item);
                        }
                        _iterator.MoveParent();
                    }
                }

                // Nominal Analysis Lines
                if (_iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    // Nominal amounts are summed here and added once after the loop, on top of
                    // what the project lines added. For example, project goods of 100 plus nominal
                    // lines of 40 and 60 give a NetValue of 200.
                    var netValue = 0.0M;
                    _useFirstNominalLine = true;
                    if (_iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        var counter = 0;
                        while (_iterator.Read())
                        {
                            counter++;
                            CreateDetailEntry(salesInvoice, _iterator.Item, ref useFirstTaxLine, ref netValue);
                        }
                        _iterator.MoveParent();
                    }
                    ((TradingInstrument)salesInvoice).NetValue += netValue;
                }

                // Tax Analysis Lines
                if (_iterator.HasChild(SAGE200_SL_INV_TAX_DTL))
                {
                    // Explicit tax rows each reuse the single existing line or add a new one, and
                    // their Goods, DiscountAmount and TaxAmount overwrite that line.
                    if (_iterator.MoveChild(SAGE200_SL_INV_TAX_DTL))
                    {
                        var counter = 0;
                        while (_iterator.Read())
                        {
                            counter++;
                            CreateTaxDetail(salesInvoice, _iterator.Item, customer, ref useFirstTaxLine, false, "Amount");
                        }
                        _iterator.MoveParent();
                    }
                }

                // Update Detail Lines
                if (_iterator.HasChild(SAGE200_SL_INV_DTL))
                {
                    // This is a second pass over the detail rows. Only rows with a set TaxCode
                    // feed the tax analysis, merged by tax code, with Amount as the goods value.
                    var counter = 0;
                    if (_iterator.MoveChild(SAGE200_SL_INV_DTL))
                    {
                        while (_iterator.Read())
                        {
                            Transaction iLine = _iterator.Item;
                            if (iLine.HasField("TaxCode") && iLine.IsFieldSet("TaxCode"))
                            {
                                counter++;
                                CreateTaxDetail(salesInvoice, iLine, customer, ref useFirstTaxLine, true, "Amount");
                            }
                        }
                        _iterator.MoveParent();
                    }
                }

                // The discount header fields are set only after all the detail and tax passes.
                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(salesInvoice, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountValue", transaction, 2);

                // Update Project Analysis Items
                if (_iterator.HasChild(SAGE200_SL_INV_PROJECT_DTL))
                {
                    // Project rows are merged inline with GoodsValue as the goods amount. Unlike
                    // the detail pass, rows without a TaxCode are still processed and fall back to
                    // the customer's default tax code.
                    if (_iterator.MoveChild(SAGE200_SL_INV_PROJECT_DTL))
                    {
                        var counter = 0;
                        while (_iterator.Read())
                        {
                            counter++;
                            CreateTaxDetail(salesInvoice, _iterator.Item, customer, ref useFirstTaxLine, true, "GoodsValue");
                        }
                        _iterator.MoveParent();
                    }
                }

                // The header totals are rebuilt from the tax lines. For example, lines with tax 20
                // and 5 and discount 2 and 0 give a TaxValue of 25 and a DiscountValue of 2.
                var totalTaxValue = 0.0M;
                var totalDiscountValue = 0.0M;
                for (int i = 0; i < ((TradingInstrument)salesInvoice).TaxAnalysisItems.Count; i++)
                {
                    TaxAnalysisItem taxLine = ((TradingInstrument)salesInvoice).TaxAnalysisItems[i];
                    totalTaxValue += taxLine.TaxAmount;
                    totalDiscountValue += taxLine.DiscountAmount;
                }
                ((TradingInstrument)salesInvoice).DiscountValue = totalDiscountValue;
                ((TradingInstrument)salesInvoice).TaxValue = totalTaxValue;
                // These run after the computed totals, so any header value the wrapper writes
                // replaces the sums.
                _sageWrap.SetFieldDecimal(salesInvoice, "NetValue", transaction, 2);
                _sageWrap.SetFieldDecimal(salesInvoice, "TaxValue", transaction, 2);

                ((Instrument)salesInvoice).Validate();
                ((Instrument)salesInvoice).Update();

                // Recorded only after Validate and Update both succeed.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // The posting URN and the gross value go back onto the row only when those columns
                // exist.
                if (_tranHasURNFld) transaction.SetFieldValue("URN", ((Instrument)salesInvoice).PostingReference.URN);

                if (_tranHasPostedDocTotalFld) transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, ((TradingInstrument)salesInvoice).GrossValue);
            }
            catch (Exception ex)
            {
                // The error is logged before the action is checked, so it is logged even when it
                // is then rethrown.
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_IMP_ERR);
                // Only Abort rethrows; every other action logs the error and moves
                // on to the next document.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    default:
                        break;
                }
            }
            finally
            {
                // Disposal runs on success and on failure alike.
                DisposeObj(customer);
                DisposeObj(salesInvoice);
                // A failure inside a child loop can leave the iterator on a child level. Moving up
                // one level lets the next Read continue with header rows.
                if (_iterator.Item.TransactionId() != SAGE200_SL_INV_HDR) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Builds a header-only opening balance: no nominal, tax or project lines, and NetValue
        /// comes straight from the row. There is no catch, so errors reach CreateEntry's handler.
        /// </summary>
        private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
        {
            SalesOpeningBalanceInstrument salesInvoice = null;

            try
            {
                salesInvoice = (SalesOpeningBalanceInstrument)((Module)SalesModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);
                salesInvoice.SuppressExceedsCreditLimitException = true;
                salesInvoice.SuppressDiscountLessThanNetValueException = true;

                var reference = transaction.GetValueNullReturn("Customer") as string;
                // Null for a missing or unknown reference, which is turned into a
                // CustomerNotFoundException.
                var customer = _sageWrap.GetCustomerByRef(reference);
                if (customer == null)
                {
                    throw new Sage.Accounting.Exceptions.CustomerNotFoundException(string.Format(Sage200Rsrc.SL_INVALID_CUSTOMER, reference), null);
                }

                _sageWrap.SetField(salesInvoice, "Customer", customer);
                _sageWrap.SetField(salesInvoice, "InstrumentNo", transaction);
                _sageWrap.SetField(salesInvoice, "SecondReferenceNo", transaction);
                _sageWrap.SetField(salesInvoice, "InstrumentDate", transaction);
                _sageWrap.SetField(salesInvoice, "DueDate", transaction);
                // The same duplicate-reference rule as in CreateEntry: the check runs only when
                // the column exists and its text parses as true.
                if (_tranHasDupReference)
                {
                    var allowDuplicates = false;
                    bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out allowDuplicates);
                    if (allowDuplicates)
                    {
                        try
                        { 
                            salesInvoice.ValidateReference(customer, salesInvoice.InstrumentNo, salesInvoice.InstrumentDate);
                        }
                        catch (Ex10752Exception)
                        {
                            throw;
                        }
                    }
                }
                SetExchangeRate(salesInvoice, customer, transaction);

                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(salesInvoice, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(salesInvoice, "DiscountValue", transaction, 2);
                // No tax fields are set for an opening balance. NetValue is the only amount taken
                // besides the discount fields.
                _sageWrap.SetFieldDecimal(salesInvoice, "NetValue", transaction, 2);

                ((Instrument)salesInvoice).Validate();
                // Commit is reached only if Update does not throw.
                using (var sessionTrans = new PersistentObjectTransaction())
                {
                    ((Instrument)salesInvoice).Update();
                    sessionTrans.Commit();
                }
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // Written back to the row after the commit, and only when those columns exist.
                if (_tranHasURNFld) transaction.SetFieldValue("URN", ((Instrument)salesInvoice).PostingReference.URN);
                if (_tranHasPostedDocTotalFld) transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, ((TradingInstrument)salesInvoice).GrossValue);
            }
            finally
            {
                DisposeObj(salesInvoice);
            }
        }

        /// <summary>
        /// Does nothing unless the ExchangeRate column exists and is set on this row. A euro
        /// account takes the rate as DefinedCurrencyToRate, and any other non-base currency as
        /// DefinedCurrencyFromRate. A base-currency account sets neither, but its rates are still
        /// recalculated. All rates are written with 6 decimals, and the calculated rates are copied
        /// into DocumentToBaseCurrencyRate.
        /// </summary>
        private void SetExchangeRate(TradingInstrument salesInvoice, Customer customer, Transaction transaction)
        {
            if (_tranHasExchangeRate && transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
            {
                var exchangeRate = transaction.GetFieldValues(FIELD_EXCHANGE_RATE);
                var currencyCoordinator = ((Instrument)salesInvoice).CurrencyCoordinator;
                if (customer.CustomerAccount.Currency.ThisIsEuroCurrency)
                {
                    _sageWrap.SetFieldDecimal(currencyCoordinator, "DefinedCurrencyToRate", exchangeRate, 6);
                }
                else if(!customer.CustomerAccount.Currency.ThisIsBaseCurrency)
                {
                    _sageWrap.SetFieldDecimal(currencyCoordinator, "DefinedCurrencyFromRate", exchangeRate, 6);
                }

                ((BusinessObject)salesInvoice.DocumentToBaseCurrencyRate).Copy(currencyCoordinator.CalculateCurrencyRates());
            }
        }

        /// <summary>
        /// Adds one nominal analysis line from a detail row and adds its amount to netValue, which
        /// the caller then adds to the document's NetValue.
        /// </summary>
        private void CreateDetailEntry(SalesNotificationInstrument salesInvoice, Transaction transaction, ref bool useFirstTaxLine, ref decimal netValue)
        {
            NominalAnalysisItem nominalLine = null;

            _sageWrap.AuditController.OnProcess(_transformId, transaction);
            try
            {
                // Only the first detail row of a document can reuse the existing line, and only
                // when exactly one line exists.
                if (_useFirstNominalLine && ((TradingInstrument)salesInvoice).NominalAnalysisItems.Count == 1)
                {
                    nominalLine = ((TradingInstrument)salesInvoice).NominalAnalysisItems[0];
                }
                else
                {
                    nominalLine = (NominalAnalysisItem)((TradingInstrument)salesInvoice).NominalAnalysisItems.AddNew();
                }
                // Cleared after the first row, so every later row adds a new nominal line.
                _useFirstNominalLine = false;

                // The nominal specification is built from the row by the wrapper.
                _sageWrap.SetField(nominalLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(nominalLine, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(nominalLine, "Amount", transaction, 2);
                _sageWrap.SetField(nominalLine, "TransactionAnalysisCode", transaction);

                // The amount is read back from the line after the wrapper has set it to 2
                // decimals, so netValue sums the stored values.
                netValue += nominalLine.Amount;
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_DTL_IMP_ERR);
                // Continue logs the error and drops only this line. RejectRecord rethrows to
                // CreateEntry, which logs again and drops the whole document unless the action is
                // Abort. Any action not named here also drops only the line.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
            finally
            {
                // Runs even when the line is the instrument's reused first nominal line.
                DisposeObj(nominalLine);
            }
        }
        /// <summary>
        /// Adds one project revenue line through a sales analysis coordinator. The cost item for
        /// the row's project and project item supplies the default revenue nominal, and the row can
        /// override it. The line's GoodsValue is added to NetValue.
        /// </summary>
        private void CreateProjectDetail(SalesNotificationInstrument salesInvoice, Transaction transaction)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            PCProjectItem project = null;
            PCCostItem projectItem = null;
            PCProjectRevenueAnalysisItem salesInvoiceLine = null;

            try
            {
                // Any entry type other than invoice gets the credit-note coordinator.
                PCProjectSalesAnalysisCoordinator analysisCoordinator = salesInvoice.EntryType != TradingAccountEntryTypeEnum.TradingAccountEntryTypeInvoice ?
                                            (PCProjectSalesAnalysisCoordinator)PCProjectSalesCreditNoteAnalysisCoordinatorFactory.Factory.CreateNew(salesInvoice) :
                                            (PCProjectSalesAnalysisCoordinator)PCProjectSalesInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(salesInvoice);

                analysisCoordinator.UseDetails = true;
                // Uses InstrumentNo, so CreateEntry must set the header fields before the project
                // pass, and it does.
                analysisCoordinator.TransactionAnalysisHeading = salesInvoice.InstrumentNo;

                salesInvoiceLine = (PCProjectRevenueAnalysisItem)analysisCoordinator.ProjectAnalysisItems.AddNew();
                project = _sageWrap.GetProjectByCode(transaction.GetFieldValues("Project").ToString());
                projectItem = _sageWrap.GetProjectItemByCode(transaction.GetFieldValues("ProjectItem").ToString());

                // Loads every project cost item for the row's cost item id, then keeps the first
                // one whose project code matches the row's project.
                var projectItems = PCProjectCostItemsFactory.Factory.CreateNew();
                projectItems.Query.Filters.Add(new Filter("PCCostItemID", projectItem.PCCostItemID));
                projectItems.Find();

                var found = false;
                foreach (PCProjectCostItem item in projectItems)
                {
                    if (item.GetProject().Code == project.Code)
                    {
                        salesInvoiceLine.Project = (PCProject)project;
                        salesInvoiceLine.ProjectCostItem = item;
                        salesInvoiceLine.NominalSpecification = item.DefaultRevenueNominalCode;
                        found = true;
                        break;
                    }
                }

                // Throws a Sage200ImportException when no cost item belongs to the project. The
                // catch below logs it.
                Pelrobex.Utils.ExceptionExtensions.Check<Sage200ImportException>(found, Sage200Rsrc.PC_PROJ_ITEM_CODE_NOT_ASSIGNED, project.Code, projectItem.Code);

                // A non-empty NominalAccount on the row replaces the cost item's default revenue
                // nominal.
                var nominalAccount = transaction.GetValueNullReturn("NominalAccount") as string;
                if (!string.IsNullOrEmpty(nominalAccount))
                {
                    salesInvoiceLine.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
                }

                _sageWrap.SetTaxCode(transaction, "TaxCode", salesInvoiceLine, "TaxCode");

                // SI or SC opens the default narrative. For example, an invoice for customer C1,
                // project P1 and item I1 gives "SI / C1 / P1 / I1" when the row has no Narrative.
                var id = salesInvoice.EntryType == TradingAccountEntryTypeEnum.TradingAccountEntryTypeInvoice ? "SI" : "SC";
                _sageWrap.SetField(salesInvoiceLine, "Quantity", transaction);
                _sageWrap.SetFieldDefaultValue(salesInvoiceLine, "Narrative", transaction, $"{id} / {salesInvoice.Customer.Reference} / {project.Code} / {projectItem.Code}");
                _sageWrap.SetFieldDecimal(salesInvoiceLine, "Quantity", transaction, 2);
                _sageWrap.SetFieldDecimal(salesInvoiceLine, "RevenueRate", transaction, 2);
                _sageWrap.SetFieldDecimal(salesInvoiceLine, "GoodsValue", transaction, 2);
                _sageWrap.SetFieldDecimal(salesInvoiceLine, "DiscountAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(salesInvoiceLine, "TaxAmount", transaction, 2);

                // The first nominal line's amount is zeroed. On a document with project lines,
                // NetValue therefore comes from the goods values and the nominal pass that
                // follows.
                salesInvoice.NetValue += salesInvoiceLine.GoodsValue;
                salesInvoice.NominalAnalysisItems[0].Amount = 0.0M;

                salesInvoiceLine.Validate();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_PROJ_DTL_IMP_ERR);
                // Same handling as the nominal lines: Continue drops only this line, while Abort
                // and RejectRecord rethrow to CreateEntry.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
            finally
            {
                DisposeObj(project);
                DisposeObj(projectItem);
                DisposeObj(salesInvoiceLine);
            }
        }
        /// <summary>
        /// Picks the tax line for a row in one of three ways: it reuses the instrument's single
        /// line on the first use, always adds a new line for explicit tax rows, or merges inline
        /// rows into the line with the same tax code. New or reused lines take their values, and
        /// merged lines add to what they already hold.
        /// </summary>
        private void CreateTaxDetail(SalesNotificationInstrument salesInvoice, Transaction transaction, Customer customer, ref bool useFirstTaxLine, bool isInlineTax, string amountField)
        {
            var addedNewTaxLine = false;
            TaxAnalysisItem taxLine;

            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            taxLine = null;
            try
            {
                // A reused line counts as new, so it takes the row's tax code and values rather
                // than adding to them.
                if (useFirstTaxLine && salesInvoice.TaxAnalysisItems.Count == 1)
                {
                    taxLine = salesInvoice.TaxAnalysisItems[0];
                    addedNewTaxLine = true;
                }
                else
                {
                    if (!isInlineTax)
                    {
                        taxLine = (TaxAnalysisItem)((TradingInstrument)salesInvoice).TaxAnalysisItems.AddNew();
                        addedNewTaxLine = true;
                    }
                    else
                    {
                        // Inline rows without a TaxCode match on the customer's default code. The
                        // code is converted to int to compare with the line's code.
                        var taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                        if (string.IsNullOrEmpty(taxCode))
                        {
                            taxCode = customer.DefaultTaxCode.Code.ToString();
                        }

                        var inlineTaxCode = Converter.ConvertTo<int>(taxCode);
                        for (int i = 0; i < ((TradingInstrument)salesInvoice).TaxAnalysisItems.Count; i++)
                        {
                            if (salesInvoice.TaxAnalysisItems[i].TaxCode.Code == inlineTaxCode)
                            {
                                taxLine = salesInvoice.TaxAnalysisItems[i];
                                break;
                            }
                        }

                        // No line with that code exists yet, so one is added and treated as new.
                        if (taxLine == null)
                        {
                            taxLine = (TaxAnalysisItem)((TradingInstrument)salesInvoice).TaxAnalysisItems.AddNew();
                            addedNewTaxLine = true;
                        }
                    }
                }

                if (addedNewTaxLine)
                {
                    // An empty or missing TaxCode gives the line the customer's default tax code.
                    var taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                    if (string.IsNullOrEmpty(taxCode))
                    {
                        taxLine.TaxCode = customer.DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxLine, "TaxCode");
                    }
                }

                // The current tax amount is captured before Goods and DiscountAmount change, then
                // written back when a merged line was touched, so the row's TaxAmount adds to the
                // earlier tax. For example, a line with goods 100 and tax 20 plus a row with
                // Amount 50 and TaxAmount 10 ends with goods 150 and tax 30.
                var testLineValue = taxLine.TaxAmount;
                if (isInlineTax)
                {
                    var testLine = false;
                    if (transaction.HasField(amountField) && transaction.IsFieldSet(amountField))
                    {
                        var testFieldValue = transaction.GetFieldValues<decimal>(amountField);
                        if (addedNewTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "Goods", testFieldValue, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "Goods", taxLine.Goods + testFieldValue, 2);
                        }
                        testLine = true;
                    }

                    if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                    {
                        if (addedNewTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "DiscountAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "DiscountAmount", taxLine.DiscountAmount + transaction.GetFieldValues<decimal>("DiscountAmount"), 2);
                        }
                        testLine = true;
                    }

                    if (!addedNewTaxLine & testLine)
                    {
                        _sageWrap.SetFieldDecimal(taxLine, "TaxAmount", System.Convert.ToDecimal(testLineValue), 2);
                    }

                    if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                    {
                        if (addedNewTaxLine)
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "TaxAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxLine, "TaxAmount", taxLine.TaxAmount + transaction.GetFieldValues<decimal>("TaxAmount"), 2);
                        }
                    }
                }
                else
                {
                    // Explicit tax rows overwrite the line's three values instead of adding to
                    // them.
                    _sageWrap.SetFieldDecimal(taxLine, "Goods", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxLine, "DiscountAmount", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxLine, "TaxAmount", transaction, 2);
                }

                // We've now got at least one line in the collection, so do not
                // re-use the existing line next time
                if (useFirstTaxLine && salesInvoice.TaxAnalysisItems.Count == 1)
                {
                    useFirstTaxLine = false;
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.SL_INV_TAX_DTL_IMP_ERR);
                // Continue drops only this row's tax. Abort and RejectRecord rethrow to
                // CreateEntry.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                    case eTransformErrorAction.eTransformErrorActionContinue:
                        break;
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        throw;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// A numeric value must be a defined CreateInstrumentTypeEnum member and one of the four
        /// supported types. Any other text, including null or empty, must exactly match one of the
        /// four text constants, or it throws.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            var value = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            int idx = 0;
            CreateInstrumentTypeEnum instrType = 0;
            if (Int32.TryParse(value, out idx))
            {
                if (Enum.IsDefined(typeof(Sage.Accounting.CreateInstrumentTypeEnum), idx))
                {
                    instrType = (CreateInstrumentTypeEnum)idx;
                    if (!(instrType == CreateInstrumentTypeEnum.Invoice ||
                        instrType == CreateInstrumentTypeEnum.CreditNote ||
                        instrType == CreateInstrumentTypeEnum.InvoiceOpeningBalance ||
                        instrType == CreateInstrumentTypeEnum.CreditNoteOpeningBalance))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, value));
                    }
                }
            }
            else
            {
                switch (value)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        instrType = CreateInstrumentTypeEnum.Invoice;
                        break;
                    case CREDIT_TEXT_INSTR_TYPE:
                        instrType = CreateInstrumentTypeEnum.CreditNote;
                        break;
                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        instrType = CreateInstrumentTypeEnum.InvoiceOpeningBalance;
                        break;
                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        instrType = CreateInstrumentTypeEnum.CreditNoteOpeningBalance;
                        break;
                    default:
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, value));
                }
            }

            return instrType;
        }

        /// <summary>
        /// Called once with the first header row. The flags then hold for every row that follows.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
            _tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
            _tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
            _tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
        }

        /// <summary>
        /// Tolerates null, so it can be called in finally blocks before objects are created.
        /// </summary>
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
        /// Dispose(false) releases nothing, so the wrapper is disposed only through an explicit
        /// Dispose call.
        /// </summary>
        ~SLInvoice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the wrapper passed to Initialise, so neither this instance nor any other holder
        /// of the wrapper should use it afterwards.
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
