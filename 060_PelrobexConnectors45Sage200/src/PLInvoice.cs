/*
 * Imports purchase ledger invoices and credit notes into Sage 200 from a hierarchical transaction
 * iterator, with one document for each PLInvoice header record. CreateTransactions checks the
 * first header and caches which optional fields it carries. It then passes each header to
 * CreateEntry. CreateEntry either posts an opening-balance instrument directly, or builds a
 * notification instrument from the header's PLProjectDetail, PLInvoiceDetail and
 * PLInvoiceTaxDetail children before validating and updating it. The child handlers share the
 * instrument, a running net total and a first-tax-line flag passed by reference, and the iterator
 * must end each document back at the header level.
 */
using System;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.PurchaseLedger;
using Pelrobex.Resources;
using Pelrobex.Data.Model.Basket;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.ResourcesUnified;
using Pelrobex.Utils;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;
using Sage.ObjectStore;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.TSE;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
using Pelrobex.Connectors45.Sage200;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Initialise must run before CreateTransactions. The instance keeps the iterator, the wrapper
    /// and the field flags of the current import in fields, so one instance serves one import at a
    /// time.
    /// </summary>
    class PLInvoice : ISage200Import, IDisposable
    {
        /// <summary>
        /// Transaction ids of the header record and its three kinds of child record. CreateEntry
        /// walks the children by these names, and its finally block compares the current record
        /// against the header id to climb back up.
        /// </summary>
        private const string SAGE200_PL_INV_HDR = "PLInvoice";
        private const string SAGE200_PL_INV_DTL = "PLInvoiceDetail";
        private const string SAGE200_PL_INV_TAX_DTL = "PLInvoiceTaxDetail";
        private const string SAGE200_PL_INV_PROJECT_DTL = "PLProjectDetail";
        /// <summary>
        /// Optional header fields. Their presence is cached once per import by
        /// CacheTransactionFields.
        /// </summary>
        private const string FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string FIELD_EXCHANGE_RATE = "ExchangeRate";
        private const string FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        private const string FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";
        /// <summary>
        /// Text forms accepted for InstrumentType, matched exactly and case-sensitively in
        /// GetInstrumentType. Numeric values are also accepted there.
        /// </summary>
        private const string INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        private const string OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        private const string CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        private const string OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";
        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private ExtenderFieldHelper _extender;
        /// <summary>
        /// These flags are set once from the first header and then applied to every later header,
        /// so all headers are assumed to carry the same optional fields.
        /// </summary>
        private bool _tranHasDupReference;
        private bool _tranHasExchangeRate;
        private bool _tranHasInstrumentType;
        private bool _tranHasPostedDocTotalFld;
        private bool _tranHasURNFld;
        /// <summary>
        /// Reset to true before each document's detail rows, so only the first detail row can reuse
        /// an existing single nominal line.
        /// </summary>
        private bool _useFirstNominalLine;
        private string _transformId;

        /// <summary>
        /// Only stores its arguments for later calls. Nothing is read from the iterator until
        /// CreateTransactions runs.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;

            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        /// <summary>
        /// Always reports false, so callers treat this importer as a data import rather than a
        /// print job.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        //handle importing records, audit
        void ISage200Import.CreateTransactions()
        {
            string transactionId = string.Empty;
            int counter;

            // On an empty iterator the header checks below are skipped.
            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();

                Transaction transaction = _iterator.Item;
                transactionId = transaction.TransactionId();

                // Field presence is taken from this first header only. It is read before the id
                // check, so the flags are set even when that check then throws.
                CacheTransactionFields(transaction);

                // Only a PLInvoice record may start the stream. Anything else stops the whole
                // import before any document is created, whatever the error action.
                if (transactionId != SAGE200_PL_INV_HDR)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_PL_INV_HDR));

                // InstrumentType decides which instrument is built, so if the first header lacks
                // it the import fails up front rather than once per document.
                if (!_tranHasInstrumentType)
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
            }

            counter = 0;

            while (_iterator.Read())
            {
                //get the transaction
                Transaction transaction = _iterator.Item;
                // The process event is audited before CreateEntry runs, so it is recorded even for
                // documents that later fail.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);
                CreateEntry(transaction);
                counter++;
                // After every 100th document, for example the 100th and the 200th, pending
                // finalizers are drained and a collection is forced to reclaim memory held by
                // objects built for earlier documents.
                if (counter % 100 == 0)
                {
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Each document is written by its own Update call in CreateEntry. There is no separate
        /// batch post step, and calling this throws.
        /// </summary>
        void ISage200Import.Post()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds and updates one document from the current header, reading its children through
        /// the shared iterator. The child groups are walked in a fixed order: project rows; detail
        /// rows for nominal lines and net value; tax rows; detail rows again for inline tax; and
        /// project rows again for their tax. The order matters because the useFirstTaxLine flag and
        /// the instrument's line counts carry over from one group to the next.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            PurchaseNotificationInstrument purchaseInvoice = null;
            Supplier supplier = null;

            try
            {
                // An unknown type throws before anything is created, and the catch below handles
                // it like any other document error.
                CreateInstrumentTypeEnum instrumentType = GetInstrumentType(transaction);

                bool openingInstr = (instrumentType == CreateInstrumentTypeEnum.OpenBalanceCreditNote ||
                    instrumentType == CreateInstrumentTypeEnum.OpenBalanceInvoice);

                if (openingInstr)
                {
                    // Opening balances carry no child analysis. The finally block still runs after
                    // this return.
                    CreateOpeningBalanceItem(transaction, instrumentType);
                    return;
                }

                // The cast relies on the factory returning a PurchaseNotificationInstrument for
                // both invoices and credit notes.
                purchaseInvoice = (PurchaseNotificationInstrument)(PurchaseModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);

                // Credit limit and discount-versus-net checks are switched off so that those
                // conditions do not stop the import.
                purchaseInvoice.SuppressExceedsCreditLimitException = true;
                purchaseInvoice.SuppressDiscountLessThanNetValueException = true;

                //set supplier, this sets the currency, and tax code
                object supplierReference = transaction.GetValueNullReturn("Supplier") as string;

                //get supplier account by reference
                supplier = _sageWrap.GetSupplierByRef(supplierReference as string);

                // A missing or on-hold supplier is treated as a document error and handled by the
                // catch below under the error action.
                if (supplier == null)
                    throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierReference));
                if (supplier.OnHold)
                    throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supplierReference));
                // Set before the references and dates, and before SetExchangeRate, which reads the
                // supplier's account currency.
                _sageWrap.SetField(purchaseInvoice, "Supplier", supplier);

                //get reference and supnotification and dates
                _sageWrap.SetField(purchaseInvoice, "InstrumentNo", transaction);
                _sageWrap.SetField(purchaseInvoice, "SecondReferenceNo", transaction);
                _sageWrap.SetField(purchaseInvoice, "InstrumentDate", transaction);

                // The check runs only when the header carries CheckDuplicateReference with text
                // that Boolean.TryParse reads as true, such as "true" or "True". Any other text,
                // or a missing value, parses as false and skips the check.
                if (_tranHasDupReference)
                {
                    bool chkDupRef = false;
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out chkDupRef);

                    if (chkDupRef)
                    {
                        // Only Ex10752Exception is swallowed here, so the document goes on. Any
                        // other exception from ValidateReference fails the document in the catch
                        // below.
                        try
                        {
                            purchaseInvoice.ValidateReference(supplier, purchaseInvoice.InstrumentNo, purchaseInvoice.InstrumentDate);
                        }
                        catch (Sage.Accounting.Exceptions.Ex10752Exception)
                        { }
                    }
                }

                //exchange rate must be set but we need std checks
                SetExchangeRate(purchaseInvoice, supplier, transaction);

                _sageWrap.SetField(purchaseInvoice, "DueDate", transaction);

                //bool to determine if this is the first tax line, if there is only 1 tax analysis record use this,
                //otherwise add a new one, when this is no longer true i.e. (more than 1 tax amounts)
                bool useFirstTaxLine = true;
                if (!openingInstr)
                {
                    // transIterator refers to the same iterator as _iterator, so moving one moves
                    // the other.
                    var transIterator = _iterator;

                    // Project rows are read first, so the amounts they add to NetValue and the
                    // zeroed first nominal line are in place before the detail rows below.
                    if (transIterator.HasChild(SAGE200_PL_INV_PROJECT_DTL))
                    {
                        if (transIterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL))
                        {
                            int MC = 0;
                            while (_iterator.Read())
                            {
                                MC++;
                                CreateProjectDetail(purchaseInvoice, _iterator.Item);
                            }
                            // Each child walk ends with MoveParent, so the next HasChild test is
                            // made from the header.
                            _iterator.MoveParent();
                        }
                    }

                    if (transIterator.HasChild(SAGE200_PL_INV_DTL))
                    {
                        decimal netValue = 0;
                        // Reset for each document, because the field keeps its value from the
                        // previous header.
                        _useFirstNominalLine = true;
                        if (transIterator.MoveChild(SAGE200_PL_INV_DTL))
                        {
                            int INVDLC = 0;
                            while (_iterator.Read())
                            {
                                INVDLC++;
                                // netValue collects the detail amounts on its own and is added to
                                // the header once, after the loop.
                                CreateDetailEntry(purchaseInvoice, _iterator.Item, ref useFirstTaxLine, ref netValue);
                            }
                            _iterator.MoveParent();
                        }

                        // When PLInvoiceDetail children exist, their amounts are added to any
                        // NetValue that project lines added above. For example, detail amounts of
                        // 100.00 and 25.50 add 125.50.
                        purchaseInvoice.NetValue += netValue;
                    }

                    // Explicit tax rows run before the inline pass. If the instrument has a single
                    // tax line, the first of these rows takes that line over through
                    // useFirstTaxLine.
                    if (transIterator.HasChild(SAGE200_PL_INV_TAX_DTL))
                    {
                        if (transIterator.MoveChild(SAGE200_PL_INV_TAX_DTL))
                        {
                            int INVTaxDLC = 0;
                            while (_iterator.Read())
                            {
                                INVTaxDLC++;
                                //create the tax analysis detail rows
                                CreateTaxDetail(purchaseInvoice, _iterator.Item, supplier, ref useFirstTaxLine, false, "Amount");
                            }
                            _iterator.MoveParent();
                        }
                    }

                    // A second pass over the detail rows. Only rows with a set TaxCode feed tax
                    // lines, and they are merged by tax code, so two rows with the same code add
                    // into one line.
                    if (transIterator.HasChild(SAGE200_PL_INV_DTL))
                    {
                        if (transIterator.MoveChild(SAGE200_PL_INV_DTL))
                        {
                            int INVTaxInlineDLC = 0;
                            while (_iterator.Read())
                            {
                                var transDTL = _iterator.Item;
                                if (transDTL.HasField("TaxCode") && transDTL.IsFieldSet("TaxCode"))
                                {
                                    INVTaxInlineDLC++;
                                    CreateTaxDetail(purchaseInvoice, transDTL, supplier, ref useFirstTaxLine, true, "Amount");
                                }
                            }
                            _iterator.MoveParent();
                        }
                    }

                }

                // Project rows are read a second time, now as inline tax sources, with GoodsValue
                // as the goods amount for each row.
                if (_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL))
                {
                    if (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL))
                    {
                        int projectLineCount = 0;
                        while (_iterator.Read())
                        {
                            projectLineCount++;
                            //create the tax analysis detail rows
                            CreateTaxDetail(purchaseInvoice, _iterator.Item, supplier, ref useFirstTaxLine, true, "GoodsValue");

                        }

                        _iterator.MoveParent();
                    }
                }

                // These header discount values are written before the totals. The DiscountValue
                // set here is then replaced by the sum taken from the tax lines below.
                _sageWrap.SetFieldDecimal(purchaseInvoice, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(purchaseInvoice, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchaseInvoice, "DiscountValue", transaction, 2);

                //set tax and net values
                decimal totalTax = 0;
                decimal totalDiscount = 0;

                // Example: tax lines with TaxAmount 20.00 and 5.00 and DiscountAmount 1.00 and 0
                // give a TaxValue of 25.00 and a DiscountValue of 1.00.
                for (int i = 0; i < purchaseInvoice.TaxAnalysisItems.Count; i++)
                {
                    TaxAnalysisItem taxAnaLine = purchaseInvoice.TaxAnalysisItems[i];
                    totalTax += taxAnaLine.TaxAmount;
                    totalDiscount += taxAnaLine.DiscountAmount;
                }

                purchaseInvoice.DiscountValue = totalDiscount;
                purchaseInvoice.TaxValue = totalTax;

                // These run after the totals above, so whatever these header fields write replaces
                // the accumulated NetValue and the summed TaxValue.
                _sageWrap.SetFieldDecimal(purchaseInvoice, "NetValue", transaction, 2);
                _sageWrap.SetFieldDecimal(purchaseInvoice, "TaxValue", transaction, 2);

                _sageWrap.SetField(purchaseInvoice, "Authorised", transaction);

                //update
                purchaseInvoice.Validate();
                // Validate must pass first. Update writes the document, and only after that are
                // PostingReference, ActualPostedAccountEntry and GrossValue read below.
                purchaseInvoice.Update();

                //update posted entry of transaction
                UpdatePostedTransactionExtenderValues(transaction, purchaseInvoice);

                //audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                //update URN
                if (_tranHasURNFld)
                {
                    // Writes the posting reference back onto the header record, but only when the
                    // first header had a URN field.
                    transaction.SetFieldValue("URN", purchaseInvoice.PostingReference.URN);
                }

                //update document total
                if (_tranHasPostedDocTotalFld)
                {
                    // GrossValue is read from the updated instrument, not from the header fields.
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchaseInvoice.GrossValue);
                }
            }
            catch (Exception e)
            {
                // Detail errors that were rethrown also reach here, so such an error is logged
                // once by the detail handler and again here with the invoice message.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_IMP_ERR);

                // Abort aborts the whole import. Both other actions log the error and
                // move on to the next header, so this document is not posted.
                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //can't just ignore as we have to action all fields, ignore this transaction only
                        break;

                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        break;
                }
            }
            finally
            {
                // Both objects are disposed whether or not the document succeeded. The supplier is
                // fetched for each document by GetSupplierByRef.
                DisposeObj(purchaseInvoice);
                // If an exception left the iterator inside a child group, it is moved up one level
                // here, so the next Read in CreateTransactions continues among the headers.
                DisposeObj(supplier);

                //Move to instrument
                if (_iterator.Item.TransactionId() != SAGE200_PL_INV_HDR) _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Handles OpenBalanceInvoice and OpenBalanceCreditNote headers with the same supplier,
        /// reference, date, exchange-rate and discount steps as CreateEntry. The net value comes
        /// straight from the header and no child rows are read. There is no catch here, so any
        /// failure goes to the catch in CreateEntry and its error action.
        /// </summary>
        private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
        {
            PurchaseOpeningBalanceInstrument purchaseOpBal = null;

            try
            {
                // The cast relies on the factory returning a PurchaseOpeningBalanceInstrument for
                // both opening-balance types.
                purchaseOpBal = (PurchaseOpeningBalanceInstrument)(PurchaseModuleFactory.Factory.Fetch()).CreateInstrument(instrumentType);

                purchaseOpBal.SuppressExceedsCreditLimitException = true;
                purchaseOpBal.SuppressDiscountLessThanNetValueException = true;

                //set supplier, this sets the currency, and tax code
                object supplierReference = transaction.GetValueNullReturn("Supplier") as string;
                Supplier supplier;

                //get supplier account by reference
                supplier = _sageWrap.GetSupplierByRef(supplierReference as string);

                if (supplier == null)
                    throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierReference));
                if (supplier.OnHold)
                    throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supplierReference));
                _sageWrap.SetField(purchaseOpBal, "Supplier", supplier);

                //get reference and supnotification and dates
                _sageWrap.SetField(purchaseOpBal, "InstrumentNo", transaction);
                _sageWrap.SetField(purchaseOpBal, "SecondReferenceNo", transaction);
                _sageWrap.SetField(purchaseOpBal, "InstrumentDate", transaction);

                // Same duplicate-reference rule as in CreateEntry: only Ex10752Exception is
                // ignored.
                if (_tranHasDupReference)
                {
                    bool chkDupRef = false;
                    Boolean.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out chkDupRef);

                    if (chkDupRef)
                    {
                        try
                        {
                            purchaseOpBal.ValidateReference(supplier, purchaseOpBal.InstrumentNo, purchaseOpBal.InstrumentDate);
                        }
                        catch (Sage.Accounting.Exceptions.Ex10752Exception)
                        { }
                    }
                }

                //exchange rate must be set but we need std checks
                SetExchangeRate(purchaseOpBal, supplier, transaction);

                _sageWrap.SetField(purchaseOpBal, "DueDate", transaction);

                _sageWrap.SetFieldDecimal(purchaseOpBal, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(purchaseOpBal, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchaseOpBal, "DiscountValue", transaction, 2);

                // With no analysis rows, the header NetValue is the only source of the document's
                // net amount.
                _sageWrap.SetFieldDecimal(purchaseOpBal, "NetValue", transaction, 2);

                //update
                purchaseOpBal.Validate();

                // Update runs inside a PersistentObjectTransaction. Commit is reached only when
                // Update returns, so an exception leaves the using block without committing.
                using (PersistentObjectTransaction dbTransaction = new PersistentObjectTransaction())
                {
                    purchaseOpBal.Update();
                    dbTransaction.Commit();
                }

                //audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                //update URN
                if (_tranHasURNFld)
                {
                    transaction.SetFieldValue("URN", purchaseOpBal.PostingReference.URN);
                }

                //update document total
                if (_tranHasPostedDocTotalFld)
                {
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchaseOpBal.GrossValue);
                }
            }
            finally
            {
                // Runs on both success and failure. Any exception carries on to the catch in
                // CreateEntry.
                DisposeObj(purchaseOpBal);
            }
        }

        /// <summary>
        /// Applies a header ExchangeRate only when the first header had the field and this header
        /// has it set. Otherwise this method changes nothing.
        /// </summary>
        private void SetExchangeRate(TradingInstrument purchaseInvoice, Supplier supplier, Transaction transaction)
        {
            if (_tranHasExchangeRate && transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
            {
                //find out the foreign exchange rate from the inbound transaction
                object fcRate = transaction.GetFieldValues(FIELD_EXCHANGE_RATE);
                CurrencyCoordinator currCordRates = purchaseInvoice.CurrencyCoordinator;
                // A euro-currency supplier takes the value as the to-rate and any other non-base
                // currency takes it as the from-rate, rounded to 6 places. A base-currency
                // supplier gets neither rate.
                if (supplier.SupplierAccount.Currency.ThisIsEuroCurrency)
                {
                    _sageWrap.SetFieldDecimal(currCordRates, "DefinedCurrencyToRate", fcRate, 6);
                }
                else if (!supplier.SupplierAccount.Currency.ThisIsBaseCurrency)
                {
                    _sageWrap.SetFieldDecimal(currCordRates, "DefinedCurrencyFromRate", fcRate, 6);
                }
                // The coordinator's recalculated rates are copied to the document in every case
                // that reaches here, including base currency.
                purchaseInvoice.DocumentToBaseCurrencyRate.Copy(currCordRates.CalculateCurrencyRates());
            }
        }

        /// <summary>
        /// Turns one PLInvoiceDetail row into a nominal analysis line and adds that line's Amount
        /// to the caller's netValue. The first row of a document reuses the instrument's only
        /// nominal line when exactly one exists. Every later row, and a first row that finds zero
        /// or several lines, adds a new line.
        /// </summary>
        private void CreateDetailEntry(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, ref bool useFirstTaxLine, ref decimal netValue)
        {
            NominalAnalysisItem nominalAnaLine = null;

            // Audited as processed before any work, so a failing row still records a process
            // event.
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            try
            {
                if (_useFirstNominalLine && purchaseInvoice.NominalAnalysisItems.Count == 1)
                {
                    nominalAnaLine = purchaseInvoice.NominalAnalysisItems[0];
                }
                else
                {
                    nominalAnaLine = (NominalAnalysisItem)purchaseInvoice.NominalAnalysisItems.AddNew();
                }
                // Cleared on the reuse path as well, so from the second row on a new line is
                // always added.
                _useFirstNominalLine = false;

                _sageWrap.SetField(nominalAnaLine, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(nominalAnaLine, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(nominalAnaLine, "Amount", transaction, 2);

                //the transaction analysis code
                _sageWrap.SetField(nominalAnaLine, "TransactionAnalysisCode", transaction);

                bool useFirstInterim = useFirstTaxLine;

                //net is the total amount added to the tax analysis items
                netValue += nominalAnaLine.Amount;

                //audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_DTL_IMP_ERR);

                switch (_errAction)
                {
                    // Abort rethrows through CreateEntry, which rethrows again and ends the whole
                    // import.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //can't just ignore as we have to action all fields, ignore this transaction only
                        break;

                    // Rethrowing here fails the whole document in CreateEntry, where
                    // RejectRecord then skips to the next header. Continue instead
                    // keeps the document and drops only this row.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        //ignored transactions are not followed up so continuing will probably
                        //result in more exceptions unless the transaction hierarchy is invalidated
                        throw;
                }
            }
        }

        /// <summary>
        /// Adds one project cost analysis line for a PLProjectDetail row, through a project
        /// analysis coordinator built on the instrument. The row's Project and ProjectItem codes
        /// must name a project cost item that belongs to that project; otherwise
        /// Sage200ImportException is thrown and handled under the error action. The tax side of the
        /// row is handled later by CreateTaxDetail, when CreateEntry walks the project rows again.
        /// </summary>
        private void CreateProjectDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction)
        {
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            PCProjectItem project = null;
            PCCostItem projectItem = null;
            PCProjectPurchaseAnalysisCoordinator analCoord = null;
            PCProjectCostAnalysisItem projectAnaLine = null;

            try
            {
                // (Purchase) Credit Note analysis coordinator
                if (purchaseInvoice.EntryType != TradingAccountEntryTypeEnum.Invoice)
                    analCoord = PCProjectPurchaseCreditNoteAnalysisCoordinatorFactory.Factory.CreateNew(purchaseInvoice);
                else
                    analCoord = PCProjectPurchaseInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(purchaseInvoice);

                analCoord.UseDetails = true;
                // The document number is used as the analysis heading, so InstrumentNo must
                // already be set, as it is in CreateEntry before any children are read.
                analCoord.TransactionAnalysisHeading = purchaseInvoice.InstrumentNo;
                projectAnaLine = (PCProjectCostAnalysisItem)analCoord.ProjectAnalysisItems.AddNew();

                project = _sageWrap.GetProjectByCode(transaction.GetFieldValues("Project").ToString());
                projectItem = _sageWrap.GetProjectItemByCode(transaction.GetFieldValues("ProjectItem").ToString());

                //get project code, then get project item
                //have to check whether the job is assigned to the project
                PCProjectCostItems projectItemLines = PCProjectCostItemsFactory.Factory.CreateNew();
                // Fetches every project cost item that uses this cost item. The loop below then
                // picks the one whose project code matches the row's project.
                projectItemLines.Query.Filters.Add(new Filter("PCCostItemID", projectItem.PCCostItemID));
                projectItemLines.Find();

                bool projAssigned = false;

                // The first match wins. Its default expense nominal becomes the line's nominal
                // unless NominalAccount overrides it below.
                foreach (PCProjectCostItem projItemLine in projectItemLines)
                {
                    if (projItemLine.GetProject().Code == project.Code)
                    {
                        projectAnaLine.Project = (PCProject)project;
                        projectAnaLine.ProjectCostItem = projItemLine;
                        projectAnaLine.NominalSpecification = projItemLine.DefaultExpenseNominalCode;
                        projAssigned = true;
                        break;
                    }
                }

                //check to see whether the job is assigned to the project. 
                // If this isn't checked then an unhandled error is thrown
                ExceptionExtensions.Check<Sage200ImportException>(projAssigned, Sage200Rsrc.PC_PROJ_ITEM_CODE_NOT_ASSIGNED, project.Code, projectItem.Code);

                // Update the nominal account code of the analysis item
                //
                // Only do this if there is data in the record, if not the default
                // code will show.
                object confNominalAccount = transaction.GetValueNullReturn("NominalAccount") as string;

                // An empty or missing NominalAccount keeps the cost item's default expense
                // nominal.
                if (!String.IsNullOrEmpty((string)confNominalAccount))
                {
                    projectAnaLine.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
                }

                // Get tax code from the transaction
                _sageWrap.SetTaxCode(transaction, "TaxCode", projectAnaLine, "TaxCode");
                // Example default narrative: an invoice for supplier S01, project P1 and item I2
                // gives "PI / S01 / P1 / I2". Any other entry type uses "PC" in place of "PI".
                string entryType = purchaseInvoice.EntryType == TradingAccountEntryTypeEnum.Invoice ? "PI" : "PC";
                _sageWrap.SetField(projectAnaLine, "Quantity", transaction);
                _sageWrap.SetFieldDefaultValue(projectAnaLine, "Narrative", transaction, string.Format("{0} / {1} / {2} / {3}", entryType, purchaseInvoice.Supplier.Reference, project.Code, projectItem.Code));
                _sageWrap.SetFieldDecimal(projectAnaLine, "GoodsValue", transaction, 2);
                _sageWrap.SetFieldDecimal(projectAnaLine, "DiscountAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(projectAnaLine, "TaxAmount", transaction, 2);
                _sageWrap.SetFieldDecimal(projectAnaLine, "ChargeRate", transaction, 2);
                // Next, GoodsValue is added to the header NetValue and the Amount of the first
                // nominal line is cleared, which needs a line at index 0. Project rows run before
                // detail rows, so a first detail row that later reuses that single line writes its
                // own Amount over the zero.
                _sageWrap.SetFieldDecimal(projectAnaLine, "ValueToBill", transaction, 2);

                //update header total
                purchaseInvoice.NetValue += projectAnaLine.GoodsValue;
                //job creates a nominal so zero the true nominals 
                purchaseInvoice.NominalAnalysisItems[0].Amount = decimal.Zero;

                //update
                projectAnaLine.Validate();

                //audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_PROJ_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //can't just ignore as we have to action all fields, ignore this transaction only
                        break;

                    // A failed project row under RejectRecord abandons the whole document rather
                    // than posting it without the row.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        //ignored transactions are not followed up so continuing will probably
                        //result in more exceptions unless the transaction hierarchy is invalidated
                        throw;
                }
            }
            finally
            {
                // The fetched project, cost item and analysis line are disposed on every path.
                DisposeObj(project);
                DisposeObj(projectItem);
                DisposeObj(projectAnaLine);
            }
        }

        /// <summary>
        /// Fills one tax analysis line from a tax, detail or project row, and decides whether to
        /// reuse or add that line. Explicit tax rows (isInlineTax false) take the single existing
        /// line while useFirstTaxLine is set, otherwise add a new line, and copy Goods,
        /// DiscountAmount and TaxAmount as given. Inline rows merge into an existing line with the
        /// same tax code and add their amounts to it, adding a new line only when no code matches.
        /// amountField names the row field used as the goods amount and is read only on the inline
        /// path.
        /// </summary>
        private void CreateTaxDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction, 
            Supplier supplier, ref bool useFirstTaxLine, bool isInlineTax, string amountField)
        {
            bool addVatRate = false;

            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            TaxAnalysisItem taxAnaLine = null;

            try
            {

                // Reusing the single existing line counts as a fresh line: its tax code and
                // amounts are overwritten, not added to.
                if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    taxAnaLine = purchaseInvoice.TaxAnalysisItems[0];
                    addVatRate = true;
                }
                else
                {
                    //2 cases. Non inline create another tax analysis row
                    if (!isInlineTax)
                    {
                        taxAnaLine = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
                        addVatRate = true;
                    }
                    else
                    {
                        //if inline we need to find the correct tax code
                        string defTaxCode = transaction.GetValueNullReturn("TaxCode") as string;

                        // When the row has no tax code, the supplier's default code is used for
                        // the match. The code is converted to an integer and compared with each
                        // line's TaxCode.Code.
                        if (string.IsNullOrEmpty(defTaxCode))
                        {
                            defTaxCode = supplier.DefaultTaxCode.Code.ToString();
                        }

                        int testTaxCode = Converter.ConvertTo<int>(defTaxCode);

                        //check line exixts with tax code
                        for (int checkTaxAnaLine = 0; checkTaxAnaLine < purchaseInvoice.TaxAnalysisItems.Count; checkTaxAnaLine++)
                        {
                            // The first line with a matching code is reused, and no tax code is
                            // written to it.
                            if (purchaseInvoice.TaxAnalysisItems[checkTaxAnaLine].TaxCode.Code == testTaxCode)
                            {
                                taxAnaLine = purchaseInvoice.TaxAnalysisItems[checkTaxAnaLine];
                                break;
                            }
                        }

                        //not found, create new line
                        if (taxAnaLine == null)
                        {
                            taxAnaLine = (TaxAnalysisItem)purchaseInvoice.TaxAnalysisItems.AddNew();
                            addVatRate = true;
                        }
                    }
                }


                // Only fresh lines get a tax code: the row's TaxCode if it has one, otherwise the
                // supplier default.
                if (addVatRate)
                {
                    //set rate presuming we aren't getting supplied with one
                    string defTaxCode = transaction.GetValueNullReturn("TaxCode") as string;

                    if (string.IsNullOrEmpty(defTaxCode))
                    {
                        taxAnaLine.TaxCode = supplier.DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxAnaLine, "TaxCode");
                    }
                }


                //amount missing always check for down line proj data as this may have enough for both
                //the header and the detail lines
                if (isInlineTax)
                {
                    // Captured before Goods and DiscountAmount are written, so it can be put back
                    // below for merged lines.
                    decimal currentTaxAmount = taxAnaLine.TaxAmount;
                    bool foundAmount = false;

                    if (transaction.HasField(amountField) && transaction.IsFieldSet(amountField))
                    {
                        decimal hdrAmount = transaction.GetFieldValues<decimal>(amountField);

                        // Example: a merged line with Goods 100.00 and a row amount of 50.00 ends
                        // with Goods 150.00, while a fresh line would get 50.00.
                        if (addVatRate)
                        {
                            _sageWrap.SetFieldDecimal(taxAnaLine, "Goods", hdrAmount, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxAnaLine, "Goods", taxAnaLine.Goods + hdrAmount, 2);
                        }

                        foundAmount = true;
                    }

                    if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                    {
                        if (addVatRate)
                        {
                            _sageWrap.SetFieldDecimal(taxAnaLine, "DiscountAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxAnaLine, "DiscountAmount", taxAnaLine.DiscountAmount +
                                transaction.GetFieldValues<decimal>("DiscountAmount"), 2);
                        }
                        foundAmount = true;
                    }

                    // For a merged line, TaxAmount is reset to the captured value once Goods or
                    // DiscountAmount has changed. This undoes any change those writes made to it
                    // before this row's own TaxAmount is added.
                    if (!addVatRate && foundAmount)
                    {
                        _sageWrap.SetFieldDecimal(taxAnaLine, "TaxAmount", Convert.ToDecimal(currentTaxAmount), 2);
                    }

                    // Example: a merged line with TaxAmount 20.00 and a row TaxAmount of 10.00
                    // gives 30.00.
                    if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                    {
                        if (addVatRate)
                        {
                            _sageWrap.SetFieldDecimal(taxAnaLine, "TaxAmount", transaction, 2);
                        }
                        else
                        {
                            //if we are providing lots of tax amounts then that all needs to be added
                            _sageWrap.SetFieldDecimal(taxAnaLine, "TaxAmount", taxAnaLine.TaxAmount +
                                transaction.GetFieldValues<decimal>("TaxAmount"), 2);
                        }
                    }

                }
                else
                {
                    //add this line now since a line with the same tax code will be reused or created
                    _sageWrap.SetFieldDecimal(taxAnaLine, "Goods", transaction, 2);
                    // Explicit rows read the Goods, DiscountAmount and TaxAmount fields by those
                    // names and overwrite the line's values rather than adding to them.
                    // amountField plays no part here.
                    _sageWrap.SetFieldDecimal(taxAnaLine, "DiscountAmount", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxAnaLine, "TaxAmount", transaction, 2);
                }

                // The flag is cleared after the first row that leaves exactly one line, so later
                // explicit rows add lines and later inline rows match by code. While the
                // instrument has zero or several lines, the flag stays set.
                if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    //no need to save as the session isn't updated
                    useFirstTaxLine = false;
                }

                //audit
                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;

                    case eTransformErrorAction.eTransformErrorActionContinue:
                        //can't just ignore as we have to action all fields, ignore this transaction only
                        break;

                    // As in the other detail handlers, RejectRecord abandons the whole document,
                    // while Continue keeps it without this tax row.
                    case eTransformErrorAction.eTransformErrorActionRejectRecord:
                        //ignored transactions are not followed up so continuing will probably
                        //result in more exceptions unless the transaction hierarchy is invalidated
                        throw;
                }
            }
        }

        /// <summary>
        /// Writes extender field values to the posted account entry after the document is updated.
        /// Errors are logged and not rethrown, whatever the error action, because the document
        /// itself has already been written by then.
        /// </summary>
        private void UpdatePostedTransactionExtenderValues(Transaction transaction, PurchaseNotificationInstrument purchaseInvoice)
        {
            try
            {
                // The helper is created on first use and reused for every later document in this
                // import.
                _extender = _extender ?? new ExtenderFieldHelper();
                UpdatePostedTransactionExtenderValues(_extender, transaction, purchaseInvoice.ActualPostedAccountEntry);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_EXTENDER_ERR);
            }
        }

        /// <summary>
        /// Static, so it needs only the helper passed in and not an instance. SetExtenderFields
        /// receives the PLInvoice header id, and then the posted entry is updated straight away.
        /// </summary>
        public static void UpdatePostedTransactionExtenderValues(ExtenderFieldHelper extender, Pelrobex.Data.Transform.InteropThunk.Transaction transaction, Sage.Accounting.TradeLedger.PostedTradingAccountEntry postedEntry)
        {
            extender.SetExtenderFields(transaction, postedEntry, SAGE200_PL_INV_HDR);
            postedEntry.Update();
        }

        /// <summary>
        /// Accepts either a number that names one of the four supported enum values, or one of the
        /// four exact upper-case text constants. A defined number naming any other enum value, text
        /// in another case such as "invoice", and a missing value all throw Sage200ImportException.
        /// </summary>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            string instType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            int instTypeId = 0;
            CreateInstrumentTypeEnum ret = default(CreateInstrumentTypeEnum);

            if (int.TryParse(instType, out instTypeId))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instTypeId))
                {
                    ret = (CreateInstrumentTypeEnum)instTypeId;
                    if (!(ret == CreateInstrumentTypeEnum.Invoice || ret == CreateInstrumentTypeEnum.CreditNote ||
                        ret == CreateInstrumentTypeEnum.OpenBalanceInvoice || ret == CreateInstrumentTypeEnum.OpenBalanceCreditNote))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instType));
                    }
                }
            }
            else
            {
                // The match is exact and case-sensitive; a null value matches no case and falls
                // through to the throw.
                switch (instType)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.Invoice;

                    case CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.CreditNote;

                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpenBalanceInvoice;

                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpenBalanceCreditNote;
                }
                throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instType));
            }

            return ret;
        }

        /// <summary>
        /// Records whether fields are present, not their values. HasField is checked on the first
        /// header only, and the results are used for every header.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            this._tranHasURNFld = transaction.HasField("URN");
            this._tranHasInstrumentType = transaction.HasField(FIELD_INSTRUMENT_TYPE);
            this._tranHasDupReference = transaction.HasField(FIELD_DUP_REFERENCE);
            this._tranHasPostedDocTotalFld = transaction.HasField(FIELD_POSTED_DOC_TOTAL);
            this._tranHasExchangeRate = transaction.HasField(FIELD_EXCHANGE_RATE);
        }

        /// <summary>
        /// Null-safe. Clearing obj affects only this parameter, so callers keep their own
        /// references to the disposed object.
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
        /// The finalizer passes false, which disposes nothing.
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
        /// Only an explicit Dispose releases the wrapper given to Initialise, so the caller must
        /// not use that wrapper after disposing this importer. The finalizer does not touch it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeObj(this._sageWrap);
            }
        }
    }
}
