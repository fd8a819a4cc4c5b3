using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Utils.Reflection;
using Sage.Accounting;
using Sage.Accounting.CashBook;
using Sage.Accounting.Common;
using Sage.Accounting.Exceptions;
using Sage.Accounting.Exceptions.Common;
using Sage.Accounting.Exceptions.Commercials;
using Sage.Accounting.Exceptions.Financials;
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
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Pelrobex.Connectors.Sage200
{
    /// <summary>
    /// API Wrapper that provides encapsulation around commonly used
    /// operations. This class simplifies the setting of fields and
    /// sets default values for customer definitions.
    /// </summary>
    internal class Sage200APIWrapper : IDisposable
    {
        /// <summary>
        /// The Sage 200 API Application Object provides context for
        /// general maintenance, nominal accounts and analysis code related
        /// operations.
        /// </summary>
        private readonly Sage.Accounting.Application _application;
        /// <summary>
        /// The application code base currency ISO code
        /// </summary>
        private readonly String _baseCurrencyCode;
        /// <summary>
        /// Audit Controller object - interacts with the audit logging component
        /// to output success/error/warning logs
        /// </summary>
        private readonly ITransformAuditController _auditController;
        // The transform num responsible for importing this data
        private readonly String _transformId;
        /// <summary>
        /// An object containing a list of property accessor
        /// objects - provides high speed reflection.
        /// </summary>
        private readonly PropertyAccessorCache _accessorCache;
        /// <summary>
        /// Helper class encapsulating the analysis code set/get operations
        /// </summary>
        private readonly AnalysisCodeHelper _analysisHelper;
        /// <summary>
        /// A collection of country codes
        /// </summary>
        private CountryCodes _countries;
        /// <summary>
        /// A collection of customers - used for default values
        /// </summary>
        private Customers _customers;
        /// <summary>
        /// A collection of stock items - used for default values
        /// </summary>
        private StockItems _stockItems;
        /// <summary>
        /// A collection of suppliers - used for default values
        /// </summary>
        private Suppliers _suppliers;
        /// <summary>
        /// A collection of tax codes - used for default values
        /// </summary>
        private TaxCodes _taxCodes;

        /// <summary>
        /// The separator for single-field nominal codes. For example "4000-100-200" splits into
        /// account 4000, cost centre 100 and department 200.
        /// </summary>
        private const char NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR = '-';
        /// <summary>
        /// Maintains a track of the current transaction object being
        /// processing - saves having to pass it around when excessive
        /// exceptions occur
        /// </summary>
        private Transaction _currentTran;

        /// <summary>
        /// Construct a new Sage 200 API Wrapper instance
        /// </summary>
        /// <param name="application">Sage 200 API Application object</param>
        /// <param name="transformId">Transform num processing this data</param>
        /// <param name="auditController">Audit Controller instance</param>
        /// <param name="debug"></param>
        public Sage200APIWrapper(Sage.Accounting.Application application,
                    String transformId, ITransformAuditController auditController, Boolean debug)
        {
            _transformId = transformId;
            // The debug flag is passed only to the property accessor cache.
            _accessorCache = new PropertyAccessorCache(debug);
            _application = application;
            // The base currency is read once at construction and does not follow later company
            // changes.
            _baseCurrencyCode = _application.ActiveCompany.CompanyDetails.CoreCurrency.CurrencyISOCode.Code;
            _analysisHelper = new AnalysisCodeHelper();
            _auditController = auditController;
        }

        /// <summary>
        /// Read only accessor method for the base currency
        /// code of the Sage 200 application instance
        /// </summary>
        public string BaseCurrency
        {
            get { return _baseCurrencyCode; }
        }

        /// <summary>
        /// Read only accessor method for the audit controller
        /// used by the connector
        /// </summary>
        public ITransformAuditController AuditController
        {
            get { return _auditController; }
        }

        /// <summary>
        /// The sage 200 application API instance
        /// </summary>
        public Sage.Accounting.Application Application
        {
            get { return _application; }
        }


        /// <summary>
        /// Read only accessor - returns the active user currently using
        /// the Sage 200 system
        /// </summary>
        public Sage.Accounting.User GetActiveUser()
        {
            return Sage.Accounting.Application.ActiveUser;
        }

        /// <summary>
        /// Query method to pull back a bank object instance
        /// based on a bank code/reference
        /// </summary>
        /// <param name="reference">The bank reference to locate</param>
        public Bank GetBankByReference(string reference)
        {
            // Empty references return null rather than throwing, so callers must check the result.
            if (String.IsNullOrEmpty(reference))
            {
                return null;// Should already have thrown an error
            }

            var banks = _application.CashBookModule.Banks;
            // The collection is shared, so earlier filters are cleared before adding the new one.
            // Otherwise the conditions would combine.
            banks.Query.Filters.Clear();
            banks.Query.Filters.Add(new Filter("Reference", FilterOperator.Equal, reference));
            banks.Find();
            // Exactly one bank must match. Both zero matches and several matches throw
            // BankNotFoundException.
            if (banks.Count != 1)
            {
                throw new BankNotFoundException(
                    string.Format("Bank [{0}] not defined.", reference), null);
            }

            return banks.First;
        }

        /// <summary>
        /// Query method to pull back the currency object by ISO code
        /// </summary>
        /// <param name="currency">The ISO currency to locate</param>
        public FinancialCurrency GetCurrencyByCode(string currency)
        {
            if (String.IsNullOrEmpty(currency))
            {
                return null;// Should already have thrown an error
            }

            // An unknown ISO code makes the fetch return null, which leads to the throw below.
            CurrencyISOCode code = CurrencyISOCodeFactory.Factory.Fetch(currency);

            if (code != null)
            {
                return FinancialCurrencyFactory.Factory.FetchByISOCode(code);
            }

            throw new Ex10275Exception(
                new Exception(String.Format("Currency [{0}] is not defined.", currency)));
        }

        /// <summary>
        /// Query method to pull back the country code object by the
        /// two letter ISO code.
        /// </summary>
        /// <param name="countryCode">The country ISO 2 character code</param>
        public CountryCode GetCountryByCode(string countryCode)
        {
            if (String.IsNullOrEmpty(countryCode))
            {
                return null;// Should already have thrown an error
            }

            // The collection is created once and reused across calls, which is why its filters are
            // cleared on every lookup.
            if (_countries == null)
            {
               _countries = CountryCodesFactory.Factory.CreateNew();
            }

            var filters = _countries.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Code", countryCode));
            _countries.Find();

            // No match raises no exception here, unlike the bank and currency lookups.
            return _countries.First;
        }

        /// <summary>
        /// Query method to pull back the tax code object by id
        /// </summary>
        /// <param name="id">The tax code's ID</param>
        public TaxCode GetTaxCodeById(int id)
        {
            // The id is cast to a short before the fetch.
            return TaxCodeFactory.Factory.FetchTaxCodeWithCode((short)id);
        }

        public void SetTaxCode(Transaction transaction, string fieldName, 
            object sageObject, string sageFieldName)
        {
            if (_taxCodes == null)
            {
                // The tax code collection is fetched once and reused by later calls.
                _taxCodes = _application.ActiveCompany.TaxModule.TaxCodes;
            }

            // When the transaction field and the Sage property share a name, the short overload is
            // used. Otherwise the tax code object is written to sageFieldName.
            if (fieldName == sageFieldName)
            {
                SetFieldForeignKeyObject(transaction, fieldName, sageObject, _taxCodes, "Code", false);
            }
            else
            {
                SetFieldForeignKeyObject(transaction, fieldName, sageFieldName, 
                    sageObject, _taxCodes, null, "Code", false);
            }
        }

        /// <summary>
        /// Query method to pull back the Customer object by code
        /// </summary>
        /// <param name="custCode">The Customer code. This is the customer
        /// reference code in the Customer definition.</param>
        public Customer GetCustomerByRef(string custCode)
        {
            if (String.IsNullOrEmpty(custCode))
            {
                return null;// Should already have thrown an error
            }

            if (_customers == null)
            {
                // The customer collection is cached and reused, so the filter is reset on every
                // call.
                _customers = _application.ActiveCompany.SalesModule.Customers;
            }
            var filters = _customers.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Reference", custCode));
            _customers.Find();
            // Zero matches give null instead of an exception. When several match, the first one is
            // returned.
            if (_customers.Count > 0)
            {
                return _customers.First;
            }
            return null;
        }

        /// <summary>
        /// Query method to pull back the Supplier object by code
        /// </summary>
        /// <param name="supplierCode">The Supplier code. This is the supplier
        /// reference code in the Supplier definition.</param>
        public Supplier GetSupplierByRef(string supplierCode)
        {
            if (String.IsNullOrEmpty(supplierCode))
            {
                return null;// Should already have thrown an error
            }

            if (_suppliers == null)
            {
                // The supplier collection is cached and reused, so the filter is reset on every
                // call.
                _suppliers = _application.ActiveCompany.PurchaseModule.Suppliers;
            }
            var filters = _suppliers.Query.Filters;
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
        /// Query method to pull back the StockItem object by Item Code
        /// </summary>
        /// <param name="itemCode">The Stock Item code.</param>
        public StockItem GetStockItemByCode(string itemCode)
        {
            if (_stockItems == null)
            {
                _stockItems = new StockItems();
            }
            // The item code is looked up through the collection indexer.
            return _stockItems[itemCode];
        }

        /// <summary>
        /// Query method to pull back the warehouse view of a stock item,
        /// using the transaction's warehouse or the default warehouse
        /// </summary>
        /// <param name="transaction">The source transaction</param>
        /// <param name="defaultWarehouse">The warehouse used when the transaction has none</param>
        /// <param name="stockItem">The stock item</param>
        public WarehouseStockItemView GetStockItemView(Transaction transaction,
                    string defaultWarehouse, StockItem stockItem)
        {
            var stockItemViews = new WarehouseStockItemViews();
            // A missing or empty Warehouse field falls back to the default warehouse.
            string warehouseName = transaction.GetValueNullReturn("Warehouse") as string;
            if (String.IsNullOrEmpty(warehouseName))
            {
                warehouseName = defaultWarehouse;
            }
            var filters = stockItemViews.Query.Filters;
            filters.Clear();
            filters.Add(new Filter("Item", stockItem.Item));
            filters.Add(new Filter("WarehouseName", warehouseName));
            stockItemViews.Find();
            // Only the first matching view is returned. No match gives null.
            foreach (var entityView in stockItemViews)
            {
                return (WarehouseStockItemView)entityView;
            }
            return null; // Not found
        }
        /// <summary>
        /// Factory method to create a nominal account specification object instance
        /// either three fields (Nominal, CostCentre and Dept) or using one field 
        /// NominalAccount by extracting 3 elements that are dash (-) separated
        /// </summary>
        /// <param name="transaction">Transaction instance with nominal information</param>
        public NominalSpecification CreateNonimalSpec(Transaction transaction)
        {
            string costCenter = string.Empty;
            string department = string.Empty;
            string coaValue = (string)transaction.GetValueNullReturn("NominalAccount");
            if (String.IsNullOrEmpty(coaValue))
            {
                throw new ArgumentException(Sage200Rsrc.NOM_ACCT_NO_ACCT_FLD);
            }
            string[] coaSegments = coaValue.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);

            // GetUpperBound(0) is the segment count minus one. Split always returns at least one
            // element, so only more than three segments fail here. For example "4000-100-200-9"
            // gives an upper bound of 3 and throws a FormatException.
            var upperBound = coaSegments.GetUpperBound(0);
            if (upperBound < 0 || upperBound > 2)
            {
                throw new FormatException(
                    string.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, coaValue));
            }
            coaValue = coaSegments[0];
            if (upperBound > 0)
            {
                costCenter = coaSegments[1];
                if (upperBound == 2)
                {
                    department = coaSegments[2];
                }
            }
            else
            {
                // With a single segment, the cost centre and department come from their own
                // transaction fields. Either may be null when the transaction does not carry it.
                costCenter = (string)transaction.GetValueNullReturn("CostCentreCode");
                department = (string)transaction.GetValueNullReturn("DepartmentCode");
            }
            return _application.ActiveCompany.NominalModule.CreateNominalSpecification(coaValue, costCenter, department);
        }

        /// <summary>
        /// Factory method to create a nominal account specification object instance
        /// pass 3 fields Nominal- CC -Dept after splitting a value that is nominal 
        /// code separated by 2 dashes (-)
        /// </summary>
        /// <param name="nominalCode">string with nominal information</param>
        public NominalSpecification CreateNonimalSpec(string nominalCode)
        {
            if (!String.IsNullOrEmpty(nominalCode))
            {
                string costCenter = string.Empty;
                string department = string.Empty;
                string account = string.Empty;
                string[] coaSegments = nominalCode.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);
                var upperBound = coaSegments.GetUpperBound(0);
                if (upperBound < 0 || upperBound > 2)
                {
                    throw new FormatException(
                        string.Format(Sage200Rsrc.NOM_ACCT_INVALID_FORMAT, nominalCode));
                }


                account = coaSegments[0];
                if (upperBound > 0)
                {
                    costCenter = coaSegments[1];
                }
                if (upperBound == 2)
                {
                    department = coaSegments[2];
                }

                return _application.ActiveCompany.NominalModule.CreateNominalSpecification(account, costCenter, department);
            }
            else
                return null;

        }
        /// <summary>
        /// Factory method to create a nominal account specification object instance
        /// passing each segment individually
        /// </summary>
        /// <param name="account">nominal account code</param>
        /// <param name="costCentre">cost centre code</param>
        /// <param name="department">department code</param>
        public NominalSpecification CreateNonimalSpec(string account, string costCentre, string department)
        {
            return _application.ActiveCompany.NominalModule.CreateNominalSpecification(account, costCentre, department);
        }
        /// <summary>
        /// Sets all 12 user defined Spare Fields [Bit: 1-3, text: 1- 3, number: 1-3, date: 1-3]
        /// fields in the Sage config
        /// by mapping them if  they exist in the inbound transaction
        /// </summary>
        /// <param name="sageObject">The sage object reference</param>
        /// <param name="transaction">The source transaction</param>
        public void SetSpareFields(Object sageObject, Transaction transaction)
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
        /// Sets the attribute of the sageObject (using the attribute name in this wrapper)
        /// to that of the attribute value in the transaction. Typically used for simple
        /// fields supported by Sage. Does not require type casting
        /// </summary>
        /// <param name="sageObject">The sage object reference</param>
        /// <param name="fieldName">The field name in Sage and this API (identical)</param>
        /// <param name="transaction">The source transaction</param>
        public void SetField(Object sageObject, String fieldName, Transaction transaction)
        {
            try
            {
                // The current transaction is recorded so that SageObjectSet_Validated can
                // attribute validation warnings raised during the property set. The finally block
                // clears it, so later warnings are never logged against a stale transaction.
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

        /// <summary>
        /// Sets the attribute of the sageObject (using the attribute name in this wrapper)
        /// to that of the attribute value in the transaction. Typically used for simple
        /// fields supported by Sage. Does not require type casting
        /// </summary>
        /// <param name="sageObject">The sage object reference</param>
        /// <param name="fieldName">The field name in Sage</param>
        /// <param name="transaction">The source transaction</param>
        /// <param name="tranFieldName">The source transaction field name</param>
        public void SetField(Object sageObject, String fieldName, Transaction transaction, string tranFieldName)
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

        /// <summary>
        /// Sets the sage 200 object field (in the sageObject) to the value
        /// (does a safe type cast from the value object to the destination property
        /// object type). Check for arrays added to handle the XML. It returns an
        /// array object instead which breaks the reflection caching.
        /// </summary>
        /// <param name="sageObject">The sage accounting object</param>
        /// <param name="fieldName">The object's property name</param>
        /// <param name="value">The source object - value to set</param>
        public void SetField(Object sageObject, String fieldName, object value)
        {
            // Null values leave the property unchanged. ArrayList values are skipped because the
            // XML source returns repeated elements as a list, which cannot be cast to a single
            // property type.
            if (value != null && !(value is ArrayList))
            {
                Object defaultObj = CastValueToCorrectType(sageObject, fieldName, value);
                _accessorCache.SetProperty(sageObject, fieldName, defaultObj);
            }
        }

        /// <summary>
        /// Sets the 200 object field - or defaults the value in this transaction
        /// to the value passed as an parameter (pre type casted value). If the 
        /// transaction contains a value for the attribute - it takes priority.
        /// </summary>
        /// <param name="sageObject">The sage accounting object</param>
        /// <param name="fieldName">The object's property name</param>
        /// <param name="transaction">The source transaction</param>
        /// <param name="defaultValue">The type safe default value</param>
        public void SetFieldDefaultValue(Object sageObject, String fieldName,
            Transaction transaction, Object defaultValue)
        {
            try
            {
                _currentTran = transaction;
                // The default applies when the field is absent, unset or an ArrayList. A null
                // default leaves the property unchanged.
                Object value = CanFieldBeSet(transaction, fieldName) ? transaction.GetValue(fieldName) : defaultValue;
                SetField(sageObject, fieldName, value);
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// Sets the sage 200 object field (in the sageObject) to the value
        /// described in the transaction, but converted to a decimal with the
        /// required number of decimal places
        /// </summary>
        /// <param name="sageObject">The sage accounting object</param>
        /// <param name="fieldName">The object property</param>
        /// <param name="transaction">The source transaction</param>
        /// <param name="decimalPlaces">The number of decimal places
        /// required in the io of the Sage object</param>
        public void SetFieldDecimal(Object sageObject, String fieldName,
            Transaction transaction, int decimalPlaces)
        {
            try
            {
                _currentTran = transaction;
                if (CanFieldBeSet(transaction, fieldName))
                {
                    // Decimal.Round uses banker's rounding, so a midpoint goes to the even digit.
                    // For example 1.234565 at 5 places becomes 1.23456. String values are
                    // converted using the current culture.
                    decimal value = Decimal.Round(
                        Convert.ToDecimal(transaction.GetValue(fieldName)), decimalPlaces);
                    _accessorCache.SetProperty(sageObject, fieldName, value);
                }
            }
            finally
            {
                _currentTran = null;
            }
        }
        /// <summary>
        /// Sets the sage 200 object field (in the sageObject) to the value
        /// described in the transaction, but converted to a decimal with the
        /// required number of decimal places
        /// </summary>
        /// <param name="sageObject">The sage accounting object</param>
        /// <param name="fieldName">The object property</param>
        /// <param name="value">The source transaction value</param>
        /// <param name="decimalPlaces">The number of decimal places
        /// required in the io of the Sage object</param>
        public void SetFieldDecimal(Object sageObject, String fieldName,
            object value, int decimalPlaces)
        {
            if (value != null)
            {
                // The same rounding applies here: midpoints go to the even digit. A null value
                // leaves the property unchanged.
                decimal decimalIn = Decimal.Round(
                    Convert.ToDecimal(value), decimalPlaces);
                _accessorCache.SetProperty(sageObject, fieldName, decimalIn);
            }
        }

        /// <summary>
        /// Performs a lookup against the named transaction source field and then
        /// looks up the value passed in the foreignReference argument typically
        /// in static lookup tables (e.g. currency, tax codes, country codes).
        /// It returns an object instance to the caller.
        /// </summary>
        /// <param name="transaction">The source transaction object instance</param>
        /// <param name="localFieldId">The local field id in the transaction object</param>
        /// <param name="foreignReference">The Sage business object reference</param>
        /// <param name="foreignQueryField">THe field in the Sage business object ref</param>
        public object QueryLookupTable(Transaction transaction, String localFieldId,
                PersistentObjectCollection foreignReference, String foreignQueryField)
        {
            // Returns null when the field is unset, empty or not a string. In those cases no
            // lookup is made.
            if (transaction.IsFieldSet(localFieldId))
            {
                string foreignValue = transaction.GetValue(localFieldId) as String;
                if (!String.IsNullOrEmpty(foreignValue))
                {
                    return QueryLookupTable(foreignValue, foreignReference, foreignQueryField);
                }
            }
            return null;
        }
        /// <summary>
        /// returns an object instance to the caller.
        /// </summary>
        /// <param name="filterValue">The string to filter</param>
        /// <param name="foreignReference">The Sage business object reference</param>
        /// <param name="foreignQueryField">THe field in the Sage business object ref</param>
        public object QueryLookupTable(string filterValue,
                PersistentObjectCollection foreignReference, String foreignQueryField)
        {
            var filters = foreignReference.Query.Filters;
            filters.Clear();
            filters.Add(new Filter(foreignQueryField, filterValue));
            foreignReference.Find();
            // Zero matches throw. When several match, the first one is used.
            if (foreignReference.Count == 0)
            {
                throw new Sage200ImportException(
                    String.Format(Sage200Rsrc.GENERIC_FIELD_LOOKUP_ERR,
                    foreignReference.GetType().Name, foreignQueryField, filterValue));
            }
            return foreignReference.First;
        }

        /// <summary>
        /// Sets the object's property to a foreign key value. Does this by
        /// using the local field id to identify the local property attribute
        /// (typically an account code), and uses the persistent Sage object
        /// reference to locate the object based on one of its fields
        /// (the key field) as identified by its id.
        /// </summary>
        /// <param name="transaction">The source transaction object instance</param>
        /// <param name="localFieldId">The local field id in the transaction object</param>
        /// <param name="localObject">The object being set (sets them fk object)</param>
        /// <param name="foreignReference">The Sage business object reference</param>
        /// <param name="foreignQueryField">THe field in the Sage business object ref
        /// that we pass the filter value to.</param>
        /// <param name="throwErrorOnNullValue">When true throws an exception
        /// preventing the operation from completing if the value is empty
        /// </param>
        public void SetFieldForeignKeyObject(Transaction transaction, String localFieldId,
            Object localObject, PersistentObjectCollection foreignReference,
                String foreignQueryField, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string foreignValue = transaction.GetValue(localFieldId) as String;
                if (!String.IsNullOrEmpty(foreignValue))
                {
                    var filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, foreignValue));
                    foreignReference.Find();
                    if (foreignReference.Count == 0)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    // The property receives the matched Sage object itself, not the key value.
                    _accessorCache.SetProperty(localObject, localFieldId, foreignReference.First);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    // An empty value clears the property to null unless throwErrorOnNullValue is
                    // set.
                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        public void SetFieldForeignKeyObject(Transaction transaction, String localFieldId,
                string localObjPropId, Object localObject, 
                PersistentObjectCollection foreignReference, string foreignObjPropId,
                String foreignQueryField, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string foreignValue = transaction.GetValue(localFieldId) as String;
                if (!String.IsNullOrEmpty(foreignValue))
                {
                    var filters = foreignReference.Query.Filters;
                    filters.Clear();
                    filters.Add(new Filter(foreignQueryField, foreignValue));
                    foreignReference.Find();
                    if (foreignReference.Count == 0)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    // When foreignObjPropId is given, only that property of the matched object is
                    // copied. Otherwise the whole object is assigned.
                    if (!string.IsNullOrEmpty(foreignObjPropId))
                    {
                        _accessorCache.SetProperty(localObject, 
                            localObjPropId, 
                            _accessorCache.GetProperty(foreignReference.First, foreignObjPropId));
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
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    // An empty value clears the target property when throwing is not requested.
                    _accessorCache.SetProperty(localObject, localObjPropId, null);
                }
            }
        }
        /// <summary>
        /// Tries to set the specified field by executing the factory Fetch method and passing
        /// it the field value as a string - use this to get references to accounting objecst that
        /// implement a factory object.
        /// </summary>
        /// <param name="transaction">The source transaction object</param>
        /// <param name="localFieldId">The field containing the value to locate</param>
        /// <param name="localObject">The local Sage object</param>
        /// <param name="factory">The factory object to use</param>
        public void SetFieldFromFactoryFetch(Transaction transaction, String localFieldId,
            Object localObject, Object factory, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(localFieldId))
            {
                string foreignValue = transaction.GetValue(localFieldId) as String;
                if (!String.IsNullOrEmpty(foreignValue))
                {
                    // Reflection looks for a public instance Fetch(string) on the factory. An
                    // exception inside Fetch surfaces wrapped in a TargetInvocationException.
                    object returnObject = factory.GetType().GetMethod("Fetch", BindingFlags.Instance
                        | BindingFlags.Public, Type.DefaultBinder,
                        new Type[] { typeof(string) }, null).Invoke(factory,
                        new object[] { foreignValue });
                    // A null fetch result means the key is unknown, and it is reported as a
                    // reference error.
                    if (returnObject == null)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, returnObject);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, localFieldId, foreignValue));
                    }
                    _accessorCache.SetProperty(localObject, localFieldId, null);
                }
            }
        }

        public void SetFieldFromFactoryFetch(Transaction transaction,
            String transactionFieldId, Object sageObject, String sageFieldId,
            Object factory, bool throwErrorOnNullValue)
        {
            if (transaction.IsFieldSet(transactionFieldId))
            {
                string foreignValue = transaction.GetValue(transactionFieldId) as String;
                if (!String.IsNullOrEmpty(foreignValue))
                {
                    // This is the same Fetch(string) reflection call, with the result written to
                    // sageFieldId instead.
                    object returnObject = factory.GetType().GetMethod("Fetch", BindingFlags.Instance
                        | BindingFlags.Public, Type.DefaultBinder,
                        new Type[] { typeof(string) }, null).Invoke(factory,
                        new object[] { foreignValue });
                    if (returnObject == null)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, foreignValue));
                    }
                    _accessorCache.SetProperty(sageObject, sageFieldId, returnObject);
                }
                else
                {
                    if (throwErrorOnNullValue)
                    {
                        throw new Sage200ImportException(
                            String.Format(Sage200Rsrc.GENERIC_FIELD_REFERENCE_ERROR, transactionFieldId, foreignValue));
                    }
                    _accessorCache.SetProperty(sageObject, sageFieldId, null);
                }
            }
        }

        /// <summary>
        /// Returns the named field value from the Sage object passed
        /// in the method parameters.
        /// </summary>
        /// <param name="sageObject">The sage accounting object</param>
        /// <param name="fieldName">The field name</param>
        public object GetField(Object sageObject, String fieldName)
        {
            return _accessorCache.GetProperty(sageObject, fieldName);
        }

        /// <summary>
        /// Writes a log entry to the audit log - for the particular
        /// transform, at the error level/
        /// </summary>
        /// <param name="transaction">The transaction causing the log
        /// entry (used to locate the correct log file)</param>
        /// <param name="ex">The exception returned by the process (may be null)</param>
        /// <param name="errorMsg">The error message returned to the user
        /// concerning this transaction</param>
        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            // The exception may be null, in which case only errorMsg is logged.
            GenerateLogEntry(AuditEventType.e_Error, transaction, ex, errorMsg);
        }                

        /// <summary>
        /// Sets Analysis Code Fields relevant to the sage object 
        /// Allows the user to define different analysis code types to use for each
        /// Sage Business Object supplied.
        /// </summary>
        /// <param name="transaction">The source transaction object instance</param>
        /// <param name="analysisCodeType">The uses enumerated type defined in the Sage 200 API</param>
        /// <param name="sageObject">The sage object - needs to implement IAnalysisCoded Entity</param>

        public void SetAnalysisFields(Transaction transaction, Type analysisCodeType, IAnalysisCodedEntity sageObject)
        {
            // Analysis code mapping is delegated entirely to the helper.
            _analysisHelper.SetAnalysisCodes(transaction, analysisCodeType, sageObject);
        }
       
        /// <summary>
        /// 'Standard' Save error handler
        /// </summary>
        /// <param name="businessObject">The source object</param>
        /// <param name="args">The warning args</param>
        public void Transaction_Warnings(object businessObject, WarningArgs args)
        {
            // Save warnings are written to the console only and never reach the audit trail.
            Console.WriteLine(args.ExceptionFailureIndicator.FailureReason);
        }

        /// <summary>
        /// Implements the Sage 200 API event handling and error logging
        /// </summary>
        /// <param name="sender">The event source</param>
        /// <param name="e">The event arguments</param>
         public void SageObjectSet_Validated(object sender, ValidatedEventArgs e)
        {
            if (e.Exception != null)
            {
                if (e.Severity == ValidationSeverity.Warning)
                {
                    if (_currentTran != null)
                    {
                        GenerateLogEntry(AuditEventType.e_Warning, _currentTran, e.Exception, string.Empty);
                    }
                    // Warnings are logged and then suppressed so the Sage operation carries on.
                    // Exceptions of any other severity are left untouched and propagate. A warning
                    // raised while no transaction is recorded is suppressed without an audit
                    // entry.
                    e.SuppressException = true;
                }
            }
        }
         /// <summary>
         /// Helper function to generate log entry
         /// </summary>
         /// <param name="eventType"></param>
         /// <param name="transaction"></param>
         /// <param name="ex"></param>
         /// <param name="errorMsg"></param>
         private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, 
                    Exception ex, string errorMsg)
         {
             String resultCodeStr = string.Empty;
             int resultCodeInt = -1;
             String exMsg = string.Empty;
             if (ex != null)
             {
                 if (ex is Sage.Common.Exceptions.ApplicationException)
                 {
                     Sage.Common.Exceptions.ApplicationException appEx =
                                 (Sage.Common.Exceptions.ApplicationException)ex;
                     resultCodeInt = appEx.Number;
                     String specificExMsg = String.Empty;
                     // For Ex10010 the Sage message is replaced with a resource message that
                     // includes the nominal account rebuilt from the transaction.
                     if (ex is Ex10010Exception)
                     {
                         specificExMsg = String.Format(Sage200Rsrc.SAGE_EX10010_EX_MSG, 
                             GetNominalAccountFromTransaction(transaction));
                     }
                     else
                     {
                         specificExMsg = appEx.Message;
                     }
                     // Sage application exceptions add their number to the message. For example,
                     // error text "Save failed", number 10010 and detail "X" give "Save failed
                     // 10010 - X".
                     exMsg = String.Format("{0} {1} - {2}", errorMsg, resultCodeInt, specificExMsg);
                 }
                 else
                 {
                     exMsg = String.Format("{0} {1}", errorMsg, ex.Message);
                 }
             }
             else
             {
                 exMsg = errorMsg;
             }
             List<ErrorEntry> errors = new List<ErrorEntry>() {
                 new ErrorEntry()
                 {
                     ErrorReason = exMsg,
                     ResultCode = ex != null ? ex.GetType().Name : resultCodeStr
                 }
             };

             // Only e_Warning goes to OnWarning. Every other event type is reported as an error.
             if (eventType == AuditEventType.e_Warning)
             {
                 _auditController.OnWarning(_transformId, errors, transaction);
             }
             else
             {
                 _auditController.OnError(_transformId, errors, transaction);
             }
         }

        /// <summary>
        /// Works in conjunction with the PropertyAccessorCache to properly type cast the source object
        /// value and return the type safe object to framework consumer
        /// </summary>
        /// <param name="sageObject">The sage object receiving the source object</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="value">The source value</param>
        private object CastValueToCorrectType(Object sageObject, String fieldName, Object value)
        {
            Type propertyType = _accessorCache.GetPropertyType(sageObject, fieldName);
            if (propertyType.IsEnum)
            {
                int intVal = 0;
                // An enum value may be given either as a member name or as its integer. For
                // example "2" is not a name, but it parses to 2; if 2 is defined, Enum.Parse
                // returns that member. Anything else throws InvalidCastException.
                if (Enum.IsDefined(propertyType, value) || 
                    (int.TryParse(value.ToString(), out intVal) && Enum.IsDefined(propertyType, intVal)))
                {
                    return Enum.Parse(propertyType, value.ToString());
                }
                else
                {
                    throw new InvalidCastException(
                        string.Format(Sage200Rsrc.GENERIC_FIELD_CAST_EXCEPTION, value, propertyType.Name));
                }
            }
            else if (value.GetType() == propertyType)
            {
                return value;
            }
            else if (propertyType == typeof(string))
            {
                return value.ToString();
            }
            else if (propertyType == typeof(DateTime))
            {
                // DateTime.Parse uses the current culture. The time part is dropped, so any value
                // lands on midnight of its day.
                return DateTime.Parse(value.ToString()).Date;
            }
            else if (propertyType == typeof(decimal))
            {
                return Convert.ToDecimal(value);
            }
            else if (propertyType == typeof(int))
            {
                return Convert.ToInt32(value);
            }
            else if (propertyType == typeof(long))
            {
                return Convert.ToInt64(value);
            }
            else if (propertyType == typeof(short))
            {
                return Convert.ToInt16(value);
            }
            else if (propertyType == typeof(bool))
            {
                return Convert.ToBoolean(value);
            }
           // Property types not listed above yield null, and the caller then sets the property to
           // null.
           return null;
        }
        /// <summary>
        /// Determine whether the field can be set in the sage transaction
        /// object (exists in the transaction and is set).
        /// </summary>
        /// <param name="transaction">The transaction</param>
        /// <param name="fieldName">The field name</param>
        /// <returns>Are the conditions satisfied</returns>
        private bool CanFieldBeSet(Transaction transaction, String fieldName)
        {
            // HasField is checked before IsFieldSet, so fields the transaction does not define are
            // treated as not settable rather than queried.
            bool ret = transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
            if (ret)
            {
                // A value that came through as an ArrayList counts as not set, for the same reason
                // SetField skips lists.
                ret = !(transaction.GetValue(fieldName) is ArrayList);
            }
            return ret;
        }


       /// <summary>
       /// Returns the nominal account string ('-' separated)from the transaction
       /// </summary>
       /// <param name="transaction">Transaction instance with nominal information</param>
        private string GetNominalAccountFromTransaction(Transaction transaction)
        {
            string retVal = string.Empty;
            string costCenter = string.Empty;
            string department = string.Empty;
            string coaValue = (string)transaction.GetValueNullReturn("NominalAccount");
            // A missing nominal account yields an empty string. The error message is still
            // produced, and this never throws while logging.
            if (coaValue == null)
            {
                return retVal;
            }
            string[] coaSegments = coaValue.Split(NOMINAL_ACCOUNT_SEGMENT_SPLIT_CHAR);

            var upperBound = coaSegments.GetUpperBound(0);
            // Bad formats return an empty string instead of throwing, because this runs while an
            // error is already being logged.
            if (upperBound < 0 || upperBound > 2)
            {
                return retVal;
            }
            coaValue = coaSegments[0];
            if (upperBound > 0)
            {
                costCenter = coaSegments[1];
                if (upperBound == 2)
                {
                    department = coaSegments[2];
                }
            }
            else
            {
                costCenter = (string)transaction.GetValueNullReturn("CostCentreCode");
                department = (string)transaction.GetValueNullReturn("DepartmentCode");
            }
            // The string is always rebuilt with two dashes, even when a segment is empty. For
            // example "4000" with no cost centre or department fields gives "4000--".
            retVal = coaValue + "-" + costCenter + "-" + department;
            return retVal;
        }


       #region IDisposable Members
        /// <summary>
        /// Finalizes an instance of the wrapper.
        /// </summary>
        ~Sage200APIWrapper()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Disposes the object
        /// </summary>
        private void DisposeObj(System.IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Disposes the object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // The finalizer is suppressed because the managed collections are already disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        /// <param name="disposing">Disposing flag</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases anything. The finalizer path does nothing.
            if (disposing)
            {
                // free managed resources
                DisposeObj(_countries);
                DisposeObj(_customers);
                DisposeObj(_taxCodes);
            }
        }

        #endregion IDisposable Members

    }
}
