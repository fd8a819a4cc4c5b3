namespace Pelrobex.Connectors.Sage50
{
  using Data.Transform;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using Utils;

  /// <summary>
  /// Wrapper class enclosing commonly used sage 50 operations
  /// </summary>
  internal class Sage50APIWrapper : IDisposable
  {
    /// <summary>
    /// Both are only assigned by the three-argument constructor, so LogError with a wrapper built
    /// from the workspace alone has no audit controller to report to.
    /// </summary>
    private readonly ITransformAuditController _auditController;
    private readonly string _transformId;
    private static char[] fieldSplit = new char[] { ',' };
    private interop.sage50.WorkSpace _application;
    /// <summary>
    /// Cached on first read of BaseCurrency and kept for the lifetime of the wrapper;
    /// _hasSetBaseCurrency records that the cache is filled, so a zero currency is not read again.
    /// </summary>
    private byte _baseCurrency;
    /// <summary>
    /// Set for the duration of each transaction-based SetField call and cleared to null afterwards;
    /// nothing shown reads it, so it only reflects the call in progress.
    /// </summary>
    private Transaction _currentTran;
    private bool _hasSetBaseCurrency;

    public Sage50APIWrapper(interop.sage50.WorkSpace application)
    {
      _application = application;
    }

    public Sage50APIWrapper(interop.sage50.WorkSpace application, string transformId, ITransformAuditController auditController) : this(application)
    {
      _transformId = transformId;
      _auditController = auditController;
    }

    public interop.sage50.WorkSpace Application
    {
      get
      {
        return _application;
      }
    }

    public ITransformAuditController AuditController
    {
      get
      {
        return _auditController;
      }
    }

    public byte BaseCurrency
    {
      get
      {
        if (!_hasSetBaseCurrency)
        {
          // The base currency is read from the SetupData object under the field name BASE_CURRENCY
          // and converted to a byte, so a value above 255 fails in Read.
          var sageBaseCurrency = (interop.sage50.SetupData)_application.CreateObject("SetupData");

          // SetupData holds a single row, read by position 1.
          if (!sageBaseCurrency.Read(1))
          {
            throw new Sage50ImportException("Could not open SetupData table");
          }

          _baseCurrency = Read<byte>(sageBaseCurrency, "BASE_CURRENCY");
          _hasSetBaseCurrency = true;
        }

        return _baseCurrency;
      }
    }

    /// <summary>
    /// Obtains a customer record in sage 50 by reference
    /// </summary>
    /// <param name="custCode">Customer account code</param>
    /// <returns>Sage50 customer object</returns>
    public interop.sage50.SalesRecord GetCustomerByRef(string custCode)
    {
      var sageCust = (interop.sage50.SalesRecord)_application.CreateObject("SalesRecord");

      // The account reference is written into the record's key field before Find, so Find(false)
      // searches by that key; a missing account yields null, not an exception.
      object queryField = "ACCOUNT_REF";
      sageCust.Fields.Item(ref queryField).Value = custCode;

      return sageCust.Find(false) ? sageCust : null;
    }

    /// <summary>
    /// Obtains a supplier record in sage 50 by reference
    /// </summary>
    /// <param name="supplierCode">Supplier account code</param>
    /// <returns>Sage50 supplier object</returns>
    public interop.sage50.PurchaseRecord GetSupplierByRef(string supplierCode)
    {
      var sageSupp = (interop.sage50.PurchaseRecord)_application.CreateObject("PurchaseRecord");

      object queryField = "ACCOUNT_REF";
      sageSupp.Fields.Item(ref queryField).Value = supplierCode;

      return sageSupp.Find(false) ? sageSupp : null;
    }

    /// <summary>
    /// Obtains the tax rate for the specified tax code id from sage 50
    /// </summary>
    /// <param name="id">The tax code to extract the rate for</param>
    /// <returns>Tax percentage</returns>
    public decimal GetTaxRateByTaxCodeId(int id)
    {
      var controlData = (interop.sage50.ControlData)_application.CreateObject("ControlData");
      // The field name is built from the id, so id 1 reads field T1_RATE; only ids with a matching
      // field in ControlData can be read, others fail in GetField.
      string queryField = string.Format("T{0}_RATE", id);
      
      // Record 1 of ControlData holds the rates; if it cannot be read the import fails with an
      // exception instead of returning a zero rate.
      if (controlData.Read(1))
      {
        return Read<decimal>(controlData, queryField);
      }

      throw new Sage50ImportException("Could not open ControlData table");
    }

    /// <summary>
    /// Parses and checks to see if the supplied field contains a valid tax code.
    /// </summary>
    /// <param name="transaction">The transaction</param>
    /// <param name="fieldId">The id of the field containing the tax code to check</param>
    /// <returns>True if the tax code in the supplied field is valid, false otherwise</returns>
    public bool HasValidTaxCode(Transaction transaction, string fieldId)
    {
      string taxCodeString = transaction.GetValueNullReturn(fieldId) as string;

      if (!string.IsNullOrEmpty(taxCodeString))
      {
        // A leading T is accepted and stripped, so "T5" and "5" are both valid and give code 5;
        // null, empty, non-numeric or out-of-range values give false.
        if (taxCodeString[0] == 'T')
        {
          taxCodeString = taxCodeString.Substring(1);
        }

        int code = 0;
        // Only codes 0 to 99 are treated as valid; "T100" or "-1" return false.
        if (int.TryParse(taxCodeString, out code) && code >= 0 && code <= 99)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Finds a cost code by reference
    /// </summary>
    /// <param name="stockCode">The code to lookup</param>
    /// <returns>The cost code stock record, or null if lookup failed</returns>
    public interop.sage50.StockRecord GetStockCodeByRef(string stockCode)
    {
      var sageStock = (interop.sage50.StockRecord)_application.CreateObject("StockRecord");

      object queryField = "STOCK_CODE";
      sageStock.Fields.Item(ref queryField).Value = stockCode;

      return sageStock.Find(false) ? sageStock : null;
    }

    /// <summary>
    /// Returns the sales price for a stock code and customer
    /// </summary>
    /// <param name="stockCode">The stock code to check</param>
    /// <param name="customer">The customer to check</param>
    /// <returns>The value</returns>
    public decimal DetermineCustomerPrice(string stockCode, string customer)
    {
      var pricing = (interop.sage50.Pricing)_application.CreateObject("Pricing");
      return Convert.ToDecimal(pricing.CustomerUnitPrice(customer, stockCode));
    }

    public decimal DetermineSupplierPrice(string stockCode, string supplier)
    {
      var pricing = (interop.sage50.Pricing)_application.CreateObject("Pricing");
      return Convert.ToDecimal(pricing.SupplierUnitPrice(supplier, stockCode));
    }

    /// <summary>
    /// Sets the tax code field in Sage
    /// </summary>
    /// <param name="sageObject">The sage object to set</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction containing the tax field to process</param>
    public void SetTaxCodeField(
      object sageObject,
      string fieldName,
      Transaction transaction)
    {
      // An invalid or missing tax code leaves the field untouched instead of failing, so the
      // record keeps whatever value it already had.
      if (HasValidTaxCode(transaction, fieldName))
      {
        string taxCodeString = transaction.GetValueNullReturn(fieldName) as string;

        // The T prefix is stripped as in HasValidTaxCode; the parse cannot fail here because the
        // value was already checked.
        if (taxCodeString[0] == 'T')
        {
          taxCodeString = taxCodeString.Substring(1);
        }

        int code = 0;
        int.TryParse(taxCodeString, out code);

        SetField(sageObject, fieldName, code);
      }
    }

    /// <summary>
    /// Invokes the Add operation on the supplied sage50 object
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <returns>The result of the add operation</returns>
    public object Add(object sageObject)
    {
      // Add is called by reflection so any SDO object exposing an Add method can be passed; a
      // missing method surfaces as a reflection exception.
      return sageObject.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, sageObject, null);
    }

    /// <summary>
    /// Strips value from a given field
    /// </summary>
    /// <typeparam name="T">The expected return type</typeparam>
    /// <param name="sageObject">The associated sage50 entity to read from</param>
    /// <param name="fieldName">The field name to check</param>
    /// <returns>The value stored in the field.</returns>
    public T Read<T>(object sageObject, string fieldName)
    {
      try
      {
        var field = GetField(sageObject, fieldName);
        // The raw value goes through its string form before conversion, so a null field value
        // throws and is reported as a read error for that field.
        return Converter.ConvertTo<T>(field.Value.ToString());
      }
      catch (Exception ex)
      {
        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_READ_ERROR, fieldName, Environment.NewLine, ex.Message));
      }
    }

    /// <summary>
    /// Retrives a field object from a given sage50 entity
    /// </summary>
    /// <param name="sageObject">The associated sage50 entity to read from</param>
    /// <param name="fieldName">The field name to check</param>
    /// <returns>The sage50 field entity</returns>
    public interop.sage50.Field GetField(object sageObject, string fieldName)
    {
      try
      {
        object queryField = fieldName;
        // Fields is fetched late-bound so this works for any SDO record or file type; an unknown
        // field name raises a COMException that becomes an invalid-field error.
        var fields = (interop.sage50.Fields)sageObject.GetType().InvokeMember("Fields", BindingFlags.GetProperty, null, sageObject, null);
        return fields.Item(ref queryField);
      }
      catch (COMException)
      {
        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_INVALID_FIELD, fieldName));
      }
    }

    /// <summary>
    /// Sets field values in bulk
    /// </summary>
    /// <param name="sageObject">The sage object to set fields for</param>
    /// <param name="fieldNames">The field names to set</param>
    /// <param name="transaction">The transaction to set field values from</param>
    public void BulkSetField(object sageObject, string[] fieldNames, Transaction transaction)
    {
      // GetUpperBound(0) is the last index, so every name is set in array order.
      for (int i = 0; i <= fieldNames.GetUpperBound(0); i++)
      {
        this.SetField(sageObject, fieldNames[i], transaction);
      }
    }

    /// <summary>
    /// Sets the supplied sage50 object field
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    public void SetField(object sageObject, string fieldName, Transaction transaction)
    {
      // _currentTran is cleared after the call but not in a finally block, so an exception from
      // SetField leaves it pointing at this transaction.
      _currentTran = transaction;
      if (CanFieldBeSet(transaction, fieldName))
      {
        // The cast to object selects the value overload below instead of recursing into this
        // transaction overload.
        SetField(sageObject, fieldName, (object)transaction.GetValue(fieldName));
      }
      _currentTran = null;
    }

    /// <summary>
    /// Sets the supplied sage50 object field, and defaults to a static value if not set
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="defaultValue">The default value to use</param>
    public void SetField(object sageObject, string fieldName, Transaction transaction, object defaultValue)
    {
      _currentTran = transaction;
      if (CanFieldBeSet(transaction, fieldName))
      {
        SetField(sageObject, fieldName, (object)transaction.GetValue(fieldName));
      }
      else
      {
        // The default is used when the field is unmapped, unset or holds a list value.
        SetField(sageObject, fieldName, defaultValue);
      }
      _currentTran = null;
    }

    /// <summary>
    /// Sets the supplied sage50 object field and default to a sage50 object field if not set
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="defaultSDORecord">The sage50 record to use as a default value</param>
    public void SetField(object sageObject, string fieldName, Transaction transaction, interop.sage50.sdoRecord defaultSDORecord)
    {
      _currentTran = transaction;
      if (CanFieldBeSet(transaction, fieldName))
      {
        SetField(sageObject, fieldName, (object)transaction.GetValue(fieldName));
      }
      else
      {
        object queryField = fieldName;
        // The same field name is read from the default record, so both records must expose a field
        // with that name.
        var field = defaultSDORecord._Fields.Item(ref queryField);
        SetField(sageObject, fieldName, (object)field.Value);
      }
      _currentTran = null;
    }

    /// <summary>
    /// Sets the supplied sage50 object field and defaults to another sage50 object's field if not
    /// set.
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="defaultSDORecord">The sage50 object used as a default value</param>
    /// <param name="defaultField">The sage50 object's field name to set the field value to</param>
    public void SetField(object sageObject, string fieldName, Transaction transaction, interop.sage50.sdoRecord defaultSDORecord, string defaultField)
    {
      _currentTran = transaction;
      if (CanFieldBeSet(transaction, fieldName))
      {
        SetField(sageObject, fieldName, (object)transaction.GetValue(fieldName));
      }
      else
      {
        object queryField = defaultField;
        var field = defaultSDORecord._Fields.Item(ref queryField);
        SetField(sageObject, fieldName, (object)field.Value);
      }
      _currentTran = null;
    }

    /// <summary>
    /// Sets the supplied sage50 object field and defaults to another sage50 object's field if not
    /// set.
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="defaultSDOFile">The sage50 object used as a default value</param>
    /// <param name="defaultField">The sage50 object's field name to set the field value to</param>
    public void SetField(object sageObject, string fieldName, Transaction transaction, interop.sage50.SDOFile defaultSDOFile, string defaultField)
    {
      _currentTran = transaction;
      if (CanFieldBeSet(transaction, fieldName))
      {
        SetField(sageObject, fieldName, (object)transaction.GetValue(fieldName));
      }
      else
      {
        object queryField = defaultField;
        // The default is read as its string form through Read, so the value passed on is text,
        // then cast to the target field's type.
        object field = this.Read<object>(defaultSDOFile, defaultField);
        SetField(sageObject, fieldName, field);
      }
      _currentTran = null;
    }

    public void SetField(
      object sageObject,
      string fieldName,
      object value)
    {
      try
      {
        // Null and list values are skipped silently, leaving the field unchanged.
        if ((value != null) && !(value is ArrayList))
        {
          interop.sage50.Field field = GetField(sageObject, fieldName);
          // The value is converted to the field's SDO type first; if conversion fails the original
          // value is assigned and SDO decides whether to accept it.
          field.Value = this.CastValueToCorrectType(field, value);
        }
      }
      catch (Exception ex)
      {
        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_SET_ERROR, value, fieldName, Environment.NewLine, ex.Message));
      }
    }

    public void SetProject(object sageObject, string fieldName, Transaction transaction)
    {
      if (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName))
      {
        interop.sage50.Project objToLoad = (interop.sage50.Project)_application.CreateProject();

        SetFieldUsingLoad(sageObject, fieldName, transaction, objToLoad);
      }
    }

    public void SetProjectCostCode(object sageObject, string fieldName, Transaction transaction)
    {
      if (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName))
      {
        interop.sage50.ProjectCostCode objToLoad = (interop.sage50.ProjectCostCode)_application.CreateProjectCostCode();

        SetFieldUsingLoad(sageObject, fieldName, transaction, objToLoad);
      }
    }

    public void SetFieldUsingLoad<T>(object sageObject, string fieldName, Transaction transaction, T objToLoad)
    {
      try
      {
        if (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName))
        {
          // Load is called by name with the mapped string; a false result leaves the property
          // unset without any error.
          bool result = Converter.ConvertTo<bool>(
                            objToLoad.GetType().InvokeMember("Load",
                            BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null,
                            objToLoad, new object[] { transaction.GetValue<string>(fieldName) }));

          if (result)
          {
            // The property named fieldName on the target is set to the loaded object, so the field
            // name must match a public property of the target.
            sageObject.GetType().InvokeMember(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, sageObject, new object[] { objToLoad });
          }
        }
      }
      catch (Exception ex)
      {
        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_SET_ERROR,
                                                      transaction.GetValue<string>(fieldName),
                                                      fieldName, Environment.NewLine, ex.Message));
      }
    }

    public void SetDetailTextField(interop.sage50.InvoiceItem sageObject, string fieldName, Transaction transaction)
    {
      if (CanFieldBeSet(transaction, fieldName))
      {
        var detailText = transaction.GetValue<string>(fieldName);
        sageObject.Text = detailText;
      }
      else
      {
        // Unlike the other setters, a missing value here is an error and is not skipped.
        throw new Sage50ImportException(string.Format("Service line items require field [{0}] to be set.", fieldName));
      }
    }

    /// <summary>
    /// Sets the field to the supplied decimal places
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="defaultValue">The default value to use</param>
    /// <param name="decimalPlaces">The dp to use</param>
    public void SetDecimalField(object sageObject, string fieldName, Transaction transaction, object defaultValue, int decimalPlaces)
    {
      string value = string.Empty;
      _currentTran = transaction;
      try
      {
        if (CanFieldBeSet(transaction, fieldName))
        {
          value = transaction.GetValue(fieldName) as string;
        }
        else
        {
          // When unmapped, the default must be a string; a non-string default becomes null before
          // conversion.
          value = defaultValue as string;
        }

        // Rounds to the given places before writing, so 12.345 with 2 places is written as 12.34
        // under decimal.Round's banker's rounding.
        GetField(sageObject, fieldName).Value = decimal.Round(Converter.ConvertTo<decimal>(value), decimalPlaces);
      }
      catch (Exception ex)
      {
        throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_SET_ERROR, value,
                                                      fieldName, Environment.NewLine, ex.Message));
      }
      finally
      {
        _currentTran = null;
      }
    }

    /// <summary>
    /// Sets the value of a given sage 50 field as one of its enumerated types
    /// </summary>
    /// <param name="sageObject">The sage50 object</param>
    /// <param name="fieldName">The field name to set</param>
    /// <param name="transaction">The transaction to fetch the field value from</param>
    /// <param name="enumType">The enumeration type associated with the field.</param>
    public void SetFieldByEnumeratedType(object sageObject, string fieldName, Transaction transaction, Type enumType)
    {
      if (CanFieldBeSet(transaction, fieldName))
      {
        string value = transaction.GetValue(fieldName) as string;

        int docType = 0;
        // Only integers defined in enumType are accepted; text names such as enum member names are
        // rejected with a lookup error.
        if (int.TryParse(value, out docType) && Enum.IsDefined(enumType, docType))
        {
          SetField(sageObject, fieldName, docType);
        }
        else
        {
          throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_LOOKUP_ERR, enumType.Name, fieldName, value));
        }
      }
    }

    public void SetFieldForeignKeyObject(
      Transaction transaction,
      string localFieldId,
      object localObject,
      string foreignReference,
      string foreignQueryField,
      object defaultSDOFileRecord,
      string defaultField)
    {
      if (transaction.HasField(localFieldId) && transaction.IsFieldSet(localFieldId))
      {
        object localValue = transaction.GetValue(localFieldId);
        // A mapped but empty or non-string value is skipped entirely, without a lookup and without
        // the default.
        if (!string.IsNullOrEmpty(localValue as string))
        {
          object lookupRecord = this._application.CreateObject(foreignReference);
          object queryField = foreignQueryField;
          object recExists = null;

          if (lookupRecord is interop.sage50.sdoRecord)
          {
            var sdoRecordObject = lookupRecord as interop.sage50.sdoRecord;
            // For a record the key field is filled and Find(false) is called; for a file FindFirst
            // is called with the field name and converted value.
            var field = sdoRecordObject._Fields.Item(ref queryField);
            field.Value = this.CastValueToCorrectType(field, localValue);
            recExists =
                    sdoRecordObject.GetType().InvokeMember("Find",
                        BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, sdoRecordObject,
                        new object[] { false });
          }
          else if (lookupRecord is interop.sage50.SDOFile)
          {
            var sdoFile = lookupRecord as interop.sage50.SDOFile;
            // ReSharper disable once PossibleNullReferenceException
            var field = (sdoFile._Fields as interop.sage50.Fields).Item(ref queryField);
            recExists =
                    sdoFile.GetType().InvokeMember("FindFirst", BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null,
                        sdoFile,
                        new object[] { queryField, this.CastValueToCorrectType(field, localValue) });
          }

          // Any lookup object that is neither a record nor a file leaves recExists null, and the
          // bool cast then throws.
          if ((bool)recExists)
          {
            SetField(localObject, localFieldId, localValue);
          }
          else
          {
            throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, foreignReference,
                                                            localValue));
          }
        }
      }
      else if (defaultSDOFileRecord != null)
        SetField(localObject, localFieldId, Read<object>(defaultSDOFileRecord, defaultField));
      else
        SetField(localObject, localFieldId, (object)string.Empty);
    }

    /// <summary>
    /// Obtains values from a specific object based on supplied search criteria.
    /// </summary>
    /// <param name="sage50Object">The name of the sage50 object to search</param>
    /// <param name="lookupField">The field name to evaluate for a true lookup</param>
    /// <param name="lookupValue">The value to compare</param>
    /// <param name="returnFields">The fields to extract values from if true found</param>
    /// <param name="resultValues">The found values, if found</param>
    /// <returns>True if the search returned a positive match</returns>
    public bool GetFieldsFromObject(
      string sage50Object,
      string lookupField,
      string lookupValue,
      string[] returnFields,
      ref string[] resultValues)
    {
      dynamic match = false;

      // Results are blanked first so a failed lookup never returns stale values; resultValues must
      // be at least as long as returnFields.
      for (int i = 0; i < resultValues.Length; i++)
      {
        resultValues[i] = string.Empty;
      }

      // "LookupInvoice" is a pseudo object name routed to the invoice search, where lookupField
      // and lookupValue hold comma-separated lists.
      if (sage50Object == "LookupInvoice")
      {
        return LookupInvoice(lookupField, lookupValue, returnFields, false, ref resultValues);
      }

      // Test for blank values
      if (!string.IsNullOrEmpty(lookupValue))
      {
        object sdoObject = null;

        try
        {
          sdoObject = _application.CreateObject(sage50Object);
        }
        catch (COMException)
        {
          throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_INVALID_SAGE_OBJECT_ERR, sage50Object));
        }

        object queryField = lookupField;
        if (sdoObject is interop.sage50.sdoRecord)
        {
          var sdoRecord = sdoObject as interop.sage50.sdoRecord;

          // Records are scanned one by one from the first row, comparing the field's string form
          // exactly; this is a linear search over the whole table.
          match = (bool)sdoRecord.GetType().InvokeMember("MoveFirst", BindingFlags.InvokeMethod, null, sdoRecord, null);
          if (match)
          {
            while (match)
            {
              if (Read<string>(sdoRecord, lookupField) == lookupValue)
              {
                match = true;
                break;
              }

              match = (bool)sdoRecord.GetType().InvokeMember("MoveNext", BindingFlags.InvokeMethod, null, sdoRecord, null);
            }
          }
        }
        else if (sdoObject is interop.sage50.SDOFile)
        {
          var sdoFile = sdoObject as interop.sage50.SDOFile;
          var field = GetField(sdoFile, lookupField);
          // Passing true pads text values to the field length, so the search value matches the
          // stored padded form.
          match = sdoFile.GetType().InvokeMember("FindFirst", BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, sdoFile, new object[] { queryField, this.CastValueToCorrectType(field, lookupValue, true) });
        }
        else if (sdoObject is interop.sage50.TransactionPost)
        {
          // pass, do nothing
        }
        else
        {
          throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_UNKOWN_TYPE, sage50Object));
        }

        // The return fields are read from the current position, which is the matched row after the
        // scan or FindFirst.
        if (match)
        {
          for (int i = 0; i < returnFields.Length; i++)
          {
            resultValues[i] = Read<string>(sdoObject, returnFields[i]);
          }
        }
      }

      return match;
    }

    /// <summary>
    /// Checks if a given field is mapped within the transaction
    /// </summary>
    /// <param name="transaction">The transaction</param>
    /// <param name="fieldName">The field name to check</param>
    /// <returns>True if the field is mapped</returns>
    public bool FieldMapped(Transaction transaction, string fieldName)
    {
      return transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
    }

    /// <summary>
    /// Logs an error to the audit log
    /// </summary>
    /// <param name="transaction">The transaction associated with the error</param>
    /// <param name="ex">The exception that was thrown</param>
    /// <param name="errorMsg">The native error message received from the exception</param>
    public void LogError(Transaction transaction, Exception ex, string errorMsg)
    {
      GenerateLogEntry(AuditEventType.eEventError, transaction, ex, errorMsg);
    }

    private bool CanFieldBeSet(Transaction transaction, string fieldName)
    {
      bool success = FieldMapped(transaction, fieldName);

      if (success)
      {
        object value = transaction.GetValue(fieldName);
        // List values are never written as single fields, so they count as not settable and fall
        // through to any default.
        success = !(value is ArrayList);
      }

      return success;
    }

    private bool LookupInvoice(
      string searchFieldString,
      string searchValueString,
      string[] returnFields,
      bool throwNoMatch,
      ref string[] resultValues)
    {
      // Fields and values are paired by position, for example fields "TYPE,ACCOUNT_REF,INV_REF"
      // with values "SI,C001,123"; a value containing a comma shifts every later pair.
      string[] searchFields = searchFieldString.Split(fieldSplit);
      string[] searchValues = searchValueString.Split(fieldSplit);

      // All three keys must be present or GetValue throws; TYPE must be PI, PC, SI or SC.
      var docType = TranslateDocumentType(GetValue("TYPE", searchFields, searchValues));
      string entityRef = GetValue("ACCOUNT_REF", searchFields, searchValues);
      string invoiceRef = GetValue("INV_REF", searchFields, searchValues);

      interop.sage50.HeaderData linkRef = null;

      switch (docType)
      {
        case interop.sage50.TransType.sdoSI:
        case interop.sage50.TransType.sdoSC:
        {
          var cust = GetCustomerByRef(entityRef);
          // Invoices are reached through the customer or supplier Link header data, so only that
          // account's documents are scanned; an unknown account yields false.
          linkRef = (interop.sage50.HeaderData)cust?.Link;
        }
          break;

        case interop.sage50.TransType.sdoPI:
        case interop.sage50.TransType.sdoPC:
        {
          var supplier = GetSupplierByRef(entityRef);
          linkRef = (interop.sage50.HeaderData)supplier?.Link;
        }
          break;
      }

      if (linkRef == null)
      {
        return false;
      }

      // The do-while tests the first row before MoveNext, so a single-row list is still checked.
      if (!linkRef.MoveFirst())
      {
        return false;
      }

      do
      {
        if (Read<int>(linkRef, "TYPE") == (int)docType && Read<string>(linkRef, "INV_REF") == invoiceRef)
        {
          for (int i = 0; i < returnFields.Length; i++)
          {
            resultValues[i] = this.Read<string>(linkRef, returnFields[i]);
          }

          return true;
        }
      }
      while (linkRef.MoveNext());

      return false;
    }

    private static string GetValue(string fieldName, string[] searchFields, string[] searchValues)
    {
      int index = Array.IndexOf(searchFields, fieldName);
      ((index >= 0)).Check<Sage50LookupException>("[" + fieldName + "] field not specified.");

      // searchValues may be shorter than searchFields, in which case the index lookup throws
      // instead of returning a value.
      return searchValues[index];
    }

    private interop.sage50.TransType TranslateDocumentType(string docType)
    {
      switch (docType)
      {
        case "PI":
          return interop.sage50.TransType.sdoPI;

        case "PC":
          return interop.sage50.TransType.sdoPC;

        case "SI":
          return interop.sage50.TransType.sdoSI;

        case "SC":
          return interop.sage50.TransType.sdoSC;

        default:
          throw new Sage50ImportException("Cannot translate [" + docType + "] to a transaction type.");
      }
    }

    /// <summary>
    /// Generates a system specific log entry
    /// </summary>
    /// <param name="eventType">The audit event type to log</param>
    /// <param name="transaction">The transaction</param>
    /// <param name="ex">The exception to log</param>
    /// <param name="errorMsg">The base error message to log</param>
    private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex, string errorMsg)
    {
      string reason = string.Empty;
      // resultCode is not passed on; the log's ResultCode is the exception type name, or null when
      // no exception is given.
      int resultCode = -1;

      if (ex != null)
      {
        if (ex is COMException)
        {
          var comEx = (COMException)ex;
          // COM errors include the HRESULT, giving "msg code - text"; other exceptions give "msg
          // text".
          reason = string.Format("{0} {1} - {2}", errorMsg, comEx.ErrorCode, comEx.Message);
        }
        else
        {
          reason = string.Format("{0} {1}", errorMsg, ex.Message);
        }
      }
      else
      {
        reason = errorMsg;
      }

      // Generate log entry
      _auditController.OnError(_transformId, new List<Log.Model.ErrorEntry> { new Log.Model.ErrorEntry() { ErrorReason = reason, ResultCode = ex?.GetType().Name } }, transaction);
    }

    private dynamic CastValueToCorrectType(interop.sage50.Field field, dynamic value)
    {
      return this.CastValueToCorrectType(field, value, false);
    }

    private dynamic CastValueToCorrectType(interop.sage50.Field field, dynamic value, bool padString)
    {
      try
      {
        var type = field.Type;
        string stringValue = value as string;
        switch (type)
        {
          case interop.sage50.VarType.sdoTinyInt:
            // Text is read from value as string, so a non-string value becomes null here and
            // usually fails conversion, falling back to the raw value in the catch.
            return Converter.ConvertTo<sbyte>(stringValue);

          case interop.sage50.VarType.sdoInteger:
            return Converter.ConvertTo<int>(stringValue);

          case interop.sage50.VarType.sdoDate:
            // Only the date part is kept; the time of day is discarded.
            return DateTime.Parse(stringValue).Date;

          case interop.sage50.VarType.sdoDouble:
            return decimal.Round(Converter.ConvertTo<decimal>(stringValue), (int)field.DecimalPlaces);

          case interop.sage50.VarType.sdoVarChar:
            //do some padding
            return stringValue.Length < field.Length ? padString ? stringValue.PadRight((int)field.Length) : stringValue : stringValue.Substring(0, (int)field.Length);

          case interop.sage50.VarType.sdoSmallInt:
            //Is this boolean?
            bool val = false;
            // "true" and "false" become 1 and 0 for flag fields; other text is parsed as a 16-bit
            // integer.
            if (bool.TryParse(stringValue, out val))
              return Convert.ToInt32(val);
            else
              return Converter.ConvertTo<Int16>(stringValue);

          default:
            return value;
        }
      }
      catch (Exception)
      {
        // Any conversion failure returns the original value, so errors surface when SDO rejects
        // the assignment rather than here.
        return value;
      }
    }

    /// <summary>
    /// Disposes of a given object if not null
    /// </summary>
    /// <param name="obj">The IDisposable object to dispose</param>
    private void DisposeObj(IDisposable obj)
    {
      if (obj != null)
      {
        obj.Dispose();
        obj = null;
      }
    }

    #region IDisposable implementation

    ~Sage50APIWrapper()
    {
      Dispose(false);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the reference is dropped; the workspace's COM lifetime belongs to Sage50Logon,
        // which releases it in Close.
        _application = null;
      }
    }

    #endregion IDisposable implementation
  }
}
