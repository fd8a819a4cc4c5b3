/*
 * Wraps one Sage 50 workspace so importers can look up records, read fields and write transaction
 * values without handling COM field access themselves. Most writes end in SetField(object, string,
 * object), which finds the field through a late-bound Fields lookup, converts the value to the
 * field's Sage type with CastValueToCorrectType and assigns it. The transaction overloads first
 * use CanFieldBeSet to check that the field is mapped, set and not a list. Lookup helpers create
 * Sage objects by name and search them with Find or FindFirst. Failures surface as
 * Sage50ImportException or Sage50LookupException, and LogError reports them to the audit
 * controller under the transform id.
 */
using Pelrobex.Connectors.Sage50.Resources;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using sage = interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
    /// <summary>
    /// Basic Wrapper for the Sage50API object just to simplify the interface
    /// and maintain one reference to the workspace
    /// </summary>
    internal class Sage50APIWrapper : IDisposable
    {
        #region Data Members

        private readonly ITransformAuditController _auditController;
        private sage.WorkSpace _application;
        /// <summary>
        /// Base currency cached on the first read of BaseCurrency; _hasSetBaseCurrency records that
        /// the read succeeded, so later reads skip the Sage query.
        /// </summary>
        private byte _baseCurrency;
        /// <summary>
        /// Holds the transaction being written while a SetField or SetDecimalField call runs, and
        /// is reset to null at the end of the call.
        /// </summary>
        private Transaction _currentTran;
        private bool _hasSetBaseCurrency;
        private readonly string _transformId;

        #endregion

        #region Public Methods

        /// <summary>
        /// Leaves the transform id and the audit controller null, so LogError and AuditController
        /// have no controller to work with on instances built this way.
        /// </summary>
        public Sage50APIWrapper(sage.WorkSpace application)
        {
            _application = application;
        }

        public Sage50APIWrapper(
            sage.WorkSpace application, string transformId, ITransformAuditController auditController) : this(application)
        {
            _transformId = transformId;
            _auditController = auditController;
        }

        public sage.WorkSpace Application
        {
            get { return _application; }
        }

        public ITransformAuditController AuditController
        {
            get { return _auditController; }
        }

        /// <summary>
        /// The first get reads BASE_CURRENCY from SetupData as a byte. A read failure throws
        /// Sage50ImportException before the flag is set, so the next get tries again.
        /// </summary>
        public byte BaseCurrency
        {
            get
            {
                if (!_hasSetBaseCurrency)
                {
                    sage.SetupData sd = (sage.SetupData)_application.CreateObject("SetupData");
                    _baseCurrency = Read<byte>(sd, "BASE_CURRENCY");
                    _hasSetBaseCurrency = true;
                }
                return _baseCurrency;
            }
        }

        /// <summary>
        /// Return a Sage50 SalesRecord based on customer code.
        /// </summary>
        /// <remarks>
        /// Will return null if the reference does not exist.
        /// </remarks>
        public sage.SalesRecord GetCustomerByRef(string custCode)
        {
            // Searches by placing the code in a new record's ACCOUNT_REF field and calling
            // Find(false); on success that same record object is returned.
            sage.SalesRecord cr = (sage.SalesRecord)_application.CreateObject("SalesRecord");
            object fld = "ACCOUNT_REF";
            cr.Fields.Item(ref fld).Value = custCode;
            if (cr.Find(false)) return cr;

            return null;
        }

        /// <summary>
        /// Return a Sage50 PurchaseRecord based on supplier code.
        /// </summary>
        /// <remarks>
        /// Will return null if the reference does not exist.
        /// </remarks>
        public sage.PurchaseRecord GetSupplierByRef(string supplierCode)
        {
            // Same search as GetCustomerByRef, run against PurchaseRecord; PLSupplier treats a
            // null result as a new supplier.
            sage.PurchaseRecord sr = (sage.PurchaseRecord)_application.CreateObject("PurchaseRecord");
            object fld = "ACCOUNT_REF";
            sr.Fields.Item(ref fld).Value = supplierCode;
            if (sr.Find(false)) return sr;

            return null;
        }

        /// <summary>
        /// Builds the rate field name from the id, so 9 gives "T9_RATE", and reads it from
        /// ControlData record 1; if that record cannot be read, the method throws instead of
        /// returning a rate.
        /// </summary>
        public decimal GetTaxRateByTaxCodeId(int id)
        {
            sage.ControlData cd = (sage.ControlData)_application.CreateObject("ControlData");
            string fieldName = string.Format("T{0}_RATE", id);
            if (cd.Read(1))
            {
                return Read<decimal>(cd, fieldName);
            }
            throw new Sage50ImportException("Could not open ControlData table");
        }

        /// <summary>
        /// Accepts an optional leading upper-case T followed by a whole number from 0 to 99. "T00"
        /// and "5" pass, "T" and "T100" fail, and a missing or empty value returns false.
        /// </summary>
        public bool HasValidTaxCode(Transaction transaction, string fieldId)
        {
            string tc = transaction.GetValueNullReturn(fieldId) as string;
            if (!string.IsNullOrEmpty(tc))
            {
                if (tc[0] == 'T') tc = tc.Substring(1);
                int tax = 0;

                //the T00 tax code is 0
                if (int.TryParse(tc, out tax) && tax >= 0 && tax <= 99)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return a Sage50 StockRecord based on stock code.
        /// </summary>
        /// <remarks>
        /// Will return null if the reference does not exist.
        /// </remarks>
        public sage.StockRecord GetStockCodeByRef(string stockCode)
        {
            // Same Find pattern as the customer and supplier lookups, keyed on STOCK_CODE.
            sage.StockRecord sr = (sage.StockRecord)_application.CreateObject("StockRecord");
            object fld = "STOCK_CODE";
            sr.Fields.Item(ref fld).Value = stockCode;
            if (sr.Find(false)) return sr;

            return null;
        }

        /// <summary>
        /// Repeats the T-stripping and parse from HasValidTaxCode. Because that check already
        /// passed on the same string, tax holds the code here, so "T20" is written as 20.
        /// </summary>
        public void SetTaxCodeField(object sageObject, string fieldName, Transaction transaction)
        {
            if (HasValidTaxCode(transaction, fieldName))
            {
                string tc = transaction.GetValueNullReturn(fieldName) as string;
                if (tc[0] == 'T') tc = tc.Substring(1);
                int tax = 0;
                int.TryParse(tc, out tax);

                SetField(sageObject, fieldName, tax);
            }
        }

        public object Add(object sageObject)
        {
                // Calls the object's Add method through late binding with no arguments, so no
                // typed reference is needed; Add's return value is passed back as object.
                return sageObject.GetType().InvokeMember("Add",
                            System.Reflection.BindingFlags.InvokeMethod,
                            null,
                            sageObject,
                            null);

        }

        /// <summary>
        /// Converts through the field value's string form, so T must be a type Converter.ConvertTo
        /// can build from text. Any failure, including an unknown field, is rethrown as
        /// Sage50ImportException naming the field.
        /// </summary>
        public T Read<T>(object sageObject, string fieldName)
        {
            try
            {
                sage.Field field = GetField(sageObject, fieldName);

                return Converter.ConvertTo<T>(field.Value.ToString());
            }
            catch (Exception e)
            {
                throw new Sage50ImportException(
                    string.Format(Sage50Rsrc.GENERIC_READ_ERROR, fieldName, 
                    Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// Fields is fetched by reflection, so any Sage object exposing that property can be
        /// passed. A COMException from the lookup, as for an unknown field name, becomes
        /// Sage50ImportException.
        /// </summary>
        public sage.Field GetField(object sageObject, string fieldName)
        {
            try
            {
                object fieldId = fieldName;

                return (sage.Field)((sage.Fields)sageObject.
                    GetType().InvokeMember("Fields",
                    System.Reflection.BindingFlags.GetProperty,
                    null,
                    sageObject,
                    null)).
                    Item(ref fieldId);
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                throw new Sage50ImportException(
                    string.Format(Sage50Rsrc.GENERIC_INVALID_FIELD, fieldName));
            }
        }

        /// <summary>
        /// Writes each name in order through the transaction overload, so unmapped or list-valued
        /// fields are skipped; an empty array does nothing because its upper bound is -1.
        /// </summary>
        public void BulkSetField(object sageObject, string[] fieldNames, Transaction transaction)
        {
            for(int i = 0; i <= fieldNames.GetUpperBound(0); i++)
            {
                SetField(sageObject, fieldNames[i], transaction);
            }
        }

        /// <summary>
        /// Writes the transaction's value only when CanFieldBeSet allows it; otherwise the Sage
        /// field keeps its current value.
        /// </summary>
        public void SetField(object sageObject, string fieldName, Transaction transaction)
        {
			_currentTran = transaction;
            if (CanFieldBeSet(transaction, fieldName))
            {                
                SetField(sageObject, fieldName, transaction.GetValue(fieldName));
            }
			_currentTran = null;
        }

        /// <summary>
        /// Like the overload above, except that an unmapped, unset or list-valued field gets
        /// defaultValue instead.
        /// </summary>
        public void SetField(object sageObject, string fieldName, Transaction transaction,  object defaultValue)
        {
			_currentTran = transaction;
            if (CanFieldBeSet(transaction, fieldName))
            {
                SetField(sageObject, fieldName, transaction.GetValue(fieldName));
            }
            else
            {
                SetField(sageObject, fieldName, defaultValue);
            }
			_currentTran = null;
        }

        /// <summary>
        /// The default comes from the field of the same name on another Sage record, read through
        /// its _Fields collection.
        /// </summary>
        public void SetField(object sageObject, string fieldName, Transaction transaction,
                             sage.sdoRecord defaultSDORecord)
        {
			_currentTran = transaction;
            if (CanFieldBeSet(transaction, fieldName))
            {
                SetField(sageObject, fieldName, transaction.GetValue(fieldName));
            }
            else
            {
                object fieldId = fieldName;
                sage.Field field = defaultSDORecord._Fields.Item(ref fieldId);
                SetField(sageObject, fieldName, field.Value);
            }
			_currentTran = null;
        }

        /// <summary>
        /// The default comes from a field with a different name, defaultField, on the given record.
        /// </summary>
        public void SetField(object sageObject, string fieldName, Transaction transaction,
                          sage.sdoRecord defaultSDORecord, string defaultField)
        {
			_currentTran = transaction;
            if (CanFieldBeSet(transaction, fieldName))
            {
                SetField(sageObject, fieldName, transaction.GetValue(fieldName));
            }
            else
            {
                object fieldId = defaultField;
                sage.Field field = defaultSDORecord._Fields.Item(ref fieldId);
                SetField(sageObject, fieldName, field.Value);
            }
			_currentTran = null;
        }

        /// <summary>
        /// The default is read with Read&lt;object&gt;, which goes through the value's string form
        /// before being cast to the target field's type.
        /// </summary>
        public void SetField(object sageObject, string fieldName, Transaction transaction,
                        sage.SDOFile defaultSDOFile, string defaultField)
        {
			_currentTran = transaction;
            if (CanFieldBeSet(transaction, fieldName))
            {
                SetField(sageObject, fieldName, transaction.GetValue(fieldName));
            }
            else
            {
                object sdoValue = Read<object>(defaultSDOFile, defaultField);
                SetField(sageObject, fieldName, sdoValue);
            }
			_currentTran = null;
        }

        /// <summary>
        /// A null or ArrayList value is ignored without error; any failure in the field lookup or
        /// the assignment is rethrown naming both the value and the field.
        /// </summary>
        public void SetField(object sageObject, string fieldName, object value)
        {
            try
            {
                if (value != null && !(value is ArrayList))
                {
                    sage.Field field = GetField(sageObject, fieldName);
                    field.Value = CastValueToCorrectType(field, value);
                }
            }
            catch (Exception e)
            {
                throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_SET_ERROR,
                                                                value, fieldName, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// Unlike the other setters this field is mandatory: when it cannot be set, the method
        /// throws rather than leaving the item's Text unchanged.
        /// </summary>
        public void SetDetailTextField(sage.InvoiceItem sageObject, string fieldName, Transaction transaction)
        {
			if (CanFieldBeSet(transaction, fieldName))
			{
				string detail = transaction.GetValue<string>(fieldName);
				sageObject.Text = detail;
			}
			else throw new Sage50ImportException(string.Format("Service line items require field [{0}] to be set.",fieldName));
		}

        /// <summary>
        /// Takes the value from the transaction or, if CanFieldBeSet fails, from defaultValue; a
        /// default that is not a string is treated as null. The value is then rounded to
        /// decimalPlaces with decimal.Round's to-even rule, so 12.345 at 2 places is stored as
        /// 12.34.
        /// </summary>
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
                    value = defaultValue as string;
                }

                sage.Field field = GetField(sageObject, fieldName);
                field.Value = decimal.Round(Converter.ConvertTo<decimal>(value),
                   decimalPlaces);
            }
            catch (Exception e)
            {
                throw new Sage50ImportException(string.Format(Sage50Rsrc.GENERIC_SET_ERROR,
                    value, fieldName, Environment.NewLine, e.Message));
            }
            finally
            {
                _currentTran = null;
            }
        }

        /// <summary>
        /// An unmapped field is left alone. A set value must parse as an integer that enumType
        /// defines, so "2" passes only if the enum has a member with value 2; anything else throws
        /// naming the enum and the field.
        /// </summary>
        public void SetFieldByEnumeratedType(object sageObject, string fieldName, Transaction transaction, Type enumType)
        {
            if (CanFieldBeSet(transaction, fieldName))
            {
                string enumVal = transaction.GetValue(fieldName) as string;
                int enumValOut = 0;
                if (int.TryParse(enumVal, out enumValOut) &&
                    Enum.IsDefined(enumType, enumValOut))
                {
                    SetField(sageObject, fieldName, enumValOut);
                }
                else throw new Sage50ImportException(
                    string.Format(Sage50Rsrc.GENERIC_FIELD_LOOKUP_ERR, enumType.Name, fieldName, enumVal));
            }
        }

        /// <summary>
        /// This method determines whether the value being set is valid based on a reference
        /// foreign key object. If localFieldId is set in the transaction, is set, we check against
        /// a reference foreign key(Sage file object Query field) to see if the value exists so that it does not 
        /// cause errors in Sage.
        /// </summary>   
        public void SetFieldForeignKeyObject(Transaction transaction, string localFieldId, object localObject, string foreignReference,
                                             string foreignQueryField, object defaultSDOFileRecord, string defaultField)
        {
            // The field must both exist in the transaction and be set. A present but empty string
            // value, or a value that is not a string, passes this test but fails the next one, so
            // nothing is written.
            if (transaction.HasField(localFieldId) && transaction.IsFieldSet(localFieldId))
            {
                object refSetValue = transaction.GetValue(localFieldId);
                if (!(string.IsNullOrEmpty(refSetValue as string)))
                {
                    //get the file we're basing our query on
                    object serviceQueryDBObject = _application.CreateObject(foreignReference);
                    object serviceQueryField = foreignQueryField;
                    object dboResult = null;

                    if (serviceQueryDBObject is sage.sdoRecord)
                    {
                        sage.sdoRecord dboRecord = serviceQueryDBObject as sage.sdoRecord;
                        sage.Field field = dboRecord._Fields.Item(ref serviceQueryField);
                        // The lookup value is first converted to the query field's type, so a
                        // string longer than the field is cut to the field's length before the
                        // search.
                        field.Value = CastValueToCorrectType(field, refSetValue);

                        dboResult = dboRecord.GetType().InvokeMember(
                                "Find",
                                BindingFlags.IgnoreCase | BindingFlags.InvokeMethod,
                                null,
                                dboRecord,
                                new object[] { false });
                    }
                    else if (serviceQueryDBObject is sage.SDOFile)
                    {
                        sage.SDOFile dboFile = serviceQueryDBObject as sage.SDOFile;
                        sage.Field field = (dboFile._Fields as sage.Fields).Item(ref serviceQueryField);

                        dboResult = dboFile.GetType().InvokeMember(
                                "FindFirst",
                                BindingFlags.IgnoreCase | BindingFlags.InvokeMethod,
                                null,
                                dboFile,
                                new object[] { serviceQueryField, CastValueToCorrectType(field, refSetValue) });
                    }

                    //Set the reference object property to the TranId that has been already provided
                    if ((bool)dboResult)
                    {
                        //service code valid so then map it
                        SetField(localObject, localFieldId, refSetValue);
                    }
                    else
                    {
                        // The error names the referenced object and the value that could not be
                        // found there.
                        throw new Sage50ImportException(
                            string.Format(Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, foreignReference, refSetValue));
                    }
                }
            }
            //if we have no service code set, use the default if the workspace setting has this value
            //else set to empty string
            else
            {
                // Only a non-null default record supplies a value. PLSupplier passes null, so its
                // unmapped lookup fields are written as an empty string.
                if (defaultSDOFileRecord != null)
                {
                    SetField(
                        localObject,
                        localFieldId,
                        Read<object>(defaultSDOFileRecord, defaultField));
                }
                else
                {
                    SetField(localObject, localFieldId, string.Empty);
                }
            }
        }

        /// <summary>
        /// Clears every resultValues slot first, so callers see empty strings on a miss;
        /// resultValues must be at least as long as returnFields. An empty lookupValue returns
        /// false without touching Sage.
        /// </summary>
        public bool GetFieldsFromObject(
            string sage50Object,
            string lookupField,
            string lookupValue,
            string[] returnFields,
            ref string[] resultValues)
        {
            //reset the result fields
            bool found = false;
            for (int i = 0; i < resultValues.Length; i++)
            {
                resultValues[i] = string.Empty;
            }

            if (!string.IsNullOrEmpty(lookupValue))
            {
                //evaluate the Sage50Object to determine the type we're up against
                object serviceQueryDBObject = null;
                try
                {
                    // An object name Sage cannot create becomes a Sage50LookupException that names
                    // it.
                    serviceQueryDBObject = _application.CreateObject(sage50Object);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_INVALID_SAGE_OBJECT_ERR, sage50Object));
                }

                object serviceQueryField = lookupField;

                if (serviceQueryDBObject is sage.sdoRecord)
                {
                    sage.sdoRecord dboRecord = serviceQueryDBObject as sage.sdoRecord;
                    // Records are searched by walking from MoveFirst and comparing each
                    // lookupField value as an exact string. The loop ends on a match, or when
                    // MoveNext returns false, which leaves found false.
                    found = (bool)dboRecord.GetType().InvokeMember("MoveFirst",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                dboRecord,
                                null);

                    if (found)
                    {
                        do //reiterate looking for the value we've been given
                        {
                            //We require a string in the file to compare
                            string val = Read<string>(dboRecord, lookupField);
                            if (val == lookupValue)
                            {
                                found = true;
                                break;
                            }
                            found = (bool)dboRecord.GetType().InvokeMember(
                                "MoveNext",
                                System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                dboRecord,
                                null);
                        } while (found);
                    }
                }
                else if (serviceQueryDBObject is sage.SDOFile)
                {
                    sage.SDOFile dboFile = serviceQueryDBObject as sage.SDOFile;
                    // Files are searched with FindFirst using the value padded to the field
                    // length, so "AB" in a 4-character field is sent as "AB  ".
                    sage.Field field = GetField(dboFile, lookupField);

                    found = (bool)dboFile.GetType().InvokeMember(
                                "FindFirst",
                                BindingFlags.IgnoreCase | BindingFlags.InvokeMethod,
                                null,
                                dboFile,
                                new object[] { serviceQueryField, CastValueToCorrectType(field, lookupValue, true)});
                }
                else
                {
                    throw new Sage50LookupException(string.Format(Sage50Rsrc.LOOKUP_UNKOWN_TYPE, sage50Object));
                }

                if (found)
                {
                    // On a match, each return field is read as a string from the searched object
                    // into the same index of resultValues.
                    for (int i = 0; i < returnFields.Length; i++)
                    {
                        resultValues[i] = Read<string>(serviceQueryDBObject, returnFields[i]);
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Helper method to return true/false after checking of field mapping.
        /// Use this method to make code more intuitive.
        /// </summary>
        public bool FieldMapped(Transaction transaction, string fieldName)
        {
            // A field counts as mapped only if the transaction both has it and marks it as set.
            return (transaction.HasField(fieldName) &&
                    transaction.IsFieldSet(fieldName));
        }

        #endregion

        #region Public Log Methods

        public void LogError(Transaction transaction, Exception ex, string errorMsg)
        {
            // Turns the exception and the message into a single audit error entry; this needs the
            // audit controller from the three-argument constructor.
            GenerateLogEntry(AuditEventType.Error, transaction, ex, errorMsg);
        }

        #endregion Public Log Methods

        #region Private Methods

        /// <summary>
        /// Internal check for a valid field in the transaction as well as
        /// a validation that the field is not set to contain a collection of values
        /// </summary>
        private bool CanFieldBeSet(Transaction transaction, string fieldName)
        {
            // A mapped value that is an ArrayList is rejected, because these setters write single
            // values.
            bool isSet = FieldMapped(transaction, fieldName);

            if(isSet)
            {
                isSet = (!(transaction.GetValue(fieldName) is ArrayList));
            }

            return isSet;
        }

        /// <summary>
        /// Casts a value to the correct data type according to the Sage50 fieldtype
        /// </summary>
        /// <param name="field">The field to determine the type</param>
        /// <param name="value">The value to convert to the correct type</param>
        private object CastValueToCorrectType(sage.Field field, object value)
        {
            return CastValueToCorrectType(field, value, false);
        }

        /// <summary>
        /// Conversion follows the Sage field type. If any conversion throws, for example on a null
        /// or non-numeric string, the original value is returned unchanged and the later assignment
        /// decides whether Sage accepts it.
        /// </summary>
        private object CastValueToCorrectType(sage.Field field, object value, bool padString)
        {
            try
            {
                sage.VarType varType = field.Type;

                switch (varType)
                {
                    case sage.VarType.vtBoolean:
                        // Boolean fields receive an sbyte converted from the text.
                        return Converter.ConvertTo<sbyte>(value as string);
                    case sage.VarType.vtInteger:
                        return Converter.ConvertTo<int>(value as string);
                    case sage.VarType.vtDate:
                        // The time of day is dropped and only the date part is kept.
                        return DateTime.Parse(value as string).Date;
                    case sage.VarType.vtCurrency:
                        // Currency values are rounded to the field's own number of decimal places.
                        return decimal.Round(Converter.ConvertTo<decimal>(value as string),
                            field.DecimalPlaces);
                    case sage.VarType.vtString:
                        string stringValue = value as string;
                        // With a field length of 8, "ABC" stays "ABC", or becomes "ABC     " when
                        // padString is set, and "ABCDEFGHIJ" becomes "ABCDEFGH"; a string exactly
                        // 8 long is returned whole.
                        if (stringValue.Length < field.Length)
                        {
                            if (padString)
                            {
                                return stringValue.PadRight((int)field.Length);
                            }
                            else
                            {
                                return stringValue;
                            }
                        }
                        else
                        {
                            return stringValue.Substring(0, (int)field.Length);
                        }
                    case sage.VarType.vtOle:
                        bool setF = false;
                        // "true" and "false" become 1 and 0; any other text is read as a short.
                        if (bool.TryParse((value as string), out setF))
                        {
                            return Convert.ToInt32(setF);
                        }
                        else
                        {
                            return Converter.ConvertTo<short>(value as string);
                        }
                    default:
                        return value;
                }
            }
            catch (Exception)
            {
                return value;
            }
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

        #region Private Logging Methods

        private void GenerateLogEntry(AuditEventType eventType, Transaction transaction, Exception ex,
            string errorMsg)
        {
            //log the errors so that we can review the results later on
            string eLog = string.Empty;
            // COM errors add their numeric error code to the message. The entry's ResultCode is
            // the exception's type name, such as Sage50ImportException, or empty when no exception
            // is given.
            if (ex != null)
            {
                if (ex is System.Runtime.InteropServices.COMException)
                {
                    System.Runtime.InteropServices.COMException comex = (System.Runtime.InteropServices.COMException)ex;
                    eLog = string.Format("{0} {1} - {2}",
                                          errorMsg, comex.ErrorCode, comex.Message);
                }
                else
                {
                    eLog = string.Format("{0} {1}" ,errorMsg, ex.Message);
                }
            }
            else
            {
                eLog = errorMsg;
            }


            _auditController.OnError(
                _transformId,
                new List<ErrorEntry>()
                        {
                            new ErrorEntry()
                            {
                                ErrorReason =
                                    eLog,
                                ResultCode =
                                    ex != null ? ex.GetType().Name : string.Empty
                            }
                        },
                transaction);
        }

        #endregion

        #region IDisposable Members

        ~Sage50APIWrapper()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops the workspace reference; disconnecting and releasing the COM workspace is
        /// done by Sage50Logon.Close, not here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _application = null;
            }
        }

        #endregion
    }
}
