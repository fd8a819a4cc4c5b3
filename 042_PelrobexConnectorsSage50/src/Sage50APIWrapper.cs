/*
 * Wraps a Sage 50 SDO workspace for the import and lookup code. It creates SDO objects by type
 * name, finds records by key, reads and converts field values, and writes mapped transaction
 * values onto SDO objects. Every value write goes through SetField(object, string, object), which
 * finds the field through the object's Fields property and coerces the value with
 * CastValueToCorrectType. The transaction overloads write a mapped, non-list value and otherwise
 * fall back to a default value, a default record field, or nothing at all. Lookups scan records,
 * call FindFirst on files, or, for invoices, walk a customer's or supplier's linked transaction
 * headers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Reflection;

using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.DataStoreImport;
using Pelrobex.Data.Transform.DataStoreImport.DataStoreAudit;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;

using interop.sage50;

namespace Pelrobex.Connectors.Sage50
{
	internal class Sage50APIWrapper : IDisposable
	{
		#region Construction functions
		public Sage50APIWrapper(WorkSpace application)
		{
			_application = application;
		}

		/// <summary>
		/// The transform id and audit controller are used only when errors are reported through
		/// LogError; the lookup path builds the wrapper with an empty id and a null controller.
		/// </summary>
		public Sage50APIWrapper(WorkSpace application, string transformId, ITransformAuditController auditController)
			: this(application)
		{
			_transformId = transformId;
			_auditController = auditController;
		}
		#endregion

		#region Member properties
		public WorkSpace Application
		{
			get { return _application; }
		}

		public ITransformAuditController AuditController
		{
			get { return _auditController; }
		}

		/// <summary>
		/// Reads BASE_CURRENCY from the setup data on first access and caches it for this wrapper,
		/// so later reads don't query the workspace again.
		/// </summary>
		public byte BaseCurrency
		{
			get
			{
				if (!_hasSetBaseCurrency)
				{
					SetupData setupData = (SetupData)_application.CreateObject(nameof(SetupData));

					// SetupData holds a single row, read by position 1.
					if (!setupData.Read(1))
					{
						throw new Sage50ImportException("Could not open SetupData table");
					}

					_baseCurrency = Read<byte>(setupData, "BASE_CURRENCY");
					_hasSetBaseCurrency = true;
				}

				return _baseCurrency;
			}
		}
		#endregion

		#region Lookup
		/// <summary>
		/// Sets ACCOUNT_REF as the search key and returns the record positioned on the match, or
		/// null when Find reports none; GetSupplierByRef and GetStockCodeByRef follow the same
		/// pattern.
		/// </summary>
		public SalesRecord GetCustomerByRef(string custCode)
		{
			SalesRecord customer = (SalesRecord)_application.CreateObject(nameof(SalesRecord));

			object accountRefField = "ACCOUNT_REF";
			customer.Fields.Item(ref accountRefField).Value = custCode;

			return customer.Find(false) ? customer : null;
		}

		public PurchaseRecord GetSupplierByRef(string supplierCode)
		{
			PurchaseRecord supplier = (PurchaseRecord)_application.CreateObject(nameof(PurchaseRecord));

			object accountRefField = "ACCOUNT_REF";
			supplier.Fields.Item(ref accountRefField).Value = supplierCode;

			return supplier.Find(false) ? supplier : null;
		}

		public decimal GetTaxRateByTaxCodeId(int id)
		{
			ControlData controlData = (ControlData)_application.CreateObject(nameof(ControlData));
			// The rate field name is built from the id, so id 1 reads T1_RATE and id 20 reads
			// T20_RATE from row 1 of the control data; an id with no such field fails inside Read
			// with a Sage50ImportException.
			string tableLocation = $"T{id}_RATE";

			if (controlData.Read(1))
			{
				return Read<decimal>(controlData, tableLocation);
			}
			else
			{
				throw new Sage50ImportException("Could not open ControlData table");
			}
		}

		/// <summary>
		/// Accepts an optional leading T followed by an integer from 0 to 99: "T9" and "42" pass,
		/// while "T100", "X1", an empty value or a non-string value fail.
		/// </summary>
		public bool HasValidTaxCode(Pelrobex.Data.Transform.Transaction transaction, string fieldId)
		{
			string taxCodeId = transaction.GetValueNullReturn(fieldId) as string;
			
			if ((!string.IsNullOrEmpty(taxCodeId)))
			{
				if (taxCodeId[0] == 'T')
				{
					taxCodeId = taxCodeId.Substring(1);
				}

				int result = 0;
				if (int.TryParse(taxCodeId, out result))
				{
					if ((result >= 0) && (result <= 99))
					{
						return true;
					}
				}
			}

			return false;
		}

		public StockRecord GetStockCodeByRef(string stockCode)
		{
			StockRecord product = (StockRecord)_application.CreateObject(nameof(StockRecord));

			object stockCodeField = "STOCK_CODE";
			product.Fields.Item(ref stockCodeField).Value = stockCode;

			return product.Find(false) ? product : null;
		}

		public decimal DetermineCustomerPrice(string stockCode, string customer)
		{
			Pricing pricer = (Pricing)_application.CreateObject(nameof(Pricing));
			return Convert.ToDecimal(pricer.CustomerUnitPrice(customer, stockCode));
		}

		public decimal DetermineSupplierPrice(string stockCode, string supplier)
		{
			Pricing pricer = (Pricing)_application.CreateObject(nameof(Pricing));
			return Convert.ToDecimal(pricer.SupplierUnitPrice(supplier, stockCode));
		}
		#endregion
		#region Set SDO fields functions

		// changes targeted at taxCodeId
		public void SetTaxCodeField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction)
		{
			// Writes nothing when the code is invalid; when it is valid the parse cannot fail, so
			// "T05" is written as the integer 5.
			if (HasValidTaxCode(transaction, fieldName))
			{
				string taxCodeId = transaction.GetValueNullReturn(fieldName) as string;

				if (taxCodeId[0] == 'T')
				{
					taxCodeId = taxCodeId.Substring(1);
				}

				int taxCodeIdAsInt = 0;
				int.TryParse(taxCodeId, out taxCodeIdAsInt);

				SetField(sageObject, fieldName, taxCodeIdAsInt);
			}
		}

		/// <summary>
		/// Calls the object's Add method by late binding and returns whatever it returns, so any
		/// SDO type with a parameterless Add can be passed in.
		/// </summary>
		public object Add(object sageObject)
		{
			return sageObject.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, sageObject, null);
		}

		/// <summary>
		/// The field value is turned into text and then converted to T, and any failure, including
		/// an unknown field name, is rethrown as a Sage50ImportException carrying the field name
		/// and the original message.
		/// </summary>
		public T Read<T>(object sageObject, string fieldName)
		{
			try
			{
				return Converter.ConvertTo<T>(GetField(sageObject, fieldName).Value.ToString());
			}
			catch (Exception ex)
			{
				throw new Sage50ImportException(string.Format(
					Pelrobex.Connectors.Resources.Sage50Rsrc.GENERIC_READ_ERROR,
					fieldName,
					System.Environment.NewLine,
					ex.Message));
			}
		}

		/// <summary>
		/// Fields is read by reflection, so any SDO object exposing a Fields property works; a COM
		/// error from an unknown field name becomes a Sage50ImportException naming the field.
		/// </summary>
		public interop.sage50.Field GetField(object sageObject, string fieldName)
		{
			try
			{
				// transparent invocation to obj.Fields.Item(fieldName)
				object field = fieldName;
				object objFields = sageObject.GetType()
					.InvokeMember("Fields", BindingFlags.GetProperty, null, sageObject, null);

				return ((interop.sage50.Fields)objFields).Item(ref field);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw new Sage50ImportException(string.Format(Pelrobex.Connectors.Resources.Sage50Rsrc.GENERIC_INVALID_FIELD, fieldName));
			}
		}

		public void BulkSetField(object sageObject, string[] fieldNames, Pelrobex.Data.Transform.Transaction transaction)
		{
			// GetUpperBound(0) is Length - 1 for a one-dimensional array, so each name is visited
			// once in order.
			for (int i = 0; i <= fieldNames.GetUpperBound(0); i++)
			{
				SetField(sageObject, fieldNames[i], transaction);
			}
		}

		// There are times when there will be no source field and in these situations we don't want to set the field
		public void SetField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction)
		{
			_currentTran = transaction;

			if (CanFieldBeSet(transaction, fieldName))
			{
				SetField(sageObject, fieldName, transaction.GetValue(fieldName));
			}

			_currentTran = null;
		}

		/// <summary>
		/// When the transaction can't supply the field, defaultValue is written instead, and a null
		/// default leaves the field untouched.
		/// </summary>
		public void SetField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, object defaultValue)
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

		// Arguments supplying default fields are populated via object from another 
		public void SetField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, interop.sage50.sdoRecord defaultSDORecord)
		{
			_currentTran = transaction;

			if (CanFieldBeSet(transaction, fieldName))
			{
				SetField(sageObject, fieldName, transaction.GetValue(fieldName));
			}
			else
			{
				// If so, set the field to the data stored in defaultSDORecord
				object field = fieldName;
				interop.sage50.Field defaultSDOField = defaultSDORecord._Fields.Item(ref field);
				SetField(sageObject, fieldName, defaultSDOField.Value);
			}

			_currentTran = null;
		}

		/// <summary>
		/// Same as the previous overload, except the fallback reads defaultField, which may be
		/// named differently from the target field.
		/// </summary>
		public void SetField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, interop.sage50.sdoRecord defaultSDORecord, string defaultField)
		{
			_currentTran = transaction;

			if (CanFieldBeSet(transaction, fieldName))
			{
				SetField(sageObject, fieldName, transaction.GetValue(fieldName));
			}
			else
			{
				// If so, set the field to the data stored in defaultSDORecord
				object field = defaultField;
				interop.sage50.Field defaultSDOField = defaultSDORecord._Fields.Item(ref field);
				SetField(sageObject, fieldName, defaultSDOField.Value);
			}

			_currentTran = null;
		}

		public void SetField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, interop.sage50.SDOFile defaultSDOFile, string defaultField)
		{
			_currentTran = transaction;

			if (CanFieldBeSet(transaction, fieldName))
			{
				SetField(sageObject, fieldName, transaction.GetValue(fieldName));
			}
			else
			{
				// The fallback is the default file's current value of defaultField, read through
				// Read and so converted via its text form.
				object value = Read<object>(defaultSDOFile, defaultField);
				SetField(sageObject, fieldName, value);
			}

			_currentTran = null;
		}

		/// <summary>
		/// Null and ArrayList values are skipped silently, while the field lookup and any rejected
		/// assignment are rethrown as a Sage50ImportException naming the value and the field.
		/// </summary>
		public void SetField(object sageObject, string fieldName, object value)
		{
			try
			{
				if (value == null || value is ArrayList)
					return;

				interop.sage50.Field field = GetField(sageObject, fieldName);

				field.Value = CastValueToCorrectType(field, value);
			}
			catch (Exception ex)
			{
				throw new Sage50ImportException(string.Format(Resources.Sage50Rsrc.GENERIC_SET_ERROR, value, fieldName, System.Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// Creates a project object and attaches it by loading it with the transaction's value;
		/// SetProjectCostCode does the same with a project cost code.
		/// </summary>
		public void SetProject(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction)
		{
			if (transaction.HasField(fieldName))
			{
				if (transaction.IsFieldSet(fieldName))
				{
					interop.sage50.Project project = (interop.sage50.Project)_application.CreateProject();
					SetFieldUsingLoad(sageObject, fieldName, transaction, project);
				}
			}
		}

		public void SetProjectCostCode(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction)
		{
			if (transaction.HasField(fieldName))
			{
				if (transaction.IsFieldSet(fieldName))
				{
					interop.sage50.ProjectCostCode projectCostCode = (interop.sage50.ProjectCostCode)_application.CreateProjectCostCode();
					SetFieldUsingLoad(sageObject, fieldName, transaction, projectCostCode);
				}
			}
		}

		/// <summary>
		/// Calls Load on objToLoad with the transaction value as text and assigns the object to the
		/// property named fieldName only when Load returns true. A failed Load writes nothing and
		/// raises no error, and the transaction field name must match the target property name.
		/// </summary>
		public void SetFieldUsingLoad<T>(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, T objToLoad)
		{
			try
			{
				if (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName))
				{
					// Load
					if (Converter.ConvertTo<bool>(objToLoad.GetType().InvokeMember("Load",
						BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, objToLoad, new object[] { transaction.GetValue<string>(fieldName) })))
					{
						// Set field
						sageObject.GetType().InvokeMember(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, sageObject, new object[] { objToLoad });
					}
				}
			}
			catch (Exception ex)
			{
				throw new Sage50ImportException(string.Format(Resources.Sage50Rsrc.GENERIC_SET_ERROR, transaction.GetValue<string>(fieldName), fieldName, System.Environment.NewLine, ex.Message));
			}
		}

		/// <summary>
		/// Unlike the other setters, a missing or list-typed value is an error here, because a line
		/// item needs its text; the value goes straight to the Text property.
		/// </summary>
		public void SetDetailTextField(interop.sage50.InvoiceItem sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction)
		{
			if (CanFieldBeSet(transaction, fieldName))
			{
				string text = transaction.GetValue<string>(fieldName); // text of a line item must be present
				sageObject.Text = text;
			}
			else
			{
				throw new Sage50ImportException(string.Format("Service line items require field [{0}] to be set.", fieldName));
			}
		}

		public void SetDecimalField(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, object defaultValue, int decimalPlaces)
		{
			string stringValue = string.Empty;
			_currentTran = transaction;

			try
			{
				if (CanFieldBeSet(transaction, fieldName))
					stringValue = transaction.GetValue(fieldName) as string;
				else
					stringValue = defaultValue as string;

				// The value is rounded with decimal.Round, which uses banker's rounding: "12.3456"
				// at 2 places gives 12.35 and "2.345" gives 2.34. A value that isn't a string
				// reaches the converter as null.
				GetField(sageObject, fieldName).Value = decimal.Round(Converter.ConvertTo<decimal>(stringValue), decimalPlaces);
			}
			catch (Exception ex)
			{
				throw new Sage50ImportException(string.Format(Resources.Sage50Rsrc.GENERIC_SET_ERROR, stringValue, fieldName, System.Environment.NewLine, ex.Message));
			}
			finally
			{
				_currentTran = null;
			}
		}

		/// <summary>
		/// The text must parse to an integer that is defined in enumType, and only that integer is
		/// written; for example, "2" is accepted only if the enum has a member with value 2, and
		/// anything else throws with the enum, field and text.
		/// </summary>
		public void SetFieldByEnumeratedType(object sageObject, string fieldName, Pelrobex.Data.Transform.Transaction transaction, Type enumType)
		{
			if (CanFieldBeSet(transaction, fieldName))
			{
				string textValue = transaction.GetValue(fieldName) as string;

				int result = 0;
				if (int.TryParse(textValue, out result) && Enum.IsDefined(enumType, result))
				{
					SetField(sageObject, fieldName, result);
				}
				else
				{
					throw new Sage50ImportException(string.Format(Resources.Sage50Rsrc.GENERIC_FIELD_LOOKUP_ERR, enumType.Name, fieldName, textValue));
				}
			}
		}

		// This method is used when there is a local object field to reference another sage table object (such as SalesRecord). Here we must perform a findfirst
		// to ensure the object relationship is set to a valid reference, otherwise the result will populate a foreign key with zero (and no relation).
		public void SetFieldForeignKeyObject(
			Pelrobex.Data.Transform.Transaction transaction,
			string localFieldId,
			object localObject, 
			string foreignReference,
			string foreignQueryField,
			object defaultSDOFileRecord,
			string defaultField)
		{
			if (transaction.HasField(localFieldId) && transaction.IsFieldSet(localFieldId))
			{
				object queryValue = transaction.GetValue(localFieldId);

				if (!string.IsNullOrEmpty(queryValue as string))
				{
					object foreignEntiyRef = _application.CreateObject(foreignReference);

					// Perform query to return sage50 object record
					object field = foreignQueryField;
					object findResult = null;
					
					// Records are searched by setting the query field and calling Find, while
					// files are searched with FindFirst given the field name and the converted
					// value.
					if (foreignEntiyRef is interop.sage50.sdoRecord)
					{
						interop.sage50.sdoRecord record = foreignEntiyRef as interop.sage50.sdoRecord;
						interop.sage50.Field queryField = record._Fields.Item(ref field);
						queryField.Value = CastValueToCorrectType(queryField, queryValue);

						findResult = record.GetType().InvokeMember("Find",
							BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, record, new object[] { false });
					}
					else if (foreignEntiyRef is interop.sage50.SDOFile)
					{
						interop.sage50.SDOFile file = foreignEntiyRef as interop.sage50.SDOFile;

						interop.sage50.Field queryField = (file._Fields as interop.sage50.Fields).Item(ref field);

						findResult = file.GetType().InvokeMember("FindFirst",
							BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, file, new object[] { foreignQueryField, CastValueToCorrectType(queryField, queryValue) });
					}
																									
					if ((bool)findResult)
					{
						SetField(localObject, localFieldId, queryValue);							
					}
					else
					{
						throw new Sage50ImportException(string.Format(Resources.Sage50Rsrc.GENERIC_FIELD_REFERENCE_ERROR, foreignReference, queryValue));
					}
				}
			}
			else
			{
				// First determine if the transaction object holds the relevant data for our new object, this is the ideal preference. 
				// (i.e. check if we have separate tax account information for our original transaction)
				if (defaultSDOFileRecord != null)
				{
					SetField(localObject, localFieldId, Read<object>(defaultSDOFileRecord, defaultField));
				}
				else
				{
					SetField(localObject, localFieldId, string.Empty);
				}
			}
		}
		#endregion
		#region Lookup functions

		/// <summary>
		/// Clears every result slot, then returns true only when a record matches, filling
		/// resultValues in the same order as returnFields; resultValues must therefore be at least
		/// as long as returnFields. An empty lookupValue returns false without creating any object.
		/// </summary>
		public bool GetFieldsFromObject(string sage50Object, string lookupField, string lookupValue, string[] returnFields, ref string[] resultValues)
		{
			bool matchFound = false;

			for (int i = 0; i < resultValues.Length; i++)
				resultValues[i] = string.Empty;

			// Invoice lookups go through LookupInvoice, which reads lookupField and lookupValue as
			// parallel comma-separated lists.
			if (sage50Object == nameof(LookupInvoice))
			{
				return LookupInvoice(lookupField, lookupValue, returnFields, false, ref resultValues);
			}

			if (!string.IsNullOrEmpty(lookupValue))
			{
				object sage50Entity = null;
				try
				{
					sage50Entity = _application.CreateObject(sage50Object);
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					throw new Sage50LookupException(string.Format(Resources.Sage50Rsrc.LOOKUP_INVALID_SAGE_OBJECT_ERR, sage50Object));
				}

				object lookupFieldRef = lookupField;

				if (sage50Entity is interop.sage50.sdoRecord)
				{
					interop.sage50.sdoRecord sage50Obj = sage50Entity as interop.sage50.sdoRecord;
					// MoveFirst returning false means the table is empty, so matchFound stays
					// false.
					matchFound = (bool)sage50Obj.GetType().InvokeMember("MoveFirst",
						BindingFlags.InvokeMethod, null, sage50Obj, null);

					if (matchFound)
					{
						// Go through each record until we find a match
						do
						{
							if (Read<string>(sage50Obj, lookupField) == lookupValue)
							{
								matchFound = true;
								break;
							}
							matchFound = (bool)sage50Obj.GetType().InvokeMember("MoveNext",
								BindingFlags.InvokeMethod, null, sage50Obj, null);
						}
						while (matchFound);
					}
				}
				else if (sage50Entity is interop.sage50.SDOFile)
				{
					interop.sage50.SDOFile sage50File = sage50Entity as interop.sage50.SDOFile;

					Field lookupFieldTest = GetField(sage50File, lookupField);
					// padString is true here, so a varchar search value is padded to the field
					// width, for example "AB" in an 8-character field becomes "AB" followed by six
					// spaces.
					matchFound = (bool)sage50File.GetType().InvokeMember("FindFirst",
						BindingFlags.IgnoreCase | BindingFlags.InvokeMethod, null, sage50File, new object[] { lookupFieldRef, CastValueToCorrectType(lookupFieldTest, lookupValue, true) });
				}
				else if (sage50Entity is interop.sage50.TransactionPost)
				{
					// we handle invoice lookups now because of the need for changing the line of access (via stubs etc)
				}
				else
				{
					throw new Sage50LookupException(string.Format(Resources.Sage50Rsrc.LOOKUP_UNKOWN_TYPE, sage50Object));
				}

				if (matchFound)
				{
					for (int i = 0; i < returnFields.Length; i++)
					{
						resultValues[i] = Read<string>(sage50Entity, returnFields[i]);
					}
				}
			}

			return matchFound;
		}
		#endregion
		#region Helper functions

		public bool FieldMapped(Pelrobex.Data.Transform.Transaction transaction, string fieldName)
		{
			return transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName);
		}

		/// <summary>
		/// Reports a failure event to the audit controller under this wrapper's transform id, so it
		/// needs the constructor that supplies a controller.
		/// </summary>
		public void LogError(Pelrobex.Data.Transform.Transaction transaction, Exception ex, string errorMsg)
		{
			GenerateLogEntry(AuditEventType.Fail, transaction, ex, errorMsg);
		}
		#endregion

		#region Private functions

		/// <summary>
		/// A field counts as settable only when it is mapped, set and its value is not an
		/// ArrayList.
		/// </summary>
		private bool CanFieldBeSet(Pelrobex.Data.Transform.Transaction transaction, string fieldName)
		{
			bool fieldSet = FieldMapped(transaction, fieldName);

			if (fieldSet)
			{
				// Exclude array list type (as they are unexpected for DB import)
				fieldSet = !(transaction.GetValue(fieldName) is System.Collections.ArrayList);
			}

			return fieldSet;
		}

		private bool LookupInvoice(string searchFieldString, string searchValueString, string[] returnFields, bool throwNoMatch, ref string[] resultValues)
		{
			// Field names and values are positional pairs, so "TYPE,ACCOUNT_REF,INV_REF" with
			// "SI,ABC01,1001" looks up sales invoice 1001 on account ABC01; the order of the names
			// doesn't matter, but each of the three must be present.
			char[] fieldSplit = { ',' };
			string[] searchFields = searchFieldString.Split(fieldSplit);
			string[] searchValues = searchValueString.Split(fieldSplit);

			//  First the search parameters must be supplied
			TransType type = TranslateDocumentType(GetValue("TYPE", searchFields, searchValues));
			string accountRef = GetValue("ACCOUNT_REF", searchFields, searchValues);
			string invRef = GetValue("INV_REF", searchFields, searchValues);

			// For lookups we cannot simply create a TransactionPost invoice object and perform a find first
			// instead we have to get to the stub record (customer or supplier) and use their link to the transaction.
			// We can null check against the validity of the stub retrieved e.g. GetCustomerByRef.
			HeaderData transactionStub = null; // this can be Customer or Supplier

			// Sales invoices and credits (SI, SC) are reached through the customer record, and
			// purchase ones (PI, PC) through the supplier record; an unknown account yields a null
			// stub through ?. and the method returns false.
			switch (type)
			{
				case TransType.sdoSI:
				case TransType.sdoSC:
					{
						transactionStub = (HeaderData)GetCustomerByRef(accountRef)?.Link;
						break;
					}
				case TransType.sdoPI:
				case TransType.sdoPC:
					{
						transactionStub = (HeaderData)GetSupplierByRef(accountRef)?.Link;
						break;
					}
			}

			if (transactionStub == null)
			{
				return false;
			}

			// An empty list has no first record to examine.
			if (!transactionStub.MoveFirst())
			{
				return false;
			}

			do
			{
				// A header matches only when both its TYPE equals the requested transaction type
				// and its INV_REF equals the requested reference exactly.
				if ( (Read<int>(transactionStub, "TYPE") == (int)type) &&
					(Read<string>(transactionStub, "INV_REF") == invRef) )
				{
					for (int i = 0; i < returnFields.Length; i++)
					{
						resultValues[i] = Read<string>(transactionStub, returnFields[i]);
					}

					return true;
				}
			} while (transactionStub.MoveNext());

			return false;
		}

		/// <summary>
		/// Returns the value at the same position as fieldName in the search fields, and throws a
		/// Sage50LookupException when that name is missing.
		/// </summary>
		private static string GetValue(string fieldName, string[] searchFields, string[] searchValues)
		{
			int fieldPosition = Array.IndexOf(searchFields, fieldName);
			(fieldPosition >= 0).Check<Sage50LookupException>($"[{fieldName}] field not specified.");

			return searchValues[fieldPosition];
		}

		/// <summary>
		/// Only the upper-case codes PI, PC, SI and SC are recognised; any other text, including
		/// lower case, throws a Sage50ImportException.
		/// </summary>
		private TransType TranslateDocumentType(string docType)
		{
			switch (docType)
			{
				case "PI":
					return TransType.sdoPI;
				case "PC":
					return TransType.sdoPC;
				case "SI":
					return TransType.sdoSI;
				case "SC":
					return TransType.sdoSC;
				default:
					throw new Sage50ImportException("Cannot translate [" + docType + "] to a transaction type.");
			}
		}

		/// <summary>
		/// COM errors also log their HRESULT ErrorCode. ResultCode is the exception's type name, or
		/// null when only a message is logged.
		/// </summary>
		private void GenerateLogEntry(AuditEventType eventType, Pelrobex.Data.Transform.Transaction transaction, Exception ex, string errorMsg)
		{
			string msg = string.Empty;

			if (ex != null)
			{
				if (ex is System.Runtime.InteropServices.COMException)
				{
					System.Runtime.InteropServices.COMException comEx = (System.Runtime.InteropServices.COMException)ex;
					msg = string.Format("{0} {1} - {2}", errorMsg, comEx.ErrorCode, comEx.Message);
				}
				else
				{
					msg = string.Format("{0} {1}", errorMsg, ex.Message);
				}
			}
			else
			{
				msg = errorMsg;
			}

			_auditController.OnError(_transformId, new List<ErrorEntry>() { new ErrorEntry() { ErrorReason = msg, ResultCode = ex?.GetType().Name } }, transaction);
		}

		private object CastValueToCorrectType(interop.sage50.Field field, object value)
		{
			return CastValueToCorrectType(field, value, false);
		}

		/// <summary>
		/// Converts the value to suit the field's SDO type. Any conversion error returns the
		/// original value unchanged, so bad data only surfaces when the field rejects the
		/// assignment. A non-string value reaches the date and varchar branches as null, throws,
		/// and so passes through unchanged, and types not listed are not converted.
		/// </summary>
		private object CastValueToCorrectType(interop.sage50.Field field, object value, bool padString)
		{
			try
			{
				VarType varType = field.Type;

				switch (varType)
				{
					case VarType.sdoInteger:
						return Converter.ConvertTo<int>(value as string);
					case VarType.sdoDate:
						// The time of day is discarded and only the date part is kept.
						return DateTime.Parse(value as string).Date;
					case VarType.sdoDouble:
						// Rounded to the field's own decimal places, so 1.23456 into a 2-place
						// field becomes 1.23.
						return decimal.Round(Converter.ConvertTo<decimal>(value as string), (int)field.DecimalPlaces);
					case VarType.sdoVarChar:
						// A shorter string is kept, or padded when padString is set, while an
						// equal or longer one is cut to the field width, for example "ABCDEFGHIJ"
						// into an 8-character field gives "ABCDEFGH".
						if ((value as string).Length < field.Length)
						{
							if (padString)
								return (value as string).PadRight((int)field.Length);
							else
								return value;
						}
						else return (value as string).Substring(0, (int)field.Length);

					case VarType.sdoTinyInt:
						return Converter.ConvertTo<sbyte>(value as string);
					case VarType.sdoSmallInt:
						// "true" and "false" are stored as 1 and 0, and any other text is parsed
						// as a short.
						bool boolValue = false;
						if (bool.TryParse(value as string, out boolValue))
							return Convert.ToInt32(boolValue);
						else
							return Converter.ConvertTo<short>(value as string);
				}
			}
			catch (Exception)
			{
				// cast only - we continue compound processing. Return the value as-is
			}

			return value;
		}

		~Sage50APIWrapper()
		{
			// Do not re-create Dispose clean-up code here.
			// Calling Dispose(false) is optimal in terms of
			// readability and maintainability.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			// Use SuppressFinalize in case a subclass 
			// of this type implements a finalizer.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only drops the reference to the workspace; the COM workspace is owned and released by
		/// Sage50Logon.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// get rid of managed resources
				_application = null;
			}
		}
		#endregion

		#region private member variables
		private readonly ITransformAuditController _auditController;
		private readonly string _transformId;
		private WorkSpace _application;
		private byte _baseCurrency;
		/// <summary>
		/// Holds the transaction being written by the SetField and SetDecimalField overloads while
		/// they run.
		/// </summary>
		private Pelrobex.Data.Transform.Transaction _currentTran;
		/// <summary>
		/// Set once BaseCurrency has read the setup data, so that _baseCurrency is served from the
		/// cache afterwards.
		/// </summary>
		private bool _hasSetBaseCurrency;
		#endregion		
	}
}
