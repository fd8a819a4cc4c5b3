/*
 * Lets import transactions be written onto Sage 200 accounting objects, and finds the Sage records
 * they refer to. The lookup methods clear and refill a Sage collection's filters, run Find, and
 * then return the first match, return null, or throw, depending on the method. The setter methods
 * read a transaction field, check that it is set and not an ArrayList, convert it to the target
 * property's type, and write it through a PropertyAccessorCache, tracing each write via the audit
 * controller. While a transaction-based setter runs, _currentTran holds its transaction, so that
 * SageObjectSet_Validated can log validation warnings against it. Collections that are created
 * lazily are reused across calls and released in Dispose.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.InteropThunk;
using Transaction = Pelrobex.Data.Transform.InteropThunk.Transaction;
using TransactionIterator = Pelrobex.Data.Transform.InteropThunk.TransactionIterator;
using Pelrobex.Utils;
using Pelrobex.Utils.Reflection;
using Sage.Accounting.Common;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.PersistentObjects;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TaxModule;
using Sage.Common.Data;
using Sage.Common.DataAccess;
using Sage.Common.Exceptions;
using Sage.ObjectStore;
using Application = Sage.Accounting.Application;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// The Sage 200 API Wrapper - Endeavours to provide definitions of Sage API calls that can be consumed within
    /// the 64Bit .NET environment.
    /// </summary>
    internal class Sage200APIWrapper : IDisposable
    {
        /// <summary>
        /// Poll interval, in milliseconds, that RunAsyncProcess sleeps between progress checks.
        /// </summary>
        private const int ASYNC_TASK_WAIT_MS = 300;
        /// <summary>
        /// Separates the account, cost centre and department segments of a nominal string, as in
        /// "4000-CC1-D2".
        /// </summary>
        private const char NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR = '-';

        /// <summary>Decimal places of monetary amounts (SetFieldDecimal's default).</summary>
        public const int DP_ACCOUNTS_MONETARY_QTY = 2;

        /// <summary>
        /// Reflection-based property reader and writer used for every get, set and type query on
        /// Sage objects in this class.
        /// </summary>
        private readonly PropertyAccessorCache          _accessorCache;
        private readonly AnalysisCodeHelper             _analysisHelper;
        private readonly Application                    _application;
        /// <summary>
        /// Receives traces, warnings and error entries; every message sent to it is tagged with
        /// _transformId.
        /// </summary>
        private readonly TransformAuditThunker          _auditController;
        /// <summary>
        /// Captured once in the constructor from the core financial currency, so it does not follow
        /// later changes made while the wrapper lives.
        /// </summary>
        private readonly string                         _baseCurrencyCode;
        private readonly string                         _transformId;

        /// <summary>
        /// Created on first use and reused by later lookups; each lookup clears and replaces the
        /// filters before Find, so no earlier query's filter carries over.
        /// </summary>
        private CountryCodes                            _countries;
        private Sage.Accounting.SalesLedger.Customers   _customers;
        private StockItems                              _stockItems;
        private Suppliers                               _suppliers;
        private TaxCodes                                _taxCodes;

        //not owned
        private Transaction _currentTran;

        /// <summary>
        /// Reads the core currency's ISO code straight away, so Sage currency data must be
        /// reachable when the wrapper is built; the debug flag is only passed on to the accessor
        /// cache.
        /// </summary>
        public Sage200APIWrapper(Application application, string transformId, TransformAuditThunker auditController, bool debug)
        {
            this._transformId    = transformId;
            this._accessorCache  = new PropertyAccessorCache(debug);
            this._application    = application;
            this._baseCurrencyCode = FinancialCurrency.CoreCurrency.CurrencyISOCode.Code;
            this._analysisHelper = new AnalysisCodeHelper();
            this._auditController = auditController;
        }

        public String BaseCurrency
        {
            get
            {
                return _baseCurrencyCode;
            }
        }

        public TransformAuditThunker AuditController
        {
            get
            {
                return _auditController;
            }
        }

        #region Object API fetch methods

        /// <summary>
        /// Application global - provides access to core comman functionality as well as Factory references
        /// </summary>
        public Application Application
        {
            get
            {
                return _application;
            }
        }

        public string ActiveUserName
        {
            get
            {
                // Reads the static Sage Application members, not the _application instance held by
                // this wrapper.
                return Sage.Accounting.Application.ActiveUserName;
            }
        }

        public int ActiveUserNumber
        {
            get
            {
                return Sage.Accounting.Application.ActiveUserNumber;
            }
        }

        /// <summary>
        /// Method that uses Factory API to lookup the bank treated non-static for the ObjectStore object queries
        /// </summary>
        /// <param name="reference"></param>
        /// <returns></returns>
        public Bank GetBankByReference(string reference)
        {
            // A null or empty reference returns null, whereas a reference that is given but not
            // found throws.
            if (string.IsNullOrEmpty(reference))
            {
                return null;
            }

            //use factory objects to retrieve the bank account object
            var banks = BanksFactory.Factory.CreateNew() as Banks;
            // A new Banks collection is made on every call, unlike the cached customer and
            // supplier collections.
            banks.Query.Filters.Clear();
            banks.Query.Filters.Add(new Filter("Reference", FilterOperator.Equal, reference));
            banks.Find();
            // Exactly one match is required; both no match and duplicate matches raise
            // BankNotFoundException with the same "not defined" message.
            if (banks.Count != 1)
            {
                throw new BankNotFoundException(string.Format("Bank [{0}] not defined.", reference), (Exception)null);
            }

            return banks.First;
        }

        /// <summary>
        /// Retrieve the currency associated with the currency ISO code, that is not part of Sage's static environment, being access from a 64 bit environment.
        /// </summary>
        public FinancialCurrency GetCurrencyByCode(string currency)
        {
            // Null or empty input returns null without querying.
            if (string.IsNullOrEmpty(currency))
            {
                return null;
            }

            // Two-step lookup: the ISO code record first, then the financial currency linked to
            // that record; an unknown ISO code throws Ex10275Exception wrapping a plain exception
            // that carries the message.
            var isoCurrency = CurrencyISOCodeFactory.Factory.Fetch(currency);
            if (isoCurrency != null)
            {
                return FinancialCurrencyFactory.Factory.FetchByISOCode(isoCurrency);
            }

            throw new Ex10275Exception(new Exception(string.Format("Currency [{0}] is not defined.", currency)));
        }

        public CountryCode GetCountryByCode(string countryCode)
        {
            if (string.IsNullOrEmpty(countryCode))
            {
                return null;
            }

            // Created on first call and reused afterwards.
            if (null == _countries)
            {
                _countries = CountryCodesFactory.Factory.CreateNew() as CountryCodes;
            }

            // There is no count check here; First is returned directly, unlike the customer and
            // supplier lookups, which test Count first.
            Filters filters = this._countries.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Code", countryCode));
            _countries.Find(); 

            return _countries.First;
        }

        public TaxCode GetTaxCodeById(int id)
        {
            // The id is narrowed to short before the fetch, so callers must pass a value that fits
            // in a short.
            return TaxCodeFactory.Factory.FetchTaxCodeWithCode((short)id);
        }

        /// <summary>
        /// Method to set the tax code based on the tax code id
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="sageObject"></param>
        public void SetTaxCode(Transaction transaction, string fieldName, object sageObject, string sageFieldName)
        {
            // The tax code collection is created once and shared by every SetTaxCode call.
            if (_taxCodes == null)
            {
                _taxCodes = TaxCodesFactory.Factory.CreateNew() as TaxCodes;
            }

            // When the transaction field and the Sage property share a name, the shorter overload
            // writes the matched TaxCode to that property; otherwise the longer one reads
            // transaction field fieldName and writes the TaxCode to sageFieldName. Both query on
            // "Code" with throwErrorOnNullValue false, so an empty field clears the property
            // instead of throwing.
            if (fieldName == sageFieldName)
            {
                SetFieldForeignKeyObject(transaction, fieldName, sageObject, _taxCodes, "Code", false);
            }
            else
            {
                SetFieldForeignKeyObject(transaction, fieldName, sageFieldName, sageObject, _taxCodes, null, "Code", false);
            }
        }

        public Customer GetCustomerByRef(string custCode)
        {
            if (string.IsNullOrEmpty(custCode))
            {
                return null;
            }

            if (_customers == null)
            {
                // Created on first call; later calls reuse it with fresh filters.
                _customers = CustomersFactory.Factory.CreateNew() as Customers;
            }

            Filters filters = this._customers.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Reference", custCode));
            _customers.Find();
            // No match returns null, so callers must handle a missing customer themselves.
            if (this._customers.Count > 0)
            {
                return this._customers.First;
            }
            else return null;
        }

        public Supplier GetSupplierByRef(string supplierCode)
        {
            if (string.IsNullOrEmpty(supplierCode))
            {
                return null;
            }

            if (this._suppliers == null)
            {
                this._suppliers = SuppliersFactory.Factory.CreateNew() as Suppliers;
            }
            
            Filters filters = this._suppliers.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Reference", supplierCode));
            _suppliers.Find();
            // Same pattern as customers: a null or empty code returns null, and no match also
            // returns null.
            if (this._suppliers.Count > 0)
            {
                return this._suppliers.First;
            }
            else return null;
        }

        public StockItem GetStockItemByCode(string itemCode)
        {
            // Built with the StockItems constructor rather than a factory, and kept for reuse.
            if (null == _stockItems)
            {
                _stockItems = new StockItems();
            }

            Filters filters = this._stockItems.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Code", itemCode));
            _stockItems.Find();

            // Unlike the customer and supplier lookups, a missing stock item throws a
            // Sage200ImportException naming the code, and no null check is made on itemCode before
            // filtering.
            if (_stockItems.Count > 0)
            {
                return this._stockItems.First;
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.STOCK_ITEM_INVALID_CODE, itemCode));
            }
        }

        public PCProjectItem GetProjectByCode(string projectCode)
        {
            // A null fetch result is passed to ExceptionExtensions.Check as a false condition,
            // together with the code used in the message.
            PCProjectItem project  = PCProjectFactory.Factory.Fetch(projectCode);
            ExceptionExtensions.Check<Sage200ImportException>(project != null, Sage200Rsrc.PC_PROJ_CODE_INVALID, projectCode);
            return project;
        }

        public PCCostItem GetProjectItemByCode(string projectItem)
        {
            // Same check pattern as GetProjectByCode, using the cost item message.
            PCCostItem item = PCCostItemFactory.Factory.FetchWithCode(projectItem);
            ExceptionExtensions.Check<Sage200ImportException>(item != null, Sage200Rsrc.PC_PROJ_ITEM_CODE_INVALID, projectItem);
            return item;
        }

        /// <summary>
        /// Finds the stock item's record in one warehouse. It takes the warehouse name from the
        /// transaction's "Warehouse" field, falls back to defaultWarehouse, filters on item and
        /// warehouse name, and returns the first view, or null when the item is not held in that
        /// warehouse.
        /// </summary>
        public WarehouseStockItemView GetStockItemView(Transaction transaction, string defaultWarehouse, StockItem stockItem)
        {
            //Take into account that an item may not exist in the selected warehouse
            WarehouseStockItemViews views = new WarehouseStockItemViews();
            // The as-cast gives null for a missing or non-string value, which then falls back to
            // defaultWarehouse.
            string name = transaction.GetFieldValues("Warehouse") as string;
            if (string.IsNullOrEmpty(name))
            {
                name = defaultWarehouse;
            }

            Filters filters = views.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", stockItem.Item));
            filters.Add(new Filter("WarehouseName", name));
            views.Find();

            // The loop returns on its first element, so only the first matching view is used.
            foreach (WarehouseStockItemView view in views)
            {
                return view;
            }

            return null;
        }

        /// <summary>
        /// Builds a nominal specification from the transaction's NominalAccount. For example,
        /// "4000-CC1" gives account 4000, cost centre CC1 and an empty department; "4000" alone
        /// takes cost centre and department from CostCentreCode and DepartmentCode; "4000-A-B-C"
        /// has four segments and throws FormatException.
        /// </summary>
        public NominalSpecification CreateNonimalSpec(Transaction transaction)
        {
            string costCentre = string.Empty;
            string department = string.Empty;
            string account    = (string)transaction.GetValueNullReturn("NominalAccount");

            //Cannot contnue if this is null or not set
            if (string.IsNullOrEmpty(account))
            {
                // A missing or empty NominalAccount field stops the build with ArgumentException.
                throw new ArgumentException(Sage200Rsrc.NOM_ACCT_NO_ACCT_FLD);
            }

            string[] accountSplit = account.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);

            int upper = accountSplit.Length;
            if ((upper < 1) || (upper > 3))
            {
                throw new FormatException(string.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, account));
            }

            account = accountSplit[0];

            // Segments written in the string take precedence; the separate transaction fields are
            // read only when the string has a single segment, so with "4000-CC1" any
            // DepartmentCode field is ignored and the department stays empty.
            if (upper > 1)
            {
                costCentre = accountSplit[1];
                if (upper > 2)
                {
                    department = accountSplit[2];
                }
            }
            else
            {
                //if the transaction values are set then add to spec. if they are set in the nominal string then don't override.
                costCentre = (string)transaction.GetValueNullReturn("CostCentreCode") ?? string.Empty;
                department = (string)transaction.GetValueNullReturn("DepartmentCode") ?? string.Empty;
            }

            return this.CreateNonimalSpec(account, costCentre, department);
        }

        /// <summary>
        /// String-only variant: null or empty input returns null, and missing segments become empty
        /// strings because there is no transaction to fall back on.
        /// </summary>
        public NominalSpecification CreateNonimalSpec(string nominalCode)
        {
            if (!string.IsNullOrEmpty(nominalCode))
            {
                string account = string.Empty;
                string costCentre = string.Empty;
                string department = string.Empty;
                string[] accountSplit = nominalCode.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);

                int upper = accountSplit.Length;
                if ((upper < 1) || (upper > 3))
                {
                    throw new FormatException(string.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, nominalCode));
                }

                account = accountSplit[0];

                if (upper > 1)
                {
                    costCentre = accountSplit[1];
                    if (upper > 2)
                    {
                        department = accountSplit[2];
                    }
                }

                return this.CreateNonimalSpec(account, costCentre, department);
            }
            else return null;
        }

        /// <summary>
        /// All three builders end here; whether the account, cost centre and department exist is
        /// decided by the Sage nominal module.
        /// </summary>
        public NominalSpecification CreateNonimalSpec(string account, string costCentre, string department)
        {
            return NominalModuleFactory.Factory.Fetch().CreateNominalSpecification(account, costCentre, department);
        }

        /// <summary>
        /// Copies the twelve spare fields; each is written only when the transaction holds a set,
        /// single value for it. The numbers are rounded to 5 places, so 1.234567 becomes 1.23457.
        /// </summary>
        public void SetSpareFields(object sageObject, Transaction transaction)
        {
            SetField(sageObject, "SpareBit1", transaction);
            SetField(sageObject, "SpareBit2", transaction);
            SetField(sageObject, "SpareBit3", transaction);
            SetField(sageObject, "SpareDate1", transaction);
            SetField(sageObject, "SpareDate2", transaction);
            SetField(sageObject, "SpareDate3", transaction);
            SetFieldDecimal(sageObject, "SpareNumber1", transaction, 5);
            SetFieldDecimal(sageObject, "SpareNumber2", transaction, 5);
            SetFieldDecimal(sageObject, "SpareNumber3", transaction, 5);
            SetField(sageObject, "SpareText1", transaction);
            SetField(sageObject, "SpareText2", transaction);
            SetField(sageObject, "SpareText3", transaction);
        }

        /// <summary>
        /// Method to set deafult analysis codes for transactions that can have analysis codes set.
        /// </summary>
        /// <param name="analysisCodeType"></param>
        /// <param name="sageObject"></param>
        public void SetAnalysisFields(Transaction transaction, Type analysisCodeType, IAnalysisCodedEntity sageObject)
        {
            // Delegates to the shared analysis helper, which is created once in the constructor.
            this._analysisHelper.SetAnalysisCodes(transaction, analysisCodeType, sageObject);   
        }
        
        public void Transaction_Warnings(object businessObject, WarningArgs args) 
        { 
            // Only writes the failure reason to the console; nothing reaches the audit controller.
            Console.WriteLine(args.ExceptionFailureIndicator.FailureReason); 
        }

        /// <summary>
        /// Handles validation on Sage objects. An exception with Exception severity is logged as a
        /// warning against _currentTran, when one is active, and then suppressed so that the
        /// property set does not throw. Other severities pass through untouched.
        /// </summary>
        public void SageObjectSet_Validated(object sender, ValidatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Severity == ValidationSeverity.Exception)
                {
                    // _currentTran is non-null only while one of the transaction-based setters
                    // below is running, since they set it and clear it in finally.
                    if (_currentTran != null)
                    {
                         GenerateLogEntry(AuditEventType.eEventWarning, _currentTran, e.Exception, string.Empty);
                    }

                    // Suppression happens even when no transaction is active, so outside a setter
                    // the exception is dropped without any log entry.
                    e.SuppressException = true;
                }
            }
        }

        #endregion

        #region Tran API - set Sage object based on Tran object

        /// <summary>
        /// Method to "Set" a Sage object's property value based on the Transaction field name.
        /// </summary>
        /// <param name="sageObject"> Sage object that is going to have a property value set into it.</param>
        /// <param name="fieldName">
        /// Transaction Field name and Sage object property name that is being set. By using the same "Name" for both the property and transaction field value
        /// searching with reflection will find any one in these objects rather than the specific object.
        /// </param>
        /// <param name="transaction"></param>
        public void SetField(object sageObject, string fieldName, Transaction transaction)
        {
            // The finally block clears _currentTran even when conversion or the property set
            // throws, so a later validation event is not logged against a transaction that has
            // already finished.
            try
            {
                _currentTran = transaction;
                if (CanFieldBeSet(transaction, fieldName))
                {
                    // The object-value overload does the type conversion, the trace and the write.
                    SetField(sageObject, fieldName, transaction.GetFieldValues(fieldName));
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// Method to "Set" a Sage object's property value based on the Transaction field name.
        /// </summary>
        /// <param name="sageObject"> Sage object that is going to have a property value set into it.</param>
        /// <param name="fieldName"> Sage object property name that is being set as opposed to the transaction field.
        ///                        The attribyte source will however be taken from the disable transaction field.</param>
        /// <param name="transaction"></param>
        /// <param name="tranFieldName">Transaction Field Name for the underlying value to be sets</param>
        public void SetField(object sageObject, string fieldName, Transaction transaction, string tranFieldName)
        {
            try
            {
                _currentTran = transaction;
                // Checks and reads tranFieldName, but writes to the property named fieldName.
                if (CanFieldBeSet(transaction, tranFieldName))
                {
                    SetField(sageObject, fieldName, transaction.GetFieldValues(tranFieldName));
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        public void SetFieldDefaultValue(object sageObject, string fieldName, Transaction transaction, object defaultValue)
        {
            try
            {
                _currentTran = transaction;
                // defaultValue is used when the field is missing, unset or a list; a null default
                // leads to no write at all, because the value overload skips null.
                object value = CanFieldBeSet(transaction, fieldName) ? transaction.GetFieldValues(fieldName) : defaultValue;
                SetField(sageObject, fieldName, value);
            }
            finally
            {
                _currentTran = null;
            }
        }

        public void SetField(object sageObject, string fieldName, object value)
        {
            // Null and ArrayList values are skipped silently, so this overload never clears a
            // property.
            if (value != null)
            {
                if (!(value is ArrayList))
                {
                    // Converts to the property's declared type; for example the string "42" on an
                    // int property becomes 42 through Convert.ToInt32.
                    object castedValue = CastValueToCorrectType(sageObject, fieldName, value);
                    _auditController.WriteTrace(_transformId, string.Format("SetField - SageObject - {0} Field - {1} Value - {2}", sageObject.GetType().Name, fieldName, castedValue));
                    // The trace is written before the set, so it appears even if the set then
                    // throws.
                    _accessorCache.SetProperty(sageObject, fieldName, castedValue);
                }
            }
        }

        public void SetFieldDecimal(object sageObject, string fieldName, Transaction transaction, int decimalPlaces = DP_ACCOUNTS_MONETARY_QTY)
        {
            try
            {
                _currentTran = transaction;

                if (CanFieldBeSet(transaction, fieldName))
                {
                    // Convert.ToDecimal reads strings in the current culture, and Math.Round uses
                    // banker's rounding by default, so at 2 places 2.345 becomes 2.34 and 2.355
                    // becomes 2.36.
                    decimal value = Math.Round(Convert.ToDecimal(transaction.GetFieldValues(fieldName)), decimalPlaces);
                    _auditController.WriteTrace(_transformId, string.Format("SetFieldDecimal - SageObject - {0} Field - {1} Value - {2}", sageObject.GetType().Name, fieldName, value));
                    _accessorCache.SetProperty(sageObject, fieldName, value);
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// Object-value variant: it writes no trace and does not set _currentTran, so validation
        /// warnings raised here are not logged against a transaction; null is skipped.
        /// </summary>
        public void SetFieldDecimal(object sageObject, string fieldName, object value, int decimalPlaces = DP_ACCOUNTS_MONETARY_QTY)
        {
            if (value != null)
            {
                decimal converted = Math.Round(Convert.ToDecimal(value), decimalPlaces);
                _accessorCache.SetProperty(sageObject, fieldName, converted);
            }
        }
        #endregion

        #region PO Lookup

        /// <summary>
        /// Looks up a record using the value of the given transaction field.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="localFieldId"></param>
        /// <param name="foreignReference"></param>
        /// <param name="foreignQueryField"></param>
        /// <returns></returns>
        public object QueryLookupTable(Transaction transaction, string localFieldId, PersistentObjectCollection foreignReference, string foreignQueryField)
        {
            // Returns null when the field is unset or its value is empty or not a string; only a
            // non-empty string reaches the query, which throws when nothing matches.
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetFieldValues(localFieldId) as string;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    return this.QueryLookupTable(filterValue, foreignReference, foreignQueryField);
                }
            }

            return null;
        }

        /// <summary>
        /// Replaces any filters already on the passed collection and returns the first of possibly
        /// several matches; zero matches throws a message naming the collection type, the query
        /// field and the value.
        /// </summary>
        public object QueryLookupTable(string filterValue, PersistentObjectCollection foreignReference, string foreignQueryField)
        {
            //get the data
            Filters filters = foreignReference.Query.Filters;
            filters.Clear();
            filters.Add(new Filter(foreignQueryField, filterValue));
            foreignReference.Find();

            if (foreignReference.Count == 0)
            {
                //Generate a meaningful error
                throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_LOOKUP_ERR,
                                                               foreignReference.GetType().Name,
                                                               foreignQueryField,
                                                               filterValue));
            }

            return foreignReference.First;
        }

        /// <summary>
        /// Resolves a reference field. The transaction value is queried on foreignQueryField and
        /// the first match is written to the property with the same name as the transaction field.
        /// An unset field does nothing; an empty one throws when throwErrorOnNullValue is set and
        /// otherwise clears the property to null.
        /// </summary>
        public void SetFieldForeignKeyObject(Transaction transaction, string localFieldId, object localObject, PersistentObjectCollection foreignReference, string foreignQueryField, bool throwErrorOnNullValue = false)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetFieldValues(localFieldId) as string;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    //get the data
                    Filters filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, filterValue));
                    foreignReference.Find();

                    if (foreignReference.Count == 0)
                    {
                        //Generate a meaningful error
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    //Apply the first found and let the garbage collector dispose of the foreignReference magically
                    _accessorCache.SetProperty(localObject, localFieldId, foreignReference.First);
                }
                else
                {
                    // filterValue is null or empty here, so the error message shows a blank value.
                    if (throwErrorOnNullValue)
                    {
                        //Indication that this is a problem.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        /// <summary>
        /// Like the previous overload, but the target property name is separate from the
        /// transaction field, and the value written can be one property of the match rather than
        /// the match itself.
        /// </summary>
        public void SetFieldForeignKeyObject(Transaction transaction, string localFieldId, string localObjPropId, object localObject, PersistentObjectCollection foreignReference, string foreignObjPropId, string foreignQueryField, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetFieldValues(localFieldId) as string;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    //get the data
                    Filters filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, filterValue));
                    foreignReference.Find();

                    if (foreignReference.Count == 0)
                    {
                        //Generate a meaningful error
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    //Apply the first found and let the garbage collector dispose of the foreignReference magically
                    if (!string.IsNullOrEmpty(foreignObjPropId))
                    {
                        // For example, with foreignObjPropId "Code" the matched record's Code is
                        // copied into localObjPropId; a null or empty foreignObjPropId writes the
                        // whole record.
                        _accessorCache.SetProperty(localObject, localObjPropId, _accessorCache.GetProperty(foreignReference.First, foreignObjPropId));
                    }
                    else
                    {
                        _accessorCache.SetProperty(localObject, localObjPropId, foreignReference.First);
                    }
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        //Indication that this is a problem.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    _accessorCache.SetProperty(localObject, localObjPropId, null);
                }
            }
        }

        /// <summary>
        /// Resolves through a factory rather than a query: the public instance Fetch(string) on the
        /// factory's runtime type is found by reflection and called with the field value, and a
        /// null result throws. The factory must expose such a method.
        /// </summary>
        public void SetFieldFromFactoryFetch(Transaction transaction, string localFieldId, object localObject, object factory, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetFieldValues(localFieldId) as string;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    MethodInfo methodInfo = factory.GetType().GetMethod("Fetch", BindingFlags.Instance | BindingFlags.Public, Type.DefaultBinder, new[] { typeof(string) }, null);
                    // Reflection wraps any exception thrown inside Fetch in a
                    // TargetInvocationException.
                    var result = methodInfo.Invoke(factory, new object[] { filterValue });
                    if (result == null)
                    {
                        //Generate a meaningful error
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    //Apply the first found and let the garbage collector dispose of the foreignReference magically
                    _accessorCache.SetProperty(localObject, localFieldId, result);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        //Indication that this is a problem.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }

                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        /// <summary>
        /// Same as the previous overload, but the result goes to sageFieldId on sageObject instead
        /// of a property named after the transaction field.
        /// </summary>
        public void SetFieldFromFactoryFetch(Transaction transaction, string transactionFieldId, object sageObject, string sageFieldId, object factory, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(transactionFieldId))
            {
                string filterValue = transaction.GetFieldValues(transactionFieldId) as string;
                if (!string.IsNullOrEmpty(filterValue))
                {
                    MethodInfo methodInfo = factory.GetType().GetMethod("Fetch", BindingFlags.Instance | BindingFlags.Public, Type.DefaultBinder, new[] { typeof(string) }, null);
                    var result = methodInfo.Invoke(factory, new object[] { filterValue });
                    if (result == null)
                    {
                        //Generate a meaningful error
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, filterValue));
                    }

                    //Apply the first found and let the garbage collector dispose of the foreignReference magically
                    _accessorCache.SetProperty(sageObject, sageFieldId, result);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        //Indication that this is a problem.
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, filterValue));
                    }

                    _accessorCache.SetProperty(sageObject, sageFieldId, null);
                }
            }
        }

        #endregion

        #region Connector API

        /// <summary>
        /// Reads through the same accessor cache used for writes.
        /// </summary>
        public object GetField(object sageObject, string fieldName)
        {
            return _accessorCache.GetProperty(sageObject, fieldName);
        }

        /// <summary>
        /// Logged as an error, with errorMsg as the prefix of the reason text.
        /// </summary>
        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            GenerateLogEntry(AuditEventType.eEventError, transaction, ex, errorMsg);
        }
        
        /// <summary>
        /// Starts the process by calling the delegate, checks progress at once, then sleeps 300 ms
        /// between checks until IsFinished. It blocks the calling thread and has no timeout.
        /// </summary>
        public void RunAsyncProcess(Func<IProgressManager> asyncProcess)
        {
            IProgressManager processManager;
            bool working = true;
            ProgressData progress;

            processManager = asyncProcess();

            do
            {
                progress = processManager.GetProgress();
                if (progress.IsFinished)
                {
                    working = false;
                }
                else
                {
                    Thread.Sleep(ASYNC_TASK_WAIT_MS);
                }
            } while (working);
        }
        
        public void WriteTrace(string message)
        {
            this._auditController.WriteTrace(_transformId, message);
        }

        #endregion

        #region private methods
        
        /// <summary>
        /// Determines whether the transaction holds a set value for the field that is not a collection of values.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            // HasField is checked first; the short-circuit means IsFieldSet is only asked about
            // fields the transaction defines.
            bool canSet = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
            if (canSet)
            {
                var value = transaction.GetFieldValues(fieldName);
                // An ArrayList value means a multi-valued field, which cannot go into a single
                // property.
                canSet = !(value is ArrayList);
            }

            return canSet;
        }

        
        /// <summary>
        /// Builds the reason text. A Sage ApplicationException gives "msg number - detail", where
        /// Ex10010Exception's detail shows the rebuilt nominal code; any other exception gives "msg
        /// message"; no exception gives errorMsg alone. The number stays -1 unless a Sage
        /// ApplicationException supplies one.
        /// </summary>
        private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex, string errorMsg)
        {
            string errorReason = string.Empty;
            int number = -1;
            if (null != ex)
            {
                if (ex is Sage.Common.Exceptions.ApplicationException )
                {
                    Sage.Common.Exceptions.ApplicationException appEx = (Sage.Common.Exceptions.ApplicationException)ex;
                    number = appEx.Number;
                    
                    string innerMsg = string.Empty;
                    if (ex is Ex10010Exception )
                    {
                        innerMsg = string.Format(Sage200Rsrc.SAGE_EX10010_EX_MSG, GetNominalAccountFromTransaction(transaction));
                    }
                    else
                    {
                        innerMsg = appEx.Message;
                    }

                    errorReason = string.Format("{0} {1} - {2}", errorMsg, number, innerMsg);
                }
                else
                {
                    errorReason = string.Format("{0} {1}", errorMsg, ex.Message);
                }
            }
            else
            {
                //General error - no ex generated
                errorReason = errorMsg;
            }

            // Each call reports a new collection holding this single entry.
            var entries = this._auditController.CreateCollection();
            LogEntryInterop entry = entries.CreateNewLogEntry();
            entry.ErrorReason = errorReason;
            // ResultCode holds the exception's type name, or is empty when no exception was given.
            entry.ResultCode = ex != null ? ex.GetType().Name : string.Empty;
            entries.Add(entry);

            _auditController.WriteTrace(_transformId, string.Format("{0} - {1} - {2} - {3}", "GenerateLogEntry", eventType, entry.ResultCode, entry.ErrorReason));
            
            //A warning is reported as a warning, anything else as an error.
            if (eventType == AuditEventType.eEventWarning)
            {
                _auditController.OnWarning(_transformId, entries, transaction);
            }
            else
            {
                _auditController.OnError(_transformId, entries, transaction);
            }
        }
                
        /// <summary>
        /// Converts a value to the property's declared type, checked in order: enum, exact type
        /// match, then string, DateTime, decimal, int, long, short and bool. Any other type returns
        /// null, which the caller then writes as the property value.
        /// </summary>
        private object CastValueToCorrectType(object sageObject, string fieldName, object value)
        {
            Type propType = _accessorCache.GetPropertyType(sageObject, fieldName);

            //Handle the enumerations - they are objects themselves.
            if (propType.IsEnum)
            {
                int result = 0;

                //Note - enums may have been declared in either case - Case Sensitive on the internal (field) value being assigned to the 
                if (Enum.IsDefined(propType, value) || 
                    (int.TryParse(value.ToString(), out result) &&
                     Enum.IsDefined(propType, result)))
                {
                    //this converts enum field value name to found enum value.
                    return Enum.Parse(propType, value.ToString());
                }

                // A value that matches neither a member name nor a defined numeric value throws
                // InvalidCastException.
                throw new InvalidCastException(string.Format(Sage200Rsrc.GENERIC_FIELD_CAST_EXCEPTION, value, propType.Name)); 

            }
            else if (value.GetType() == propType)
            {
                return value;
            }
            else if (propType == typeof(string))
            {
                return value.ToString();
            }
            else if (propType == typeof(DateTime))
            {
                // Parsed in the current culture, and any time part is dropped, leaving midnight of
                // the parsed day.
                return DateTime.Parse(value.ToString()).Date;
            }
            else if (propType == typeof(decimal))
            {
                // The Convert calls below read strings in the current culture and throw on text
                // that is not a number or on values out of range.
                return Convert.ToDecimal(value);
            }
            else if (propType == typeof(int))
            {
                return Convert.ToInt32(value);
            }
            else if (propType == typeof(long))
            {
                return Convert.ToInt64(value);
            }
            else if (propType == typeof(short))
            {
                return Convert.ToInt16(value);
            }
            else if (propType == typeof(bool))
            {
                return Convert.ToBoolean(value);
            }

            return null;
        }

        #region Private helpers

        /// <summary>
        /// Rebuilds a full "account-costcentre-department" string for the Ex10010 message,
        /// returning an empty string instead of throwing when NominalAccount is missing or has more
        /// than three segments. For example, "4000" with CostCentreCode CC1 and no department gives
        /// "4000-CC1-".
        /// </summary>
        private string GetNominalAccountFromTransaction(Transaction transaction)
        {
            string nominalCode = string.Empty;

            string account = string.Empty;
            string costCentre = string.Empty;
            string department = string.Empty;
            string nominalAccount = (string)transaction.GetValueNullReturn("NominalAccount");
            if (null == nominalAccount)
                return nominalCode;

            string[] accountSplit = nominalAccount.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);

            // GetUpperBound is the length minus one, so the range 0 to 2 here means one to three
            // segments, the same limit as CreateNonimalSpec.
            int upper = accountSplit.GetUpperBound(0);
            if ((upper < 0) || (upper > 2))
                return nominalCode;

            account = accountSplit[0];

            if (upper > 0)
            {
                costCentre = accountSplit[1];
                if (upper == 2)
                {
                    department = accountSplit[2];
                }
            }
            else
            {
                //if the transaction values are set then add to spec. if they are set in the nominal string then don't override.
                costCentre = (string)transaction.GetValueNullReturn("CostCentreCode") ?? string.Empty;
                department = (string)transaction.GetValueNullReturn("DepartmentCode") ?? string.Empty;
            }

            nominalCode = account + "-" + costCentre + "-" + department;

            return nominalCode;
        }

        #endregion
        #endregion

        #region Resource cleanup

        /// <summary>
        /// Disposes the given object when it is not null.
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
        /// The finalizer passes false, so nothing is released on that path; the Sage collections
        /// are released only by an explicit Dispose.
        /// </summary>
        ~Sage200APIWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running after an explicit dispose.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the collections this class keeps in fields are released here; collections made
            // per call inside the lookups are not tracked by the wrapper.
            if (disposing)
            {
                DisposeObj(_countries);
                DisposeObj(_customers);
                DisposeObj(_taxCodes);
                DisposeObj(_stockItems);
                DisposeObj(_suppliers);
                DisposeObj(_taxCodes);
            }
        }
        #endregion
    }
}
