using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting;
using Sage.Accounting.Financials;
using Sage.ObjectStore;
using Field = Sage.ObjectStore.Builder.Field;
using System.Linq;

namespace Pelrobex.Connectors45.Sage200
{
	internal class ExtenderFieldHelper
	{
		private Dictionary<string, ExtenderField> _extenderFields;

		/// <summary>
		/// Gets all the extender fields for a certain Sage 200 entity, used to list any available fields
		/// </summary>
		public static List<string> GetExtenderFields(string sageType)
		{
			var sageObject = GetSageObject(sageType);
			return GetExtenderFields(sageObject).Values.Select(f => f.Name).ToList();
		}

		/// <summary>
		/// Maps extender fields from the Transaction to the Sage 200 IMetaDataObject,
		/// typically used when creating or updating an object in Sage 200
		/// </summary>
		public void SetExtenderFields(Transaction transaction, IMetaDataObject sageObject, string sageType)
		{
			// The field map comes from the first object passed and is reused for later calls on
			// this instance, so one instance should serve a single entity type.
			if (_extenderFields == null)
			{
				_extenderFields = GetExtenderFields(sageObject);
			}
			foreach (ExtenderField extenderField in _extenderFields.Values)
			{
				// Incoming fields carry an Extender- prefix; the Sage field name is the part after
				// it.
				var fieldName = "Extender-" + extenderField.Name;
				if (transaction.HasField(fieldName) && transaction.IsFieldSet(fieldName)) {
					sageObject.Fields[extenderField.Name].Value =
						CastValueToCorrectType(extenderField, transaction.GetFieldValues(fieldName));
				}
			}
		}
		
		private static Dictionary<string, ExtenderField> GetExtenderFields(IMetaDataObject sageObject)
		{
			if (sageObject == null) {
				return new Dictionary<string, ExtenderField>();
			}
			return sageObject.Fields
				.Where(f => f.IsAddInField && !((Field)f).Name.EndsWith("X"))
				.ToDictionary(f => ((Field)f).Name, f =>
					new ExtenderField {Name = ((Field) f).Name, Type = ((Field) f).Type});
		}

		private static IMetaDataObject GetSageObject(string sageType) {
			switch (sageType) {
				//persistent types can't be passed through only object stores, so use PLPostedSupplierTrans instead
				case "PLInvoice":
				case "POPMatchInvCredCoordinator":
					return new PersistentPLPostedSupplierTrans().First;
				default:
					return null;
			}
		}
		private class ExtenderField
		{
			public Type Type { get; set; }
			public string Name { get; set; }
		}

		//see https://msdn.microsoft.com/en-us/library/hh713030.aspx
		private object CastValueToCorrectType(ExtenderField extenderField, object value)
		{
			var extenderType = extenderField.Type;
			if (extenderType.IsEnum)
			{
				// Sage 200 2011 supports enums but doesn't define them as enums
				// so check if value contains the enum name OR the enum value (1,2,3..)
				int outVal;
				// Accepts either a defined enum name or a defined numeric value given as text,
				// such as "2"; anything else throws.
				if (Enum.IsDefined(extenderType, value) ||
				    (int.TryParse(value.ToString(), out outVal) && Enum.IsDefined(extenderType, outVal))
				) {
					return Enum.Parse(extenderType, value.ToString());
				}
				throw new InvalidCastException(string.Format(Sage200Rsrc.GENERIC_FIELD_CAST_EXCEPTION, value, extenderType.Name));
			}
			if (value.GetType() == extenderType)
			{
				return value;
			}
			if (extenderType == typeof(string))
			{
				return value.ToString();
			}
			if (extenderType == typeof(DateTime))
			{
				// Time of day is dropped, so "2020-05-01 14:30" is stored as midnight on that
				// date.
				return DateTime.Parse(value.ToString()).Date;
			}
			if (extenderType == typeof(decimal))
			{
				return Convert.ToDecimal(value);
			}
			if (extenderType == typeof(int))
			{
				return Convert.ToInt32(value);
			}
			if (extenderType == typeof(long))
			{
				return Convert.ToInt64(value);
			}
			if (extenderType == typeof(short))
			{
				return Convert.ToInt16(value);
			}
			if (extenderType == typeof(bool))
			{
				return Convert.ToBoolean(value);
			}
			// A type not handled above gives null, which is then written to the field.
			return null;
		}
	}
}
