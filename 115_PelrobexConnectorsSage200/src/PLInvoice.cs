using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Financials;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Integration;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TradeLedger;
using Sage.ObjectStore;
using System;
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Logging;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Imports one purchase ledger document per header row. Invoices and credit notes get nominal,
    /// tax and project costing lines, while opening balance items are posted from header fields
    /// alone. The wrapper passed to Initialise is disposed together with this importer.
    /// </summary>
    internal class PLInvoice: ISage200Import, IDisposable
    {
        #region Data Members
        private const string                SAGE200_PL_INV_HDR = "PLInvoice";
        private const string                SAGE200_PL_INV_DTL = "PLInvoiceDetail";
        private const string                SAGE200_PL_INV_TAX_DTL = "PLInvoiceTaxDetail";
        private const string                SAGE200_PL_INV_PROJECT_DTL = "PLProjectDetail";
        private const string                FIELD_INSTRUMENT_TYPE = "InstrumentType";
        private const string                FIELD_EXCHANGE_RATE = "ExchangeRate";
        private const string                FIELD_DUP_REFERENCE = "CheckDuplicateReference";
        private const string                FIELD_POSTED_DOC_TOTAL = "PostedDocumentTotal";
        private const string                INVOICE_TEXT_INSTR_TYPE = "INVOICE";
        private const string                OPEN_BAL_INVOICE_TEXT_INSTR_TYPE = "OPENBALINVOICE";
        private const string                CREDIT_TEXT_INSTR_TYPE = "CREDITNOTE";
        private const string                OPEN_BAL_CREDIT_TEXT_INSTR_TYPE = "OPENBALCREDITNOTE";
        private Sage.Accounting.Application _application;
        private eTransformErrorAction       _errAction;
        private TransactionIterator         _iterator;
        private Sage200APIWrapper           _sageWrap;
        private bool                        _tranHasDupReference = false;
        private bool                        _tranHasExchangeRate = false;
        private bool                        _tranHasInstrumentType = false;
        private bool                        _tranHasPostedDocTotalFld = false;
        private bool                        _tranHasURNFld = false;
        private string                      _transformId;

        #endregion

        #region ISage200Import

        /// <summary>
        /// Method to initialise the Sage200 interface
        /// </summary>
        /// <param name="transformId">Transform ID</param>
        /// <param name="iterator">iterator positioned at start of transaction</param>
        /// <param name="updateOperation">Update operation</param>
        /// <param name="errorAction">Error operation</param>
        /// <param name="wrapper">Sage wrapper</param>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }
 
        /// <summary>
        /// Property: Indicates to the data engine whether this importer
        /// is for a printable document or not.  In this importer, it 
        /// will always return false.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Method to call when writing the purchase invoice transactions
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            string tranId = string.Empty;
            int    lineCount;
	
	        // Checks are made only when there is data. On empty input nothing is validated and the
	        // read loop below processes no rows.
	        if (!_iterator.EOF)
	        {
		        _iterator.MoveFirst();
		        Transaction tranHdr = _iterator.Item();
                tranId = tranHdr.TransactionId;

                // Field presence is cached from the first header only and then applied to every
                // header row, so all headers must share one field layout.
                CacheTransactionFields(tranHdr);

		        // Check that the entry transaction is a valid one
		        if (tranId != SAGE200_PL_INV_HDR)
            	    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranId, SAGE200_PL_INV_HDR));

                // The InstrumentType field must exist on the header layout, because
                // GetInstrumentType rejects a row with no value.
                if (!_tranHasInstrumentType)
                    throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_EMPTY_KEY_FIELD, FIELD_INSTRUMENT_TYPE));
            }
            
            lineCount = 0;
	        // Every header row is handled independently. A failed row is logged in CreateEntry
	        // and, unless the error action is eRaiseException, the loop moves on to the next
	        // header.
	        while (_iterator.Read())
	        {
                Transaction tranEntry = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tranEntry);
      
		        CreateEntry(tranEntry);

                // Call the garbage collector every 100 transactions.
                if (++lineCount%100 == 0)
                {
		            // This runs on the 100th, 200th, 300th row and so on. Waiting for finalizers
		            // first lets objects released by the disposed instruments be reclaimed by the
		            // collection that follows.
		            GC.WaitForPendingFinalizers();
		            GC.Collect();
                }
            }
        }
  
        /// <summary>
        /// Nothing is deferred to here, because each document is already written by Update inside
        /// CreateEntry.
        /// </summary>
        void ISage200Import.Post()
        {
        }
        #endregion
        #region Private Methods
   
        /// <summary>
        /// Method to create a purchase invoice or credit note with its detail records.  
        /// </summary>
        /// <param name="transaction">current header transaction</param>
        private void CreateEntry(Transaction transaction)
        {
            PurchaseNotificationInstrument purchaseInvoice = null;
            Supplier supplier = null;

            try
            {
                // Get the type of purchase instrument defined in the XRef file.
                CreateInstrumentTypeEnum purchaseInvoiceType = GetInstrumentType(transaction);

                // Opening balance items take their own path with no child lines. Every other type
                // builds a PurchaseNotificationInstrument.
                bool isOpeningBalanceItem = (purchaseInvoiceType == CreateInstrumentTypeEnum.OpeningBalancePurchaseInvoice || purchaseInvoiceType == CreateInstrumentTypeEnum.OpeningBalancePurchaseCredit);

                if (isOpeningBalanceItem)
                {
                    CreateOpeningBalanceItem(transaction, purchaseInvoiceType);
                }
                else
                {
                    // Get the instrument we are going to fill in.
                    ModuleFactory fact = PurchaseModuleFactory.Factory;
                    purchaseInvoice = fact.Fetch().CreateInstrument(purchaseInvoiceType) as PurchaseNotificationInstrument;

                    // Exceeding the credit limit, or a discount below the net value, must not stop
                    // the import, so both checks are turned off before any values are set.
                    purchaseInvoice.SuppressExceedsCreditLimitException = true;
                    purchaseInvoice.SuppressDiscountLessThanNetValueException = true;

                    // Now validate or setup the various operations.
                    string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
                    // The supplier must exist and must not be on hold. Either failure reaches the
                    // catch below and is logged against this header.
                    supplier = _sageWrap.GetSupplierByRef(supplierRef);
                    if (supplier == null)
                        throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef), null);

                    if (supplier.OnHold)
                        throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supplierRef), null);

                    // Now we can set up the details.
                    _sageWrap.SetField(purchaseInvoice, "Supplier", supplier);
                    _sageWrap.SetField(purchaseInvoice, "InstrumentNo", transaction);
                    _sageWrap.SetField(purchaseInvoice, "SecondReferenceNo", transaction);
                    _sageWrap.SetField(purchaseInvoice, "InstrumentDate", transaction);
                    if (_tranHasDupReference)
                    {
                        bool checkDupReference = false;
                        // Only text that bool.TryParse accepts as true ("true" in any letter case)
                        // turns the check on. A missing or unparsable value leaves it off.
                        bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupReference);

                        if (checkDupReference)
                        {
                            try
                            {
                                // A duplicate-reference exception is swallowed, so a repeated
                                // reference is still posted. Any other exception from the check
                                // fails the document.
                                purchaseInvoice.ValidateReference(supplier, purchaseInvoice.InstrumentNo, purchaseInvoice.InstrumentDate);
                            }
                            catch (Ex10752Exception)
                            {
                                // DUP REF exception.  Not required.
                            }
                        }
                    }

                    // The exchange rate goes in after the supplier is set, because the rate
                    // direction depends on the supplier account currency.
                    SetExchangeRate(purchaseInvoice, supplier, transaction);
                    _sageWrap.SetField(purchaseInvoice, "DueDate", transaction);
                    // Shared by reference across all the tax passes below. The first line that
                    // needs a tax item takes the instrument's single default tax line instead of
                    // adding a new one.
                    bool useFirstTaxLine = true;

                    // Now process the child items.
                    if (!isOpeningBalanceItem)
                    {
                        // Now process the tax lines, but leave the detail lines in here.  It is possible
                        // that tax lines exist without any detail lines.  In this case, there is a default
                        // detail line and it will not be deleted.  Hence we will be left with the default
                        // amount of 0 so we will leave it in place and use it for the first tax line.
                        if (_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL))
                        {
                            // Project lines are loaded first, and each one zeroes the default
                            // nominal line's amount. The plain detail lines that follow add to the
                            // same NetValue running total.
                            if (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL))
                            {
                                int lineNo = 0;
                                while (_iterator.Read())
                                {
                                    lineNo++;
                                    CreateProjectDetail(purchaseInvoice, _iterator.Item());
                                }
                                _iterator.MoveParent();
                            }
                        }

                        // The first pass over detail lines creates only nominal analysis. Their
                        // tax is added in a later pass, after any explicit tax lines.
                        if (_iterator.HasChild(SAGE200_PL_INV_DTL))
                        {
                            if (_iterator.MoveChild(SAGE200_PL_INV_DTL))
                            {
                                int lineNo = 0;
                                while (_iterator.Read())
                                {
                                    lineNo++;
                                    CreateDetailEntry(purchaseInvoice, _iterator.Item(), ref useFirstTaxLine);
                                }
                                _iterator.MoveParent();
                            }
                        }

                        // Process all tax lines that have values.
                        if (_iterator.HasChild(SAGE200_PL_INV_TAX_DTL))
                        {
                            // Explicit tax lines are applied before the inline passes, so inline
                            // amounts for the same tax code add onto these items.
                            if (_iterator.MoveChild(SAGE200_PL_INV_TAX_DTL))
                            {
                                int lineNo = 0;
                                while (_iterator.Read())
                                {
                                    lineNo++;
                                    CreateTaxDetail(purchaseInvoice, _iterator.Item(), supplier, ref useFirstTaxLine, false, "Amount");
                                }
                                _iterator.MoveParent();
                            }
                        }
                      
                        // Now process the inline details.
                        if (_iterator.HasChild(SAGE200_PL_INV_DTL))
                        {
                            if (_iterator.MoveChild(SAGE200_PL_INV_DTL))
                            {
                                int lineNo = 0;
                                while (_iterator.Read())
                                {
                                    Transaction t = _iterator.Item();
                                    // Only detail lines that carry a TaxCode value add inline tax.
                                    // Other detail lines contribute nominal analysis only.
                                    if (t.HasField("TaxCode") && t.IsFieldSet("TaxCode"))
                                    {
                                        lineNo++;
                                        CreateTaxDetail(purchaseInvoice, t, supplier, ref useFirstTaxLine, true, "Amount");
                                    }
                                }
                                _iterator.MoveParent();
                            }
                        }
                    }

                    // Now process the inline project items.
                    if (_iterator.HasChild(SAGE200_PL_INV_PROJECT_DTL))
                    {
                        // Project lines are read a second time to fold their GoodsValue into the
                        // tax analysis.
                        if (_iterator.MoveChild(SAGE200_PL_INV_PROJECT_DTL))
                        {
                            int lineNo = 0;
                            while (_iterator.Read())
                            {
                                lineNo++;
                                CreateTaxDetail(purchaseInvoice, _iterator.Item(), supplier, ref useFirstTaxLine, true, "GoodsValue");
                            }
                            _iterator.MoveParent();
                        }                        
                    }
                    // Set up the footer fields.  Any discrepancies in the net or tax amount are now
                    // totally down to the client and they will have to sort the problem out.
                    _sageWrap.SetFieldDecimal(purchaseInvoice, "DiscountPercent", transaction, 2);
                    _sageWrap.SetField(purchaseInvoice, "DiscountDays", transaction);
                    _sageWrap.SetFieldDecimal(purchaseInvoice, "DiscountValue", transaction, 2);
                    decimal taxExchangeValue = 0.00m;  // Tax in the system currency
                    decimal discExchangeValue = 0.00m;  // Discount in the system currency
                    // Sums every tax item. For example, items with TaxAmount 20.00 and 5.00 and
                    // DiscountAmount 1.00 and 0.00 give TaxValue 25.00 and DiscountValue 1.00.
                    for (int i = 0; i < purchaseInvoice.TaxAnalysisItems.Count; i++)
                    {
                        TaxAnalysisItem taxItem = purchaseInvoice.TaxAnalysisItems[i];
                        taxExchangeValue += taxItem.TaxAmount;
                        discExchangeValue += taxItem.DiscountAmount;
                    }
                    purchaseInvoice.DiscountValue = discExchangeValue;
                    // Fix to accommodate the discount value not being reflecting when invoce is inserted
                    // in a multicurrency environment
                    purchaseInvoice.TaxValue = taxExchangeValue;

                    // Fix to accommodate the discount value not being reflecting when invoce is inserted
                    // in a multicurrency environment
                    // This should fix the issue of differences where the exchange rate is used eg. converting rand to USD
                    _sageWrap.SetFieldDecimal(purchaseInvoice, "NetValue", transaction, 2);
                    // NetValue and TaxValue from the transaction are applied after the summed
                    // values, so any value the wrapper writes here replaces the total built above.
                    _sageWrap.SetFieldDecimal(purchaseInvoice, "TaxValue", transaction, 2);
                    _sageWrap.SetField(purchaseInvoice, "Authorised", transaction);

                    // Validate runs before Update so a failing document raises before it is
                    // posted.
                    purchaseInvoice.Validate();
                    purchaseInvoice.Update();

                    // The audit insert is recorded only after Update succeeds.
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);

                    // Add back the URN field if authorised.
                    if (_tranHasURNFld)
                        transaction.SetFieldValue("URN", purchaseInvoice.PostingReference.URN, true);
                    // URN and PostedDocumentTotal are written back onto the source row after
                    // posting, and only where the layout has those fields.
                    if (_tranHasPostedDocTotalFld)
                        transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchaseInvoice.GrossValue, true);
                }
            }
            catch (Exception e)
            {
                // The error is always logged. It is rethrown only for eRaiseException, so with the
                // other actions this header is skipped and the import continues.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_IMP_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eRaiseException:
                        throw;
                    case eTransformErrorAction.eContinueWithWarn:
                        break;
                    case eTransformErrorAction.eSilent:
                        break;
                }
            }
            finally
            {
                // Runs on success and failure. It returns the iterator to the header level if an
                // exception left it inside a child list, so the next Read continues with the next
                // header.
                DisposeObj(purchaseInvoice);
                DisposeObj(supplier);
                // Move back to the parent header line if we are not there already.      
                if (_iterator.Item().TransactionId != SAGE200_PL_INV_HDR)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Method to create an opening balance item
        /// </summary>
        /// <param name="transaction">the current transaction</param>
        private void CreateOpeningBalanceItem(Transaction transaction, CreateInstrumentTypeEnum instrumentType)
        {
            // This method has no catch. Any failure, including a missing or on-hold supplier,
            // reaches the catch in CreateEntry and follows the configured error action.
            PurchaseOpeningBalanceInstrument purchaseOpenInvoice = null;

            try
            {
                // Get the instrument we are going to fill in.
                ModuleFactory fact = PurchaseModuleFactory.Factory;
                purchaseOpenInvoice = fact.Fetch().CreateInstrument(instrumentType) as PurchaseOpeningBalanceInstrument;

                purchaseOpenInvoice.SuppressExceedsCreditLimitException = true;
                purchaseOpenInvoice.SuppressDiscountLessThanNetValueException = true;

                // Now validate or setup the various operations.
                string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
                Supplier supplier = _sageWrap.GetSupplierByRef(supplierRef);
                if (supplier == null)
                    throw new Sage.Accounting.Exceptions.SupplierNotFoundException(string.Format(Sage200Rsrc.PL_INVALID_SUPPLIER, supplierRef), null);

                if (supplier.OnHold)
                    throw new Sage.Accounting.Exceptions.Ex10555Exception(string.Format(Sage200Rsrc.PL_SUPPLIER_ON_HOLD, supplierRef), null);

                // Now we can set up the details.
                _sageWrap.SetField(purchaseOpenInvoice, "Supplier", supplier);
                _sageWrap.SetField(purchaseOpenInvoice, "InstrumentNo", transaction);
                _sageWrap.SetField(purchaseOpenInvoice, "SecondReferenceNo", transaction);
                _sageWrap.SetField(purchaseOpenInvoice, "InstrumentDate", transaction);

                // Same duplicate-reference rule as invoices: only a true value enables the check,
                // and a duplicate is still posted.
                if (_tranHasDupReference)
                {
                    bool checkDupReference = false;
                    bool.TryParse(transaction.GetValueNullReturn(FIELD_DUP_REFERENCE) as string, out checkDupReference);

                    if (checkDupReference)
                    {
                        try
                        {
                            purchaseOpenInvoice.ValidateReference(supplier, purchaseOpenInvoice.InstrumentNo, purchaseOpenInvoice.InstrumentDate);
                        }
                        catch (Ex10752Exception)
                        {
                            // DUP REF exception.  Not required.
                        }
                    }
                }

                SetExchangeRate(purchaseOpenInvoice, supplier, transaction);
                _sageWrap.SetField(purchaseOpenInvoice, "DueDate", transaction);
                _sageWrap.SetFieldDecimal(purchaseOpenInvoice, "DiscountPercent", transaction, 2);
                _sageWrap.SetField(purchaseOpenInvoice, "DiscountDays", transaction);
                _sageWrap.SetFieldDecimal(purchaseOpenInvoice, "DiscountValue", transaction, 2);
                // No tax, nominal or project lines are added, so the net value comes straight from
                // the header.
                _sageWrap.SetFieldDecimal(purchaseOpenInvoice, "NetValue", transaction, 2);

                purchaseOpenInvoice.Validate();
                // Update runs inside a database transaction that is committed only when Update
                // returns. An exception disposes the transaction before Commit is reached.
                using (PersistentObjectTransaction dbTran = new PersistentObjectTransaction())
                {
                    purchaseOpenInvoice.Update();
                    dbTran.Commit();
                }

                // The audit insert and write-back happen only after the commit.
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // Add back the URN field if authorised.
                if (_tranHasURNFld)
                    transaction.SetFieldValue("URN", purchaseOpenInvoice.PostingReference.URN, true);
                if (_tranHasPostedDocTotalFld)
                    transaction.SetFieldValue(FIELD_POSTED_DOC_TOTAL, purchaseOpenInvoice.GrossValue, true);
            }
            finally
            {
                DisposeObj(purchaseOpenInvoice);
            }
        }

        /// <summary>
        /// Method to set up the exchange rate
        /// </summary>
        /// <param name="purchaseInvoice"></param>
        /// <param name="supplier"></param>
        /// <param name="transaction"></param>
        private void SetExchangeRate(TradingInstrument purchaseInvoice, Supplier supplier, Transaction transaction)
        {
            // A rate is applied only when the field exists on the layout and is set on this row.
            // Otherwise the instrument keeps its default rates.
            if (_tranHasExchangeRate && transaction.IsFieldSet(FIELD_EXCHANGE_RATE))
            {
                object exchangeRate = transaction.GetValue(FIELD_EXCHANGE_RATE);
                CurrencyCoordinator coordinator = purchaseInvoice.CurrencyCoordinator;

                // A euro supplier supplies a "to" rate, and any other non-base currency supplies a
                // "from" rate. Both are rounded to 6 places. A base-currency supplier sets
                // neither, but the rates are still recalculated below.
                if (supplier.SupplierAccount.Currency.ThisIsEuroCurrency)
                    _sageWrap.SetFieldDecimal(coordinator, "DefinedCurrencyToRate", exchangeRate, 6);
                else if (!supplier.SupplierAccount.Currency.ThisIsBaseCurrency)
                    _sageWrap.SetFieldDecimal(coordinator, "DefinedCurrencyFromRate", exchangeRate, 6);
                // The recalculated rates are copied onto the document so that its base-currency
                // values use the supplied rate.
                purchaseInvoice.DocumentToBaseCurrencyRate.Copy(coordinator.CalculateCurrencyRates());
            }
        }

        /// <summary>
        /// Load and validate the detail entries.
        /// </summary>
        /// <param name="transaction">transaction being currently looked at</param>
         private void CreateDetailEntry(PurchaseNotificationInstrument    purchaseInvoice, 
                                       Transaction                       transaction,
                                       ref bool                          useFirstTaxLine)
        {
            NominalAnalysisItem nominalAnalysisItem = null;

	        // Call audit controller OnProcess to add a new audit row to the audit log
	        _sageWrap.AuditController.OnProcess(_transformId, transaction);

	        try
	        {
                // Add a new nominal analysis item
                if (purchaseInvoice.NominalAnalysisItems.Count == 0)
                    nominalAnalysisItem = purchaseInvoice.NominalAnalysisItems[0];
                else
                    nominalAnalysisItem = purchaseInvoice.NominalAnalysisItems.AddNew() as NominalAnalysisItem;

                // Each detail line becomes one nominal analysis item whose amount is added to the
                // document NetValue. For example, lines of 100.00 and 50.00 add 150.00.
                _sageWrap.SetField(nominalAnalysisItem, "NominalSpecification", _sageWrap.CreateNonimalSpec(transaction));
                _sageWrap.SetField(nominalAnalysisItem, "Narrative", transaction);
                _sageWrap.SetFieldDecimal(nominalAnalysisItem, "Amount", transaction, 2);
                _sageWrap.SetField(nominalAnalysisItem, "TransactionAnalysisCode", transaction);

                // Maintain a running total.
                purchaseInvoice.NetValue += nominalAnalysisItem.Amount;

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
        	}
            catch (Exception e)
	        {
		        _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_DTL_IMP_ERR);
                // Only eSilent skips a failed detail line. Both eRaiseException and
                // eContinueWithWarn rethrow, so the whole document fails and is logged again in
                // CreateEntry.
                switch (_errAction)
                {
                    case eTransformErrorAction.eRaiseException:
                        throw;
                    case eTransformErrorAction.eSilent:
                        break;
                    case eTransformErrorAction.eContinueWithWarn:
                        throw;
                }
	        }
        }

        /// <summary>
        /// Method to create the project specific costing details.  These
        /// exist as part of the nominal analysis items what we put in here
        /// are replicated back to the nominal analysis items.
        /// </summary>
        /// <param name="purchaseInvoice"></param>
        /// <param name="transaction"></param>
        private void CreateProjectDetail(PurchaseNotificationInstrument purchaseInvoice, Transaction transaction)
        {
            // Create a PC purchase invoice analysis coordinator.
            PCProjectPurchaseInvoiceAnalysisCoordinator purchaseInvoiceAnalysis = PCProjectPurchaseInvoiceAnalysisCoordinatorFactory.Factory.CreateNew(purchaseInvoice);
            // Each project line gets its own analysis coordinator, headed with the document's
            // InstrumentNo, so InstrumentNo must already be set.
            purchaseInvoiceAnalysis.UseDetails = true;
            purchaseInvoiceAnalysis.TransactionAnalysisHeading = purchaseInvoice.InstrumentNo;

            PCProjectCostAnalysisItem projectAnalysisItem = purchaseInvoiceAnalysis.ProjectAnalysisItems.AddNew() as PCProjectCostAnalysisItem;

            PCProjectItem project = PCProjectFactory.Factory.Fetch(transaction.GetValue("Project").ToString());
            PCCostItem costItem = PCCostItemFactory.Factory.FetchWithCode(transaction.GetValue("ProjectItem").ToString());

            PCProjectCostItems projectCostItems = PCProjectCostItemsFactory.Factory.CreateNew();

            // Links the project cost item whose cost item matches and whose project code equals
            // the row's project. If none matches, Project and ProjectCostItem stay unset.
            projectCostItems.Query.Filters.Add(new Filter("PCCostItemID", costItem.PCCostItemID));
            projectCostItems.Find();
            foreach (PCProjectCostItem projectCost in projectCostItems)
            {
                if (projectCost.GetProject().Code == project.Code)
                {
                    projectAnalysisItem.Project = (PCProject)project;
                    projectAnalysisItem.ProjectCostItem = projectCost;
                    break;
                }
            }

            // The nominal defaults to the cost item's expense nominal and is replaced only when
            // the row gives a non-empty NominalAccount.
            projectAnalysisItem.NominalSpecification = costItem.DefaultExpenseNominalCode;

            var nominalAccount = transaction.GetValueNullReturn("NominalAccount") as string;
            if (!string.IsNullOrEmpty(nominalAccount))
            {
                projectAnalysisItem.NominalSpecification = _sageWrap.CreateNonimalSpec(transaction);
            }
            _sageWrap.SetTaxCode(transaction, "TaxCode", projectAnalysisItem, "TaxCode");

            _sageWrap.SetField(projectAnalysisItem, "Quantity", transaction);
            // When the row has no narrative, a default is built from the supplier reference,
            // project code and cost item code, for example "PI / S001 / P100 / LAB".
            _sageWrap.SetFieldDefaultValue(projectAnalysisItem, "Narrative", 
                                   transaction, 
                                   string.Format("PI / {0} / {1} / {2}", purchaseInvoice.Supplier.Reference, project.Code, costItem.Code));
            _sageWrap.SetFieldDecimal(projectAnalysisItem, "GoodsValue", transaction, 2);
            _sageWrap.SetFieldDecimal(projectAnalysisItem, "DiscountAmount", transaction, 2);
            _sageWrap.SetFieldDecimal(projectAnalysisItem, "TaxAmount", transaction, 2);
            _sageWrap.SetFieldDecimal(projectAnalysisItem, "ChargeRate", transaction, 2);
            _sageWrap.SetFieldDecimal(projectAnalysisItem, "ValueToBill", transaction, 2);

            // Maintain a running total.
            purchaseInvoice.NetValue += projectAnalysisItem.GoodsValue;

            // Set the default nominal analysis item amount to 0 as it needs to be supplied otherwise no tax is recalculated 
            purchaseInvoice.NominalAnalysisItems[0].Amount = 0;

            // This method has no catch. A failing project line is not logged on its own and fails
            // the whole document.
            projectAnalysisItem.Validate();
        }

        /// <summary>
        /// Method to load and validate the tax entries
        /// </summary>
        /// <param name="transaction">Current record</param>
        private void CreateTaxDetail(PurchaseNotificationInstrument purchaseInvoice,
                                     Transaction                    transaction,
                                     Supplier                       supplier,
                                     ref bool                       useFirstTaxLine,
                                     bool                           isInlineTax,
                                     string                         amountField)
        {
            // Set when the tax item is taken fresh, either the default first line or a new one. In
            // that case amounts are assigned rather than added and the tax code is set.
            bool addItem = false;

            // Call audit controller OnProcess to add a new audit row to the audit log
            _sageWrap.AuditController.OnProcess(_transformId, transaction);

            TaxAnalysisItem taxItem = null;
      
            try
            {
                // If we are to use the first tax line and there is one available, then
                // we should use that.
                if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
                {
                    // Reuses the instrument's single default tax line so it is not left behind as
                    // an extra zero line.
                    taxItem = purchaseInvoice.TaxAnalysisItems[0];
                    addItem = true;
                }
                else
                {
                    // If this is not an inline analysis line, then just add
                    // the transaction item.
                    if (!isInlineTax)
                    {
                        // An explicit tax line always gets its own item, even when another item
                        // has the same tax code.
                        taxItem = purchaseInvoice.TaxAnalysisItems.AddNew() as TaxAnalysisItem;
                        addItem = true;
                    }
                    else
                    {
                        // This is an inline analysis line.  If we don't have a TaxCode defined, the default one will be used.
                        var taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                        // With no TaxCode on the row, the supplier's default tax code is used to
                        // find a matching item.
                        if (string.IsNullOrEmpty(taxCode))
                        {
                            taxCode = supplier.DefaultTaxCode.Code.ToString();
                        }
                        int taxCodeValue = Converter.ConvertTo<int>(taxCode);

                        // Try to locate the tax code line - could be several tax codes defined.
                        for (int tranIndex = 0; tranIndex < purchaseInvoice.TaxAnalysisItems.Count; tranIndex++)
                        {
                            // Inline lines with the same tax code are merged into one item, and
                            // only the first matching item is used.
                            if (purchaseInvoice.TaxAnalysisItems[tranIndex].TaxCode.Code == taxCodeValue)
                            {
                                taxItem = purchaseInvoice.TaxAnalysisItems[tranIndex];
                                break;
                            }
                        }
                        if (taxItem == null)
                        {
                            taxItem = purchaseInvoice.TaxAnalysisItems.AddNew() as TaxAnalysisItem;
                            addItem = true;
                        }
                    }
                }

                // Only a fresh item receives a tax code. A merged item keeps the code it already
                // has.
                if (addItem)
                {
                    var taxCode = transaction.GetValueNullReturn("TaxCode") as string;
                    if (string.IsNullOrEmpty(taxCode))
                    {
                        taxItem.TaxCode = supplier.DefaultTaxCode;
                    }
                    else
                    {
                        _sageWrap.SetTaxCode(transaction, "TaxCode", taxItem, "TaxCode");
                    }
                }

                if (isInlineTax)
                {
                    // Setting Goods or DiscountAmount makes Sage200 recalculate TaxAmount. The
                    // value held before that change is kept so a merged item can be put back to
                    // it.
                    decimal originalTaxAmount = taxItem.TaxAmount; // Saving up original Tax Item Tax Amount
                    bool isCalculatingTaxAmount = false;

                    if (transaction.HasField(amountField) && transaction.IsFieldSet(amountField))
                    {
                        decimal lineAmount = transaction.GetValue<decimal>(amountField);

                        if (addItem)
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "Goods", lineAmount, 2);
                        }
                        else
                        {
                            // Merging adds to the existing values. For example, an item with Goods
                            // 100.00 and TaxAmount 20.00, merged with a line of amount 50.00 and
                            // TaxAmount 10.00, ends with Goods 150.00. Its TaxAmount is put back
                            // to 20.00 and then becomes 30.00.
                            _sageWrap.SetFieldDecimal(taxItem, "Goods", taxItem.Goods + lineAmount, 2);
                        }
                        isCalculatingTaxAmount = true; // Flag that will indicate that Tax Amount for TaxItem record needs recalculation
                    }
                    if (transaction.HasField("DiscountAmount") && transaction.IsFieldSet("DiscountAmount"))
                    {
                        if (addItem)
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", transaction, 2);
                        }
                        else
                        {
                            _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", taxItem.DiscountAmount + transaction.GetValue<decimal>("DiscountAmount"), 2);
                        }
                        isCalculatingTaxAmount = true; // Flag that will indicate that Tax Amount for TaxItem record needs recalculation
                    }
                    // If we are calculating the tax amount for the TaxItem record, we need to ensure that only existing Tax Amount remains as it "will be automatically recalculated by Sage200 and set and does not match with the Discount Amount saved in TaxItem record"
                    if ((!addItem) && (isCalculatingTaxAmount))
                    {
                       // Only merged items are restored. A fresh item keeps the recalculated tax
                       // unless the row supplies TaxAmount below.
                       _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", Convert.ToDecimal(originalTaxAmount), 2);
                    }

                    if (transaction.HasField("TaxAmount") && transaction.IsFieldSet("TaxAmount"))
                    {
                        if (addItem)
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
                     // Explicit tax lines take all three values from the row as given, rounded to
                     // 2 places.
                     _sageWrap.SetFieldDecimal(taxItem, "Goods", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxItem, "DiscountAmount", transaction, 2);
                    _sageWrap.SetFieldDecimal(taxItem, "TaxAmount", transaction, 2);
                }

                // Once the single default line has been used, the flag is cleared so that later
                // lines add or merge instead of overwriting it.
                if (useFirstTaxLine && purchaseInvoice.TaxAnalysisItems.Count == 1)
                    useFirstTaxLine = false;

                _sageWrap.AuditController.OnInsert(_transformId, transaction);
            }
            catch (Exception e)
            {
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PL_INV_TAX_DTL_IMP_ERR);
                // As with detail lines, only eSilent skips a failed tax line. The other actions
                // fail the whole document.
                switch (_errAction)
                {
                    case eTransformErrorAction.eRaiseException:
                        throw;
                    case eTransformErrorAction.eSilent:
                        break;
                    case eTransformErrorAction.eContinueWithWarn:
                        throw;
                }
            }
        }

        /// <summary>
        /// Get the type of instrument to create from the data.
        /// </summary>
        /// <param name="transaction">transaction source</param>
        /// <returns></returns>
        private CreateInstrumentTypeEnum GetInstrumentType(Transaction transaction)
        {
            // A null or missing value fails TryParse and reaches the default case, which throws.
            string instrumentType = transaction.GetValueNullReturn(FIELD_INSTRUMENT_TYPE) as string;

            int instrumentTypeValue = 0;
            CreateInstrumentTypeEnum purchaseInstrType = 0;
            // A numeric value must be a defined enum value and one of the four purchase invoice or
            // credit types.
            if (int.TryParse(instrumentType, out instrumentTypeValue))
            {
                if (Enum.IsDefined(typeof(CreateInstrumentTypeEnum), instrumentTypeValue))
                {
                    purchaseInstrType = (CreateInstrumentTypeEnum)instrumentTypeValue;

                    if (!(purchaseInstrType == CreateInstrumentTypeEnum.PurchaseInvoice ||
                          purchaseInstrType == CreateInstrumentTypeEnum.PurchaseCredit  ||
                          purchaseInstrType == CreateInstrumentTypeEnum.OpeningBalancePurchaseInvoice ||
                          purchaseInstrType == CreateInstrumentTypeEnum.OpeningBalancePurchaseCredit))
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
                    }
                }
            }
            else
            {
                // Text codes must match exactly, including upper case.
                switch (instrumentType)
                {
                    case INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.PurchaseInvoice;
                    case CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.PurchaseCredit;
                    case OPEN_BAL_INVOICE_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalancePurchaseInvoice;
                    case OPEN_BAL_CREDIT_TEXT_INSTR_TYPE:
                        return CreateInstrumentTypeEnum.OpeningBalancePurchaseCredit;
                    default:
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.INVALID_INSTRUMENT_TYPE, instrumentType));
                }
            }

            return purchaseInstrType;
        }

        /// <summary>
        /// Cache the fields to avoid calling the HasField method too many times.
        /// </summary>
        /// <param name="transaction">the current transaction</param>
        private void CacheTransactionFields(Transaction transaction)
        {
            // Read once from the first header so the per-row code does not call HasField again for
            // each document.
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
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region IDisposable Implementation
        /// <summary>
        /// Destructor
        /// </summary>
        ~PLInvoice()
        {
            // Called from the finalizer, so only unmanaged clean-up may happen here. The wrapper
            // is left to its own finalizer.
            Dispose(false);
        }        
        /// <summary>
        /// Dispose this instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to call for the specific implementation.
        /// </summary>
        /// <param name="disposing">Flag indication whether called from Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposing the importer also disposes the Sage200APIWrapper received in
                // Initialise, so the caller must not use that wrapper afterwards.
                DisposeObj(_sageWrap);
            }
        }
        #endregion
    }
}
