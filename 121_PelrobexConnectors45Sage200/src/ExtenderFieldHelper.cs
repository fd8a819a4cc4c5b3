/*
 * Copies Sage extender (add-in) field values from an import transaction onto a Sage object. On its
 * first call, SetExtenderFields reads the object's add-in fields into _extenderFields. For each
 * field it then looks for a set transaction field named "Extender-" plus the field name, converts
 * the value with CastValueToCorrectType and assigns it. The static GetExtenderFields lists the
 * same field names for a supported type name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.ObjectStore;
using Pelrobex.Api;
using Pelrobex.Data.Transform;
using Sage.Accounting.SqlClient.DataAccess;
using Sage.Accounting.PersistentObjects;
using Sage.Accounting.Stock;

namespace Pelrobex.Connectors45.Sage200
{
	class ExtenderFieldHelper
	{
		private class ExtenderField
		{
			public string Name { get; set; }
			public Type Type { get; set; }
		}

		/// <summary>
		/// Filled on the first SetExtenderFields call from that call's object, then reused for all
		/// later calls on this instance whatever object or type is passed.
		/// </summary>
		private Dictionary<string, ExtenderField> _extenderFields;

		public static List<string> GetExtenderFields(string sageType)
		{
			return GetExtenderFields(GetSageObject(sageType)).Values.Select(f => f.Name).ToList();
		}

		public void SetExtenderFields(Transaction transaction, IMetaDataObject sageObject, string sageType)
		{
			//Cache the Extender Fields
			if (_extenderFields == null)
			{
				_extenderFields = ExtenderFieldHelper.GetExtenderFields(sageObject);
			}

			foreach (var extenderField in _extenderFields.Values)
			{
				var transactionFieldName = "Extender-" + extenderField.Name;
				if (transaction.HasField(transactionFieldName) && transaction.IsFieldSet(transactionFieldName))
				{
					sageObject.Fields[extenderField.Name].Value = CastValueToCorrectType(
						extenderField,
						transaction.GetValue(transactionFieldName)
					);
				}
			}
		}

		private static Dictionary<string, ExtenderField> GetExtenderFields(IMetaDataObject sageObject)
		{
			if (sageObject == null)
			{
				return new Dictionary<string, ExtenderField>();
			}

			// Add-in fields whose name ends in "X" are left out.
			return sageObject.Fields
				.Where(f => f.IsAddInField && ! f.Name.EndsWith("X"))
				.ToDictionary(
					f => f.Name,
					f => new ExtenderField {
						Name = f.Name,
						Type = f.Type
					}
				);
		}

		private static IMetaDataObject GetSageObject(string sageType)
		{
			// Only these two type names have a sample object to read fields from; any other name
			// yields null and so an empty list.
			if (sageType == "PLInvoice" || sageType == "POPMatchInvCredCoordinator")
			{
				return new Sage.Accounting.PersistentPLPostedSupplierTrans().First;
			}
			return null;
		}

		private object CastValueToCorrectType(ExtenderField extenderField, object value)
		{
			var type = extenderField.Type;

			// Sage boolean fields are actually enums
			if (type.IsEnum)
			{
				int intValue;
				// Accepts either a member name or an integer string; for example "1" parses to 1
				// and, if 1 is defined, Enum.Parse returns that member.
				if (Enum.IsDefined(type, value) || (int.TryParse(value.ToString(), out intValue) && Enum.IsDefined(type, intValue)))
				{
					return Enum.Parse(type, value.ToString());
				}
				throw new InvalidCastException(string.Format(Sage200Rsrc.GENERIC_FIELD_CAST_EXCEPTION, value, type.Name));
			}

			if (value.GetType() == type)
			{
				return value;
			}

			if (type == typeof(string))
			{
				return value.ToString();
			}

			if (type == typeof(DateTime))
			{
				// The time of day is dropped.
				return DateTime.Parse(value.ToString()).Date;
			}

			if (type == typeof(decimal))
			{
				return Convert.ToDecimal(value);
			}

			if (type == typeof(int))
			{
				return Convert.ToInt32(value);
			}

			if (type == typeof(long))
			{
				return Convert.ToInt64(value);
			}

			if (type == typeof(short))
			{
				return Convert.ToInt16(value);
			}

			if (type == typeof(bool))
			{
				return Convert.ToBoolean(value);
			}
			
			// Field types not handled above get null.
			return null;
		}
	}
}
