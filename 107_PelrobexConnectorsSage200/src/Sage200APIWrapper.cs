using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Utils.Reflection;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.CashBook;
using Sage.Accounting.Exceptions;
using Sage.Accounting.NominalLedger;
using System;
using Sage.Accounting.PurchaseLedger;
using Sage.Accounting.SalesLedger;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Views;
using Sage.Accounting.SystemManager;
using Sage.Accounting.TaxModule;
using Sage.Common.Data;
using Sage.Common.DataAccess;
using Sage.ObjectStore;
using System.Collections;
using System.Collections.Generic;
using Pelrobex.Resources;


namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// Wraps the Sage 200 SDK calls the connector needs: lookups by code, nominal specifications,
    /// copying mapped transaction fields onto business objects, and audit logging. Lookup
    /// collections are created on first use and reused, so their filters are cleared before every
    /// query.
    /// </summary>
    internal class Sage200APIWrapper : IDisposable
    {
        #region Constants

        private const int ASYNC_TASK_WAIT_MS = 300;
        private const char NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR = '-';

        #endregion Constants

        #region Private Fields

        private readonly PropertyAccessorCache _accessorCache;
        private readonly AnalysisCodeHelper _analysisHelper;
        private readonly Application _application;
        private readonly ITransformAuditController _auditController;
        private readonly string _baseCurrencyCode;
        private readonly string _transformId;
        private CountryCodes _countries = null;
        private Transaction _currentTran     =   null;
        private Customers _customers = null;
        private StockItems _stockItems = null;
        private Suppliers _suppliers = null;
        private TaxCodes _taxCodes = null;

        #endregion Private Fields

        #region Public Constructors

        public Sage200APIWrapper(Application application, string transformId, ITransformAuditController auditController, bool debug)
        {
            _transformId       =   transformId;
            _accessorCache      =   new PropertyAccessorCache(debug);
            _application        =   application;
            // The base currency is read once at construction, so later changes to it are not seen
            // by this instance.
            _baseCurrencyCode   =   FinancialCurrency.CoreCurrency.CurrencyISOCode.Code;
            _analysisHelper     =   new AnalysisCodeHelper();
            _auditController    =   auditController;
        }

        #endregion Public Constructors

        #region Public Properties

        public string BaseCurrency
        {
            get
            {
                return _baseCurrencyCode;
            }
        }

        public ITransformAuditController AuditController
        {
            get
            {
                return _auditController;
            }
        }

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
                return Application.ActiveUserName;
            }
        }

        public int ActiveUserNumber
        {
            get
            {
                return Application.ActiveUserNumber;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Gets a bank by its reference. If the reference is null or empty then null will be returned.
        /// </summary>
        /// <param name="reference">The reference of the bank to get</param>
        /// <returns>A bank with the specified reference</returns>
        public Bank GetBankByReference(string reference)
        {
            // Treat empty refs as null
            if (string.IsNullOrEmpty(reference))
            {
                return null;
            }

            Banks bankCol = BanksFactory.Factory.CreateNew();
            bankCol.Query.Filters.Clear();
            bankCol.Query.Filters.Add(new Filter("Reference", FilterOperator.IsEqualTo, reference));
            bankCol.Find();
            // Both zero matches and several matches are reported as an undefined bank.
            if (bankCol.Count != 1)
                throw new BankNotFoundException(String.Format("Bank [{0}] not defined.", reference), null);

            return bankCol.First;
        }

        public FinancialCurrency GetCurrencyByCode(string currency)
        {
            // Treat empty currencies as null
            if (string.IsNullOrEmpty(currency))
            {
                return null;
            }

            CurrencyISOCode isoCode;
            isoCode = CurrencyISOCodeFactory.Factory.Fetch(currency);
            // An unknown ISO code throws. An empty code returns null.
            if (isoCode != null)
            {
                return FinancialCurrencyFactory.Factory.FetchByISOCode(isoCode);
            }
            throw new Ex10275Exception(new Exception(string.Format("Currency [{0}] is not defined.", currency)));
        }

        /// <summary>
        /// Gets a country by its code. If the code is null or empty then null will be returned.
        /// </summary>
        /// <param name="countryCode">The country code to get</param>
        /// <returns>The country or null if not found</returns>
        public CountryCode GetCountryByCode(string countryCode)
        {
            if (string.IsNullOrEmpty(countryCode))
            {
                return null;
            }

            if (_countries == null)
            {
                _countries = CountryCodesFactory.Factory.CreateNew();
            }

            // Clear is required because the cached collection keeps the previous lookup's filter.
            Filters filters = _countries.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Code", countryCode));
            _countries.Find();

            // Returns whatever First yields when nothing matches. No exception is thrown here.
            return _countries.First;
        }

        /// <summary>
        /// Gets a tax code by its code. 
        /// WARNING: Doesn't seem to work giving error "Scalar tax code references are not supported."
        /// </summary>
        public TaxCode GetTaxCodeById(int id)
        {
            // The id is narrowed to short, so values outside the short range throw
            // OverflowException in a checked context and wrap otherwise.
            return TaxCodeFactory.Factory.FetchTaxCodeWithCode((short)id);
        }

        public void SetTaxCode(Transaction transaction, string fieldName, object sageObject, string sageFieldName)
        {
            if (_taxCodes == null)
            {
                _taxCodes = TaxCodesFactory.Factory.CreateNew();
            }
            // When the names match, the tax code object is set on a property of the same name.
            // Otherwise it is set on sageFieldName.
            if (fieldName == sageFieldName)
            {
                this.SetFieldForeignKeyObject(transaction, fieldName, sageObject, (PersistentObjectCollection)_taxCodes, "Code", false);
            }
            else
            {
                this.SetFieldForeignKeyObject(transaction, fieldName, sageFieldName, sageObject, (PersistentObjectCollection)_taxCodes, null, "Code", false);
            }
        }

        /// <summary>
        /// Gets a customer by its code. If the code is null or empty then null will be returned.
        /// </summary>
        /// <param name="custCode">The customer code to get</param>
        /// <returns>The customer or null if not found</returns>
        public Customer GetCustomerByRef(string custCode)
        {
            if (string.IsNullOrEmpty(custCode))
            {
                return null;
            }
            if (_customers == null)
            {
                _customers = CustomersFactory.Factory.CreateNew();
            }
            Filters filters = _customers.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Reference", custCode));
            _customers.Find();
            // No match returns null, unlike GetStockItemByCode and QueryLookupTable, which throw.
            if (_customers.Count > 0)
            {
                return _customers.First;
            }
            return null;
        }

        /// <summary>
        /// Gets a supplier by its code. If the code is null or empty then null will be returned.
        /// </summary>
        /// <param name="supplierCode">The supplier code to get</param>
        /// <returns>The supplier or null if not found</returns>
        public Supplier GetSupplierByRef(string supplierCode)
        {
            if (string.IsNullOrEmpty(supplierCode))
            {
                return null;
            }
            if (_suppliers == null)
            {
                _suppliers = SuppliersFactory.Factory.CreateNew();
            }
            Filters filters = _suppliers.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Reference", supplierCode));
            _suppliers.Find();
            if (_suppliers.Count > 0)
            {
                return _suppliers.First;
            }
            return null;
        }

        /// <summary>
        /// There is no empty-code check here. An empty or null code is still queried, and it throws
        /// if nothing matches.
        /// </summary>
        public StockItem GetStockItemByCode(string itemCode)
        {
            if (_stockItems == null)
            {
                _stockItems = new StockItems();
            }
            Filters filters = _stockItems.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Code", itemCode));
            _stockItems.Find();
            if (_stockItems.Count > 0)
            {
                return _stockItems.First;
            }
            else
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.STOCK_ITEM_INVALID_CODE, itemCode));
            }
        }

        public WarehouseStockItemView GetStockItemView(Transaction transaction, string defaultWarehouse, StockItem stockItem)
        {
            WarehouseStockItemViews stockView = new WarehouseStockItemViews();
            // An empty Warehouse field falls back to defaultWarehouse. The first matching view is
            // returned, or null if there is none.
            string warehouse = transaction.GetValueNullReturn("Warehouse") as string;
            if (string.IsNullOrEmpty(warehouse))
            {
                warehouse = defaultWarehouse;
            }
            Filters filters = stockView.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", stockItem.Item));
            filters.Add(new Filter("WarehouseName", warehouse));
            stockView.Find();
            foreach (WarehouseStockItemView stockItemView in (PersistentObjectCollection)stockView)
            {
                return stockItemView;
            }
            return null;
        }

        /// <summary>
        /// Creates a nominal specification where the Nominal[0], CostCentre[1] and Department[2] segments utilize the X-X-X format
        /// If the Department and CostCentre segments are not specified they will be set to "" or 
        /// the given transaction will contain the appropriate values.
        /// Nominal Code Length (from NLAcctTypes) - MIN:3 MAX:16 Enter length without dashes (-)
        /// </summary>
        /// <param name="transaction">The transaction to retrieve information from for some nominal fields</param>
        /// <returns>The nominal specification for the transaction</returns>
        public NominalSpecification CreateNonimalSpec(Transaction transaction)
        {
            string cc = string.Empty;
            string dp = string.Empty;
            string nominal = (string)transaction.GetValueNullReturn("NominalAccount");
            if (string.IsNullOrEmpty(nominal))
            {
                throw new ArgumentException(Sage200Rsrc.NOM_ACCT_NO_ACCT_FLD);
            }
            // Splitting always gives at least one element, so the count can only be invalid when
            // it exceeds three. For example, "4000-10-20" gives nominal 4000, cost centre 10 and
            // department 20.
            string[] splitNominals = nominal.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);
            int nominalsCount = splitNominals.Length;
            if (nominalsCount < 1 || nominalsCount > 3)
            {
                throw new FormatException(String.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, nominal));
            }
            nominal = splitNominals[0];
            // When the code contains a cost centre segment, the transaction's CostCentreCode and
            // DepartmentCode are ignored. For "4000-10", the department stays empty.
            if (nominalsCount > 1)
            {
                cc = splitNominals[1];
                if (nominalsCount > 2)
                {
                    dp = splitNominals[2];
                }
            }
            else
            {
                cc = (string)transaction.GetValueNullReturn("CostCentreCode");
                cc = cc == null ? string.Empty : cc;
                dp = (string)transaction.GetValueNullReturn("DepartmentCode");
                dp = dp == null ? string.Empty : dp;
            }
            return CreateNonimalSpec(nominal, cc, dp);
        }

        /// <summary>
        /// Creates a nominal specification where the Nominal[0], CostCentre[1] and Department[2] segments utilize the X-X-X format
        /// If the Department and CostCentre segments are not specified they will be set to "".
        /// Nominal Code Length (from NLAcctTypes) - MIN:3 MAX:16 Enter length without dashes (-)
        /// </summary>
        /// <param name="nominalCode">The nominal code to decompose</param>
        /// <returns>The nominal specification for the nominal code</returns>
        public NominalSpecification CreateNonimalSpec(string nominalCode)
        {
            // Unlike the transaction overload, this overload returns null for an empty code
            // instead of throwing.
            if (string.IsNullOrEmpty(nominalCode))
            {
                return null;
            }
            string[] splitNominals = nominalCode.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);
            string cc = string.Empty;
            string dp = string.Empty;
            string nominal = string.Empty;
            int nominalsCount = splitNominals.Length;
            if (nominalsCount < 1 || nominalsCount > 3)
            {
                // The message is formatted with nominal, which is still empty at this point, not
                // with nominalCode.
                throw new FormatException(String.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, nominal));
            }
            nominal = splitNominals[0];
            if (nominalsCount > 1)
            {
                cc = splitNominals[1];
                if (nominalsCount > 2)
                {
                    dp = splitNominals[2];
                }
            }
            return CreateNonimalSpec(nominal, cc, dp);
        }

        /// <summary>
        /// Creates a nominal specification with X length characters, where X equals what has been specified for the NomModule length
        /// In Sage, preferences->General->Nominal Code Length (from NLAcctTypes) - MIN:3 MAX:16 Enter length without dashes (-)
        /// e.g. X = 4 XXXX, X = 8 XXXXXXXX, X = 11 XXXXXXAAAAA, X = 16 XXXXXXAAAAAAAAAA
        /// </summary>
        /// <param name="account">The account to use</param>
        /// <param name="costCentre">The cost centre to use</param>
        /// <param name="department">The department to use</param>
        /// <returns>The nominal specification</returns>
        public NominalSpecification CreateNonimalSpec(string account, string costCentre, string department)
        {
            return NominalModuleFactory.Factory.Fetch().CreateNominalSpecification(account, costCentre, department);
        }

        /// <summary>
        /// Generic method for setting the spares fields of a Sage business object
        /// </summary>
        /// <param name="sageObject">The Sage object to set the spares of</param>
        /// <param name="transaction">The transaction containing the information to populate with</param>
        public void SetSpareFields(object sageObject, Transaction transaction)
        {
            SetField(sageObject, "SpareBit1", transaction);
            SetField(sageObject, "SpareBit2", transaction);
            SetField(sageObject, "SpareBit3", transaction);
            SetField(sageObject, "SpareDate1", transaction);
            SetField(sageObject, "SpareDate2", transaction);
            SetField(sageObject, "SpareDate3", transaction);
            // Spare numbers are rounded to 5 decimal places before they are set.
            this.SetFieldDecimal(sageObject, "SpareNumber1", transaction, 5);
            this.SetFieldDecimal(sageObject, "SpareNumber2", transaction, 5);
            this.SetFieldDecimal(sageObject, "SpareNumber3", transaction, 5);
            SetField(sageObject, "SpareText1", transaction);
            SetField(sageObject, "SpareText2", transaction);
            SetField(sageObject, "SpareText3", transaction);
        }

        /// <summary>
        /// Sets the field of the given Sage object to the fields value if it has been set
        /// </summary>
        /// <param name="sageObject">The Sage object to set the field of</param>
        /// <param name="fieldName">The field on the Sage object and in the transaction</param>
        /// <param name="transaction">The mapped object which will dictate the value to set</param>
        public void SetField(object sageObject, string fieldName, Transaction transaction)
        {
            try
            {
                // Recording the transaction here lets SageObjectSet_Validated attribute warnings
                // raised by the property setter. The finally block clears it even when the setter
                // throws, so a later warning is never logged against the wrong transaction.
                _currentTran = transaction;
                if (CanFieldBeSet(transaction, fieldName))
                {
                    SetField(sageObject, fieldName, transaction.GetValue(fieldName));
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        public void SetField(object sageObject, string fieldName, Transaction transaction, string tranFieldName)
        {
            try
            {
                _currentTran = transaction;
                if (CanFieldBeSet(transaction, tranFieldName))
                {
                    SetField(sageObject, fieldName, transaction.GetValue(tranFieldName));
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
                // The default is used when the field is absent, unset or an ArrayList. If the
                // default is null, the property is left unchanged.
                object valueToSet = (CanFieldBeSet(transaction, fieldName) ? transaction.GetValue(fieldName) : defaultValue);
                SetField(sageObject, fieldName, valueToSet);
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// If a given value for the given property name is not null then it will be set, handles null values and casting the value appropriately.
        /// </summary>
        /// <param name="sageObject">The object to set the property of</param>
        /// <param name="fieldName">The name of the property to set</param>
        /// <param name="value">The value to set the property to</param>
        public void SetField(object sageObject, string fieldName, object value)
        {
            // Null leaves the property unchanged rather than clearing it. ArrayList values are
            // skipped because they cannot be set as a single field value.
            if (value != null && !(value is ArrayList))
            {
                object valueToSet = CastValueToCorrectType(sageObject, fieldName, value);
                if (TraceWriter.Trace)
                {
                    TraceWriter.WriteTrace(string.Format("SetField - SageObject - {0} Field - {1} Value - {2}", sageObject.GetType().Name, fieldName, valueToSet));
                }
                _accessorCache.SetProperty(sageObject, fieldName, valueToSet);
            }
        }

        /// <summary>
        /// Generic method for setting a Sage business object's decimal field that might not exist on all objects (similar to SetField), 
        /// but has the added benefit of rounding to the number of decimal places.
        /// </summary>
        /// <param name="sageObject">The Sage object to set the field of</param>
        /// <param name="fieldName">The name of the field in the Sage object and in the transaction</param>
        /// <param name="transaction">The transaction object to get the value from</param>
        /// <param name="decimalPlaces">The number of decimal places to round to as a convenience</param>
        public void SetFieldDecimal(object sageObject, string fieldName, Transaction transaction, int decimalPlaces = 2)
        {
            try
            {
                _currentTran = transaction;
                if (CanFieldBeSet(transaction, fieldName))
                {
                    // Convert.ToDecimal throws on values that are not numeric. With decimalPlaces
                    // 5, 1.234567 becomes 1.23457, using decimal.Round's default banker's
                    // rounding.
                    decimal val = decimal.Round(Convert.ToDecimal(transaction.GetValue(fieldName)), decimalPlaces);
                    if (TraceWriter.Trace)
                    {
                        TraceWriter.WriteTrace(string.Format("SetFieldDecimal - SageObject - {0} Field - {1} Value - {2}", sageObject.GetType().Name, fieldName, val));
                    }
                    _accessorCache.SetProperty(sageObject, fieldName, val);
                }
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// Sets a decimal value to the specified property on the specified object
        /// </summary>
        public void SetFieldDecimal(object sageObject, string fieldName, object value, int decimalPlaces = 2)
        {
            if (value != null)
            {
                decimal val = decimal.Round(Convert.ToDecimal(value), decimalPlaces);
                _accessorCache.SetProperty(sageObject, fieldName, val);
            }
        }

        /// <summary>
        /// Used for setting lookups. Performs a query using the provided foreign reference and foreign query field. If no result is found an exception is thrown.
        /// </summary>
        /// <param name="transaction">The transaction to get the data from</param>
        /// <param name="localFieldId">The field in the provided transaction</param>
        /// <param name="foreignReference">The foreign object to query</param>
        /// <param name="foreignQueryField">The field to query bye</param>
        /// <returns>The object for which the given query field matches the transaction field, or null if not found</returns>
        public object QueryLookupTable(Transaction transaction, string localFieldId, PersistentObjectCollection foreignReference, string foreignQueryField)
        {
            // Local variables
            object result = null;

            // Ensure we actually have to do anything
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetValue(localFieldId) as string;

                // Check we actually have a field which requires doing anything
                if (!string.IsNullOrEmpty(filterValue))
                {
                    result = QueryLookupTable(filterValue, foreignReference, foreignQueryField);
                }
            }
            return result;
        }

        /// <summary>
        /// Used for setting lookups. Performs a query using the provided foreign reference and foreign query field. If no result is found an exception is thrown.
        /// </summary>
        /// <param name="filterValue">The value to filter on</param>
        /// <param name="foreignReference">The foreign object to query</param>
        /// <param name="foreignQueryField">The field to query bye</param>
        /// <returns>The object for which the given query field matches the transaction field</returns>
        public object QueryLookupTable(string filterValue, PersistentObjectCollection foreignReference, string foreignQueryField)
        {
            // Add query filter
            Filters filters = foreignReference.Query.Filters;
            filters.Clear();
            filters.Add(new Filter(foreignQueryField, filterValue));

            // Wait for data fill in
            foreignReference.Find();

            // If we haven't got a result then raise error
            if (foreignReference.Count == 0)
            {
                throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_LOOKUP_ERR, foreignReference.GetType().Name, foreignQueryField, filterValue));
            }
            return foreignReference.First;
        }

        /// <summary>
        /// Used to set a field based on the result of some query. If no result is found an exception is thrown.
        /// </summary>
        /// <param name="transaction">The transaction to get the data from</param>
        /// <param name="localFieldId">The field in the provided transaction</param>
        /// <param name="localObject">The object that will be having its value set with the result of the query</param>
        /// <param name="foreignReference">The foreign object to query</param>
        /// <param name="foreignQueryField">The field to query bye</param>
        /// <param name="throwErrorOnNullValue">Whether to raise an error when the field in the transaction is null</param>
        public void SetFieldForeignKeyObject(Transaction transaction, string localFieldId,
            object localObject, PersistentObjectCollection foreignReference, string foreignQueryField, bool throwErrorOnNullValue)
        {
            // Ensure we actually have to do anything
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetValue(localFieldId) as string;

                // Check we actually have a field which requires doing anything
                if (!string.IsNullOrEmpty(filterValue))
                {
                    // Add query filter
                    Filters filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, filterValue));

                    // Wait for data fill in
                    foreignReference.Find();

                    // If we haven't got a result then raise error
                    if (foreignReference.Count == 0)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, foreignReference.First);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        /// <summary>
        /// Using foreign reference, foreignQueryField, filter on foreignObjPropId
        /// </summary>
        /// <param name="foreignObjPropId">If provided, then the property from the result is used</param>
        public void SetFieldForeignKeyObject(Transaction transaction, string localFieldId, string localObjPropId,
            object localObject, PersistentObjectCollection foreignReference, string foreignObjPropId, string foreignQueryField, bool throwErrorOnNullValue)
        {
            // Ensure we actually have to do anything
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetValue(localFieldId) as string;

                // Check we actually have a field which requires doing anything
                if (!string.IsNullOrEmpty(filterValue))
                {
                    // Add query filter
                    Filters filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, filterValue));

                    // Wait for data fill in
                    foreignReference.Find();

                    // If we haven't got a result then raise error
                    if (foreignReference.Count == 0)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    // With foreignObjPropId, only that property of the match is copied, for
                    // example its id rather than the whole object.
                    if (!string.IsNullOrEmpty(foreignObjPropId))
                    {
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
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(localObject, localObjPropId, null);
                }
            }
        }

        /// <summary>
        /// Using a "Fetch" business rule to retrieve an object and set it on the given local object
        /// </summary>
        public void SetFieldFromFactoryFetch(Transaction transaction, string localFieldId, 
            object localObject, object factory, bool throwErrorOnNullValue)
        {
            // Ensure we actually have to do anything
            if (transaction.IsFieldSet(localFieldId))
            {
                string filterValue = transaction.GetValue(localFieldId) as string;

                // Check we actually have a field which requires doing anything
                if (!string.IsNullOrEmpty(filterValue))
                {
                    // Find our method - Fetch(string)
                    object result = factory.GetType().GetMethod("Fetch", new Type[] { typeof(string) }).Invoke(factory, new object[] { filterValue });

                    // If we haven't got a result then raise error
                    if (result == null)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, result);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        /// <summary>
        /// Using a "Fetch" business rule to retrieve an object and set it on the given local object
        /// </summary>
        public void SetFieldFromFactoryFetch(Transaction transaction, string transactionFieldId,
            object sageObject, string sageFieldId, object factory, bool throwErrorOnNullValue)
        {
            // Ensure we actually have to do anything
            if (transaction.IsFieldSet(transactionFieldId))
            {
                string filterValue = transaction.GetValue(transactionFieldId) as string;

                // Check we actually have a field which requires doing anything
                if (!string.IsNullOrEmpty(filterValue))
                {
                    // Find our method - Fetch(string)
                    object result = factory.GetType().GetMethod("Fetch", new Type[] { typeof(string) }).Invoke(factory, new object[] { filterValue });

                    // If we haven't got a result then raise error
                    if (result == null)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(sageObject, sageFieldId, result);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, filterValue));
                    }
                    _accessorCache.SetProperty(sageObject, sageFieldId, null);
                }
            }
        }

        public object GetField(object sageObject, string fieldName)
        {
            return _accessorCache.GetProperty(sageObject, fieldName);
        }

        /// <summary>
        /// Log an error
        /// </summary>
        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            GenerateLogEntry(AuditEventType.eEventError, transaction, ex, errorMsg);
        }

        /// <summary>
        /// Sets the analysis fields on the transaction to their corresponding analysis codes on the given object.
        /// Looks for the attribute AttrAnalysisCodes for the given analysis code type, eg. Analysis1, Analysis2 ..
        /// </summary>
        /// <param name="transaction">The transaction to get values from to setup the analysis codes</param>
        /// <param name="analysisCodeType">The analysis code type property</param>
        public void SetAnalysisFields(Transaction transaction, Type analysisCodeType, IAnalysisCodedEntity sageObject)
        {
            _analysisHelper.SetAnalysisCodes(transaction, analysisCodeType, sageObject);
        }

        #endregion Public Methods

        #region Event Handlers

        public void Transaction_Warnings(Object businessObject, WarningArgs args)
        {
            // Writes to the console only. Nothing reaches the audit log.
            Console.WriteLine(args.ExceptionFailureIndicator.FailureReason);
        }

        /// <summary>
        /// Attach this handler to a business object's Validated event. Warnings are reported
        /// against the transaction currently being copied and then suppressed, so they never abort
        /// the import. Errors pass through untouched.
        /// </summary>
        public void SageObjectSet_Validated(object sender, ValidatedEventArgs e)
        {
            if (e.Exception != null && e.Severity == ValidationSeverity.Warning)
            {
                // _currentTran is only non-null inside the SetField, SetFieldDefaultValue and
                // SetFieldDecimal overloads that take a transaction. A warning raised outside
                // those calls is suppressed without being logged.
                if (_currentTran != null)
                {
                    GenerateLogEntry(AuditEventType.eEventWarning, _currentTran, e.Exception, string.Empty);
                }
                // Suppress the error
                e.SuppressException = true;
            }
        }

        #endregion Event Handlers

        #region Private Methods

        /// <summary>
        /// Checks we can set the field of an object
        /// </summary>
        /// <param name="transaction">The transaction to retrieve the field from</param>
        /// <param name="fieldName">The field name in the transaction</param>
        private bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            // A field counts as settable only if the transaction defines it, it has been set, and
            // its value is not an ArrayList.
            bool hasField = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
            if (hasField)
            {
                hasField = !(transaction.GetValue(fieldName) is ArrayList);
            }
            return hasField;
        }

        /// <summary>
        /// Sage application exceptions are logged with their error number. Other exceptions are
        /// logged with their message only. The result code is the exception's type name, or empty
        /// when no exception was given. Warnings go to OnWarning and everything else to OnError.
        /// </summary>
        private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex, string errorMsg)
        {
            string errorMsgToOut = string.Empty;
            int exCode = -1;
            if (ex != null)
            {
                if (ex is Sage.Common.Exceptions.ApplicationException)
                {
                    Sage.Common.Exceptions.ApplicationException appEx = (Sage.Common.Exceptions.ApplicationException)ex;
                    exCode = appEx.Number;
                    string exMsg = string.Empty;
                    if (ex is Ex10010Exception)
                    {
                        exMsg = string.Format(Sage200Rsrc.SAGE_EX10010_EX_MSG, GetNominalAccountFromTransaction(transaction));
                    }
                    else
                    {
                        exMsg = appEx.Message;
                    }
                    errorMsgToOut = string.Format(@"{0} {1} - {2}", errorMsg, exCode, exMsg);
                }
                else
                {
                    errorMsgToOut = string.Format(@"{0} {1}", errorMsg, ex.Message);
                }
            }
            else
            {
                errorMsgToOut = errorMsg;
            }

            var errorEntries = new List<Pelrobex.Log.Model.ErrorEntry>
            {
                new Pelrobex.Log.Model.ErrorEntry { ErrorReason = errorMsgToOut, ResultCode = ex != null ? ex.GetType().Name : string.Empty }
            };
            if (eventType == AuditEventType.eEventWarning)
            {
                _auditController.OnWarning(_transformId, errorEntries, transaction);
            }
            else
            {
                _auditController.OnError(_transformId, errorEntries, transaction);
            }
        }

        /// <summary>
        /// Converts a mapped value to the declared type of the target property. Enums accept either
        /// a member name or a numeric value that is defined in the enum. Anything else throws
        /// InvalidCastException. A target type not listed below yields null, and SetProperty then
        /// receives null.
        /// </summary>
        private object CastValueToCorrectType(object sageObject, string fieldName, object value)
        {
            Type propDataType = _accessorCache.GetPropertyType(sageObject, fieldName);
            if (propDataType.IsEnum)
            {
                int tryParseInt = 0;
                // The TryParse branch accepts numeric text such as "2" when 2 is a defined value.
                // Enum.Parse handles both names and numeric strings, so the same value.ToString()
                // works for either branch.
                if (Enum.IsDefined(propDataType, value) ||
                    (int.TryParse(value.ToString(), out tryParseInt) && Enum.IsDefined(propDataType, tryParseInt)))
                {
                    return Enum.Parse(propDataType, value.ToString());
                }
                throw new InvalidCastException(string.Format(Sage200Rsrc.GENERIC_FIELD_CAST_EXCEPTION, value, propDataType.Name));
            }
            if (value.GetType() == propDataType)
            {
                return value;
            }
            if (propDataType == typeof(String))
            {
                return value.ToString();
            }
            else if (propDataType == typeof(DateTime))
            {
                // Any time of day is dropped. "2020-03-05 14:30" becomes midnight of that date.
                // Parsing uses the current culture.
                return DateTime.Parse(value.ToString()).Date;
            }
            else if (propDataType == typeof(decimal))
            {
                return Convert.ToDecimal(value);
            }
            else if (propDataType == typeof(int))
            {
                return Convert.ToInt32(value);
            }
            else if (propDataType == typeof(long))
            {
                return Convert.ToInt64(value);
            }
            else if (propDataType == typeof(short))
            {
                return Convert.ToInt16(value);
            }
            else if (propDataType == typeof(bool))
            {
                return Convert.ToBoolean(value);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds "nominal-cc-dp" only for the Ex10010 log message. It never throws. It returns an
        /// empty string when the field is null or has more than three segments. GetUpperBound gives
        /// the last index, so 0 means one segment. For example, "4000" with CostCentreCode "10" and
        /// no department gives "4000-10-".
        /// </summary>
        private string GetNominalAccountFromTransaction(Transaction transaction)
        {
            string result = string.Empty;
            string cc = string.Empty;
            string dp = string.Empty;
            string nominal = (string)transaction.GetValueNullReturn("NominalAccount");
            if (nominal == null)
            {
                return result;
            }
            string[] splitNominals = nominal.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);
            int nominalsCount = splitNominals.GetUpperBound(0);
            if (nominalsCount < 0 || nominalsCount > 2)
            {
                return result;
            }
            nominal = splitNominals[0];
            if (nominalsCount > 0)
            {
                cc = splitNominals[1];
                if (nominalsCount == 2)
                {
                    dp = splitNominals[2];
                }
            }
            else
            {
                cc = (string)transaction.GetValueNullReturn("CostCentreCode");
                dp = (string)transaction.GetValueNullReturn("DepartmentCode");
            }
            result = nominal + "-" + cc + "-" + dp;
            return result;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                // This only clears the local parameter. The caller's field keeps its reference.
                obj = null;
            }
        }

        ~Sage200APIWrapper()
        {
            Dispose(false);
        }

        #endregion Private Methods

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only releases the cached lookup collections. The finalizer path does nothing, because
        /// these are managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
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

        #endregion IDisposable Members
    }
}
