/*
 * Imports records from a transform iterator into the Sage 200 purchase ledger as supplier
 * invoices, credit notes or opening-balance items. CreateTransactions checks the first header
 * record, caches which optional fields the records carry, then reads every header and passes it to
 * CreateEntry. CreateEntry fills a purchase instrument from the header and walks the iterator down
 * into its project, nominal and tax child records, then validates and saves it. The iterator
 * position, the cached field flags and the error action are shared by every method, so Initialise
 * must run first and each child walk must return to the header with MoveParent.
 */
using System;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.Common.DataAccess;
using Sage.ObjectStore;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Implements one import handler for the Sage 200 connector. It holds the wrapper it is given
    /// and disposes that wrapper when it is disposed itself.
    /// </summary>
    internal class PLInvoice : ISage200Import, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Sage application taken from the wrapper in Initialise.
        /// </summary>
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Decides whether a failing record stops the run, is skipped, or (for child lines) is only
        /// logged.
        /// </summary>
        private eTransformErrorAction _errAction;
        /// <summary>
        /// Iterator over header records and their named child collections. Every method moves the
        /// same cursor, so its position is shared state.
        /// </summary>
        private TransactionIterator _iterator;
        /// <summary>
        /// Supplies supplier lookup, field copying, tax-code setting, error logging and audit
        /// callbacks.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        /// <summary>
        /// The five flags below are cached once from the first header record in CreateTransactions
        /// and then applied to every record in the run.
        /// </summary>
        private bool _tranHasDupReference;
        private bool _tranHasExchangeRate;
        private bool _tranHasInstrumentType;
        private bool _tranHasPostedDocTotalFld;
        private bool _tranHasURNFld;
        private string _transformId;
        #endregion 

        #region Private Constants

        /// <summary>
        /// Transaction id that every entry record must carry. It is also used in CreateEntry's
        /// finally block to tell whether the cursor is still on a child.
        /// </summary>
        private const string SAGE200_PL_INV_HDR = "PLInvoice";
        /// <summary>
        /// Child collection names looked up under each header record.
        /// </summary>
        private const string SAGE200_PL_INV_DTL = "PLInvoiceDetail";
        private const string SAGE200_PL_INV_TAX_DTL = "PLInvoiceTaxDetail";
        private const string SAGE200_PL_INV_PROJECT_DTL = "PLProjectDetail";

        /// <summary>
        /// Record field names read from the header.
        /// </summary>
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string FIELD_EXCHANGE_RATE = "ExchangeRate";
        private const string FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        private const string FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";

        /// <summary>
        /// Text forms accepted for InstrumentType as an alternative to the numeric enum value. The
        /// match is exact and case-sensitive, so "invoice" is rejected.
        /// </summary>
        private const string INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        private const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        private const string CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        private const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";
        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Stores the run settings and the wrapper. It must be called before CreateTransactions,
        /// which relies on these fields.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Always false: this handler creates ledger entries and produces no print output.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Processes the whole iterator. The first record must carry the header transaction id and
        /// an InstrumentType field, or the run stops before any entry is created.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;

            // The first record is inspected only when the iterator is not already at its end. With
            // no records, the checks are skipped and the loop below reads nothing.
            if (_iterator.EOF == false)
            {
                _iterator.MoveFirst();

                Transaction imprtTran = _iterator.Item();
                tranId = imprtTran.TransactionId;

                // Field presence is taken from the first record only. Later records are assumed to
                // have the same shape.
                CacheTransactionFields(imprtTran);

                if (tranId != SAGE200_PL_INV_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_PL_INV_HDR));

                if (_tranHasInstrumentType == false)
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
            }

            int count = 0;

            // Each header record is audited and then built. CreateEntry handles its own errors,
            // and it only rethrows when the error action is BreakExit.
            while (_iterator.Read())
            {
                Transaction imprtTran = _iterator.Item();

                _sageWrap.AuditController.OnProcess(_transformId, imprtTran);
                CreateEntry(imprtTran);

                count++;

                // Every 100 entries, pending finalizers are run and memory is collected, which
                // releases Sage objects that are no longer referenced during long imports.
                if (count % 100 == 0)
                {
                    System.GC.WaitForPendingFinalizers();
                    System.GC.Collect();
                }
            }
        }

        /// <summary>
        /// Not supported. Entries are saved by Update inside CreateEntry, so callers must not use
        /// this to post.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds and saves one purchase instrument from a header record and its children. The
        /// steps run in this order: project lines, nominal lines, tax lines, discounts, summed
        /// totals, header totals, then validation and save. Opening-balance types are passed to
        /// CreateOpeningBalanceItem.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            PurchaseNotificationInstrument purchInv = null;
            Supplier supplier = null;
            CreateInstrumentTypeEnum instrumentType;

            try
            {
                instrumentType = GetInstrumentType(transaction);
                bool isOpeningBalance = (instrumentType == CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalInvoice || instrumentType == CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalCredit);

                // Opening-balance items are built and saved by their own method. The finally block
                // below still runs and disposes nothing, because purchInv and supplier are still
                // null.
                if (isOpeningBalance == true)
                {
                    CreateOpeningBalanceItem(transaction, instrumentType);
                    return;
                }

                // Credit-limit and discount-above-net exceptions are suppressed so imported
                // documents are not rejected for these reasons.
                purchInv = (PurchaseNotificationInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(instrumentType);
                purchInv.SuppressExceedsCreditLimitException = true;
                purchInv.SuppressDiscountLessThanNetValueException = true;

                string supReference = transaction.GetValueNullReturn("Supplier") as string;
                supplier = _sageWrap.GetSupplierByRef(supReference);

                // A missing supplier or one on hold fails the whole record. The catch block logs
                // this and then follows the error action.
                if (supplier == null)
                {
                    throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supReference), null);
                }

                if (supplier.OnHold)
                {
                    throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supReference), null);
                }

                _sageWrap.SetField(purchInv, "Supplier", supplier);
                _sageWrap.SetField(purchInv, "InstrumentNo", transaction);
                _sageWrap.SetField(purchInv, "SecondReferenceNo", transaction);
                _sageWrap.SetField(purchInv, "InstrumentDate", transaction);

                // The duplicate-reference check only runs when the records have the flag field and
                // its text parses as true. Text that does not parse leaves it false. A duplicate
                // (Ex10752Exception) is ignored, but any other exception from ValidateReference
                // fails the record.
                if (_tranHasDupReference == true)
                {
                    bool checkDupReference = false;
                    bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupReference);

                    if (checkDupReference == true)
                    {
                        try
                        {
                            purchInv.ValidateReference(supplier, purchInv.InstrumentNo, purchInv.InstrumentDate);
                        }
                        catch (Sage.Accounting.Exceptions.Ex10752Exception)
                        {
                            // Duplicate Reference found, but we dont care about this
                        }
                    }
                }

                // The exchange rate is applied after the supplier and date are set and before any
                // line amounts are added.
                SetExchangeRate(purchInv, supplier, transaction);

                _sageWrap.SetField(purchInv, "DueDate", transaction);

                // Shared with CreateDetailEntry and CreateTaxDetail through ref. It starts true so
                // the first tax line written can reuse the invoice's single existing tax analysis
                // line instead of adding a second one.
                bool useFirstTaxLine = true;

                #region Add Project Detail

                // Project lines are added before nominal lines. Each one adds its GoodsValue to
                // NetValue and sets the first nominal line's Amount to 0.
                if (isOpeningBalance == false &&  _iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL) == true)
                {
                    if (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL) == true)
                    {
                        int count = 0;

                        while (_iterator.Read() == true)
                        {
                            count++;
                            CreateProjectDetail(purchInv, _iterator.Item()); 
                        }

                        // Returns the cursor to the header so the next child collection can be
                        // found.
                        _iterator.MoveParent();
                    }
                }
                #endregion

                #region Add Detail
                // Each nominal detail child becomes a nominal analysis line, and its Amount is
                // added to NetValue.
                if (_iterator.HasChild(SAGE200_PL_INV_DTL) == true)
                {
                    if (_iterator.MoveChild(SAGE200_PL_INV_DTL) == true)
                    {
                        int count = 0;

                        while (_iterator.Read() == true)
                        {
                            count++;
                            CreateDetailEntry(purchInv, _iterator.Item(), ref useFirstTaxLine);
                        }

                        _iterator.MoveParent();
                    }
                }
                #endregion

                #region Add Tax Detail

                // Tax is built in three passes: explicit tax-detail children that set their own
                // amounts, then detail lines that carry a TaxCode, then project lines. The last
                // two are merged into tax lines by tax code.
                if (isOpeningBalance == false)
                {
                    if (_iterator.HasChild(SAGE200_PL_INV_TAX_DTL) == true)
                    {
                        if (_iterator.MoveChild(SAGE200_PL_INV_TAX_DTL) == true)
                        {
                            int count = 0;

                            while (_iterator.Read() == true)
                            {
                                count++;
                                CreateTaxDetail(purchInv, _iterator.Item(), supplier, ref useFirstTaxLine, false, "Amount");
                            }

                            _iterator.MoveParent();
                        }
                    }

                    // Second walk over the detail children. Only lines with a TaxCode set add
                    // their Amount as goods to the matching tax line.
                    if (_iterator.HasChild(SAGE200_PL_INV_DTL) == true)
                    {
                        if (_iterator.MoveChild(SAGE200_PL_INV_DTL) == true)
                        {
                            int count = 0;

                            while (_iterator.Read() == true)
                            {
                                Transaction tran = _iterator.Item();

                                if (tran.HasField("TaxCode") == true && tran.IsFieldSet("TaxCode") == true)
                                {
                                    count++;
                                    CreateTaxDetail(purchInv, tran, supplier, ref useFirstTaxLine, true, "Amount");
                                }
                            }

                            _iterator.MoveParent();
                        }
                    }

                }
                #endregion

                // Project lines are walked again, this time for tax, using GoodsValue as the goods
                // amount.
                if (_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL) == true)
                {
                    if (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL) == true)
                    {
                        int count = 0;

                        while (_iterator.Read() == true)
                        {
                            count++;
                            CreateTaxDetail(purchInv, _iterator.Item(), supplier, ref useFirstTaxLine, true, "GoodsValue");
                        }

                        _iterator.MoveParent();
                    }
                }

                _sageWrap.SetFieldDecimal(purchInv, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(purchInv, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchInv, "DiscountValue", transaction, 2);

                decimal taxValue = 0m;
                decimal discountvalue = 0m;

                // Tax and discount totals are summed over all tax analysis lines. Example: lines
                // with tax 20 and 5, and discounts 2 and 0, give TaxValue 25 and DiscountValue 2.
                for (int cnt = 0; cnt < purchInv.TaxAnalysisItems.Count; cnt++)
                {
                    TaxAnalysisItem taxItem = purchInv.TaxAnalysisItems[cnt];

                    taxValue += taxItem.TaxAmount;
                    discountvalue += taxItem.DiscountAmount;
                }

                purchInv.DiscountValue = discountvalue;
                purchInv.TaxValue = taxValue;

                // NetValue and TaxValue from the header are applied after the built totals, so any
                // value the wrapper writes here replaces them.
                _sageWrap.SetFieldDecimal(purchInv, "NetValue", transaction, 2);
                _sageWrap.SetFieldDecimal(purchInv, "TaxValue", transaction, 2);
                _sageWrap.SetField(purchInv, "Authorised", transaction);

                // Validate runs before Update, so a failing validation leaves nothing saved for
                // this record.
                purchInv.Validate();
                purchInv.Update();

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // The posting reference and gross value are written back into the source record,
                // but only when the records carry those fields.
                if(_tranHasURNFld == true)
                    transaction.SetFieldValue("URN", purchInv.PostingReference.URN, true);

                if (_tranHasPostedDocTotalFld == true)
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchInv.GrossValue, true);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_INV_IMP_ERR);

                // BreakExit rethrows and ends the whole run. The two continue actions log the
                // error and go on to the next header record.
                switch (_errAction)
                {
                    case eTransformErrorAction.BreakExit:
                        throw;
                    case eTransformErrorAction.BreakContinue:
                        break;
                    case eTransformErrorAction.BreakContinueReport:
                        break;
                }
            }
            finally
            {
                DisposeObj(purchInv);
                DisposeObj(supplier);

                // If an exception left the cursor inside a child collection, this moves it up one
                // level so the outer Read in CreateTransactions continues over headers.
                if (_iterator.Item().TransactionId != SAGE200_PL_INV_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Builds and saves an opening-balance invoice or credit. It adds no project, nominal or
        /// tax lines: it takes supplier, references, dates, exchange rate, discounts and NetValue
        /// from the header. It has no catch, so errors reach CreateEntry's handler.
        /// </summary>
        private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
        {
            PurchaseOpeningBalanceInstrument purchInv = null;

            try
            {
                // The same credit-limit and discount suppressions as for normal invoices.
                purchInv = (PurchaseOpeningBalanceInstrument)PurchaseModuleFactory.Factory.Fetch().CreateInstrument(instrumentType);

                purchInv.SuppressExceedsCreditLimitException = true;
                purchInv.SuppressDiscountLessThanNetValueException = true;

                string supReference = transaction.GetValueNullReturn("Supplier") as string;
                Supplier supplier = _sageWrap.GetSupplierByRef(supReference);

                if (supplier == null)
                {
                    throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supReference), null);
                }

                if (supplier.OnHold)
                {
                    throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supReference), null);
                }

                _sageWrap.SetField(purchInv, "Supplier", supplier);
                _sageWrap.SetField(purchInv, "InstrumentNo", transaction);
                _sageWrap.SetField(purchInv, "SecondReferenceNo", transaction);
                _sageWrap.SetField(purchInv, "InstrumentDate", transaction);

                if (_tranHasDupReference == true)
                {
                    bool checkDupReference = false;
                    bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupReference);

                    if (checkDupReference == true)
                    {
                        try
                        {
                            purchInv.ValidateReference(supplier, purchInv.InstrumentNo, purchInv.InstrumentDate);
                        }
                        catch (Sage.Accounting.Exceptions.Ex10752Exception)
                        {
                            // Duplicate Reference found, but we dont care about this
                        }
                    }
                }

                SetExchangeRate(purchInv, supplier, transaction);

                _sageWrap.SetField(purchInv, "DueDate", transaction);

                _sageWrap.SetFieldDecimal(purchInv, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(purchInv, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchInv, "DiscountValue", transaction, 2);

                _sageWrap.SetFieldDecimal(purchInv, "NetValue", transaction, 2);

                purchInv.Validate();
                // The Update runs inside a persistent object transaction and is committed only if
                // Update succeeds. Disposing the transaction without Commit, after an exception,
                // leaves nothing committed.
                using (PersistentObjectTransaction poTran = new PersistentObjectTransaction())
                {
                    purchInv.Update();
                    poTran.Commit();
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                if (_tranHasURNFld == true)
                    transaction.SetFieldValue("URN", purchInv.PostingReference.URN, true);

                if (_tranHasPostedDocTotalFld == true)
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchInv.GrossValue, true);
            }
            finally
            {
                DisposeObj(purchInv); 
            }
        }

        /// <summary>
        /// Copies an ExchangeRate from the record, to 6 decimal places, into the instrument's
        /// currency coordinator. It does nothing unless the records have the field and this record
        /// sets it.
        /// </summary>
        private void SetExchangeRate(TradingInstrument purchaseInvoice, Supplier supplier, Transaction transaction)
        {
            if (_tranHasExchangeRate == true && transaction.IsFieldSet(FIELD_EXCHANGE_RATE) == true)
            {
                object value = transaction.GetValue(FIELD_EXCHANGE_RATE);
                CurrencyCoordinator currCoord = purchaseInvoice.CurrencyCoordinator;

                // A euro supplier takes the value as the "to" rate, and any other non-base
                // currency takes it as the "from" rate. A base-currency supplier sets neither
                // rate, but the rates are still recalculated and copied.
                if (supplier.SupplierAccount.Currency.ThisIsEuroCurrency == true)
                    _sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyToRate", value, 6);
                else if (supplier.SupplierAccount.Currency.ThisIsBaseCurrency == false)
                    _sageWrap.SetFieldDecimal(currCoord, "DefinedCurrencyFromRate", value, 6);

                // The document-to-base rate is refreshed from the coordinator so the instrument
                // uses the newly set rate.
                purchaseInvoice.DocumentToBaseCurrencyRate.Copy(currCoord.CalculateCurrencyRates());
            }
        }

        /// <summary>
        /// Adds one nominal analysis line from a detail record and adds its Amount to the invoice's
        /// NetValue. useFirstTaxLine is passed through but not read here.
        /// </summary>
        private void CreateDetailEntry(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, ref bool useFirstTaxLine)
        {
            NominalAnalysisItem detailItem = null;

            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                if (purchaseInvoice.NominalAnalysisItems.Count == 0)
                {
                    detailItem = purchaseInvoice.NominalAnalysisItems[0];
                }
                else
                {
                    // AddNew appends a line to the invoice's nominal analysis collection.
                    detailItem = (NominalAnalysisItem)purchaseInvoice.NominalAnalysisItems.AddNew();
                }

                // The nominal specification is built from the record's account fields by the
                // wrapper.
                _sageWrap.SetField(detailItem, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(detailItem, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(detailItem, "Amount", transaction, 2);
                _sageWrap.SetField(detailItem, "TransactionAnalysisCode", transaction);

                purchaseInvoice.NetValue += detailItem.Amount;

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_INV_DTL_IMP_ERR);

                // Under both break actions the error is rethrown to CreateEntry, which fails the
                // whole invoice. Under BreakContinueReport the line is only logged and the invoice
                // carries on without it.
                switch (_errAction)
                {
                    case eTransformErrorAction.BreakExit:
                        throw;
                    case eTransformErrorAction.BreakContinue:
                        throw;
                    case eTransformErrorAction.BreakContinueReport:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds one project cost analysis line to the invoice. It finds the record's project, and
        /// the project cost item linking that project to the record's cost item.
        /// </summary>
        private void CreateProjectDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction)
        {
            PCProjectPurchaseInvoiceAnalysisCoordinator pa = PCProjectPurchaseInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(purchaseInvoice);
            pa.UseDetails = true;
            pa.TransactionAnalysisHeading = purchaseInvoice.InstrumentNo;

            // The new analysis item is added to the project coordinator's collection, which is
            // tied to this invoice by CreateNew.
            PCProjectCostAnalysisItem paDetail = (PCProjectCostAnalysisItem)pa.ProjectAnalysisItems.AddNew();

            PCProjectItem project = PCProjectFactory.Factory.Fetch(transaction.GetValue("Project").ToString());
            PCCostItem costItem = PCCostItemFactory.Factory.FetchWithCode(transaction.GetValue("ProjectItem").ToString());

            PCProjectCostItems projectCosts = PCProjectCostItemsFactory.Factory.CreateNew();
            // Every project cost item for the cost item is fetched, and the one whose project code
            // matches is kept. If none matches, Project and ProjectCostItem are left unset.
            projectCosts.Query.Filters.Add(new Filter("PCCostItemID", costItem.PCCostItemID));
            projectCosts.Find();

            foreach (PCProjectCostItem pci in projectCosts)
            {
                if (pci.GetProject().Code == project.Code)
                {
                    paDetail.Project = (PCProject)project;
                    paDetail.ProjectCostItem = pci;
                    break;
                }
            }

            // The cost item's default expense nominal is used unless the record gives a non-empty
            // NominalAccount.
            paDetail.NominalSpecification = costItem.DefaultExpenseNominalCode;
            string strAccountCode = transaction.GetValueNullReturn("NominalAccount") as string;
            if (string.IsNullOrEmpty(strAccountCode) == false)
            {
                paDetail.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
            }

            _sageWrap.SetTaxCode(transaction, "TaxCode", paDetail, "TaxCode");

            _sageWrap.SetField(paDetail, "Quantity", transaction);

            // Narrative falls back to a built text. Example: supplier SUP01, project P100 and cost
            // item LAB give "PI / SUP01 / P100 / LAB".
            _sageWrap.SetFieldDefaultValue(paDetail, "Narrative", transaction,
                string.Format("PI / {0} / {1} / {2}",
                    purchaseInvoice.Supplier.Reference,
                    project.Code,
                    costItem.Code
                    ));

            _sageWrap.SetFieldDecimal(paDetail, "GoodsValue", transaction, 2);
            _sageWrap.SetFieldDecimal(paDetail, "DiscountAmount", transaction, 2);
            _sageWrap.SetFieldDecimal(paDetail, "TaxAmount", transaction, 2);
            _sageWrap.SetFieldDecimal(paDetail, "ChargeRate", transaction, 2);
            _sageWrap.SetFieldDecimal(paDetail, "ValueToBill", transaction, 2);

            // GoodsValue counts toward NetValue, and the first nominal line is set to zero.
            purchaseInvoice.NetValue += paDetail.GoodsValue;
            purchaseInvoice.NominalAnalysisItems[0].Amount = 0;

            paDetail.Validate();
        }

        /// <summary>
        /// Writes one tax analysis line from a child record. Explicit tax details (isInlineTax
        /// false) always get their own line. Inline tax from detail or project lines is merged into
        /// an existing line with the same tax code. amountField names the record field that holds
        /// the goods amount.
        /// </summary>
        private void CreateTaxDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, Supplier supplier, ref bool useFirstTaxLine, bool isInlineTax, string amountField)
        {
            bool doDefaultTaxCode = false;
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            TaxAnalysisItem detailItem = null;

            try
            {
                // While useFirstTaxLine is set and the invoice has exactly one tax line, that line
                // is reused and given this record's tax code.
                if (useFirstTaxLine == true && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    detailItem = purchaseInvoice.TaxAnalysisItems[0];
                    doDefaultTaxCode = true;
                }
                else
                {
                    if (isInlineTax == false)
                    {
                        detailItem = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
                        doDefaultTaxCode = true;
                    }
                    else
                    {
                        // A blank TaxCode falls back to the supplier's default code. The code must
                        // convert to an integer to be matched against existing tax lines.
                        string taxcode = transaction.GetValueNullReturn("TaxCode") as string;

                        if (string.IsNullOrEmpty(taxcode))
                        {
                            taxcode = ((Sage.Accounting.TradeLedger.Trader)supplier).DefaultTaxCode.Code.ToString();
                        }

                        int taxCodeInt = Converter.ConvertTo<int>(taxcode);

                        for (int cnt = 0; cnt < purchaseInvoice.TaxAnalysisItems.Count; cnt++)
                        {
                            if (purchaseInvoice.TaxAnalysisItems[cnt].TaxCode.Code == taxCodeInt)
                            {
                                detailItem = purchaseInvoice.TaxAnalysisItems[cnt];
                                break;
                            }
                        }

                        // No line has this code, so a new one is added. doDefaultTaxCode marks it
                        // as a fresh line: its values are overwritten, not added to.
                        if (detailItem == null)
                        {
                            detailItem = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
                            doDefaultTaxCode = true;
                        }
                    }
                }

                // Only reused or new lines get a tax code set here. Lines matched by code already
                // carry it.
                if (doDefaultTaxCode == true)
                {
                    string taxcode = transaction.GetValueNullReturn("TaxCode") as string;

                    if (string.IsNullOrEmpty(taxcode))
                    {
                        detailItem.TaxCode = ((Sage.Accounting.TradeLedger.Trader)supplier).DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", detailItem, "TaxCode");
                    }
                }

                // Explicit tax details set goods, discount and tax directly from the record.
                if (isInlineTax == false)
                {
                    _sageWrap.SetFieldDecimal(detailItem, "Goods", transaction, 2);
                    _sageWrap.SetFieldDecimal(detailItem, "DiscountAmount", transaction, 2);
                    _sageWrap.SetFieldDecimal(detailItem, "TaxAmount", transaction, 2);
                }
                else
                {
                    // For a matched line, the amounts are added to what it already holds. Example:
                    // a code-1 line holding goods 100 and tax 20 receives Amount 50 and TaxAmount
                    // 10 and ends with goods 150 and tax 30.
                    decimal tmpTaxAmt = detailItem.TaxAmount;
                    bool hasAmountField = false;

                    if (transaction.HasField(amountField) == true && transaction.IsFieldSet(amountField) == true)
                    {
                        decimal tmpAmount = transaction.GetValue<decimal>(amountField);

                        if (doDefaultTaxCode == true)
                            _sageWrap.SetFieldDecimal(detailItem, "Goods", tmpAmount, 2);
                        else
                            _sageWrap.SetFieldDecimal(detailItem, "Goods", (detailItem.Goods + tmpAmount), 2);

                        hasAmountField = true;
                    }

                    if (transaction.HasField("DiscountAmount") == true && transaction.IsFieldSet("DiscountAmount") == true)
                    {
                        if (doDefaultTaxCode == true)
                            _sageWrap.SetFieldDecimal(detailItem, "DiscountAmount", transaction, 2);
                        else
                            _sageWrap.SetFieldDecimal(detailItem, "DiscountAmount", (detailItem.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount")), 2);

                        hasAmountField = true;
                    }

                    //Update Tax Amount to queued value.
                    if (doDefaultTaxCode == false && hasAmountField == true)
                    {
                        _sageWrap.SetFieldDecimal(detailItem, "TaxAmount", Convert.ToDecimal(tmpTaxAmt), 2);
                    }

                    if (transaction.HasField("TaxAmount") == true && transaction.IsFieldSet("TaxAmount") == true)
                    {
                        if (doDefaultTaxCode == true)
                            _sageWrap.SetFieldDecimal(detailItem, "TaxAmount", transaction, 2);
                        else
                            _sageWrap.SetFieldDecimal(detailItem, "TaxAmount", (detailItem.TaxAmount + transaction.GetValue<decimal>("TaxAmount")), 2);
                    }
                }

                // Once the single first line has been used, the flag is cleared, so later calls
                // add lines or merge by code.
                if (useFirstTaxLine == true && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    useFirstTaxLine = false;
                }

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);

                // As for nominal lines: both break actions fail the whole invoice through
                // CreateEntry. BreakContinueReport only logs the line.
                switch (_errAction)
                {
                    case eTransformErrorAction.BreakExit:
                        throw;
                    case eTransformErrorAction.BreakContinue:
                        throw;
                    case eTransformErrorAction.BreakContinueReport:
                        break;
                }
            }
        }

        /// <summary>
        /// Get the Sage instrument type
        /// </summary>
        /// <param name="transaction">The transaction</param>
        /// <returns>Sage instrument type</returns>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            // A numeric value must be a defined enum member and one of the four purchase types
            // listed. Non-numeric text must match one of the four text constants exactly. A null
            // or unmatched value throws.
            string strInstrType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            int intInstrType = 0;
            CreateInstrumentTypeEnum instrType = 0;

            if (int.TryParse(strInstrType, out intInstrType) == true)
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), intInstrType) == true)
                {
                    instrType = (CreateInstrumentTypeEnum)intInstrType;

                    if (!(instrType == CreateInstrumentTypeEnum.CreateInstrumentTypePInvoice ||
                        instrType == CreateInstrumentTypeEnum.CreateInstrumentTypePCredit ||
                        instrType == CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalInvoice ||
                        instrType == CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalCredit))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, strInstrType));
                    }
                }
            }
            else
            {
                // Null or unknown text reaches the default case and throws. Example: "CREDITNOTE"
                // returns the purchase credit type.
                switch (strInstrType)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreateInstrumentTypePInvoice;
                    case CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreateInstrumentTypePCredit;
                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalInvoice;
                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreateInstrumentTypePOpeningBalCredit;
                    default:
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, strInstrType));
                }
            }

            return instrType;
        }

        /// <summary>
        /// Records which optional fields exist so CreateEntry can skip reading or writing fields
        /// the records do not have.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _tranHasURNFld = transaction.HasField("URN");
            _tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
            _tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
            _tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
            _tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the object when it is not null.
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
        /// The finalizer path passes false, so the wrapper is not touched during finalization.
        /// </summary>
        ~PLInvoice()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose releases the wrapper given to Initialise. Callers must not use
        /// that wrapper after disposing this handler.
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
