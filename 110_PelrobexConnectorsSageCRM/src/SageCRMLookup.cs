using System.Text;
using Pelrobex.Connectors.Function;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
	public class SageCRMLookup : IConnectorFunctions
	{
		/// <summary>
		/// Multi-instance, because each instance keeps its own iterator and lookup field list
		/// between calls.
		/// </summary>
		public ConnectorFunctionInstancing ConnectorFunctionInstancing { get; } = ConnectorFunctionInstancing.MultiInstance;
		
		private SDataIterator _iterator;
		private string[] _lookupFields;

		/////////////////////////////////////
		// Start IConnectorFunctions Implementation
		private SystemConnectorDTO _system;
		
		public void Initialise(SystemConnectorDTO system)
		{
			_system = system;
		}

		public string Lookup(string entityId, string[] lookupFields, string[] lookupValues, string returnField, bool mustReturnValue)
		{
			_lookupFields = lookupFields;
			string whereClause = CreateLookupWhereClause(lookupFields, lookupValues);
			// A where clause built here is split back into fields again by
			// SageCRMLookupCustomWhere.
			return SageCRMLookupCustomWhere(entityId, whereClause, returnField, mustReturnValue);
		}

		public string SageCRMLookupCustomWhere(string entityId, string whereQuery, string returnField, bool mustReturnValue)
		{
			// The field list is taken from the where text, so that text must be in the
			// "FIELD=VALUE and ..." form.
			_lookupFields = SplitCustomWhereIntoFields(whereQuery);
			string[] retValue = LookupInternal(entityId, whereQuery, new string[] { returnField }, mustReturnValue);
			if (retValue == null)
			{
				return null;
			}
			// Only the first element is read, since exactly one return field was requested.
			return retValue[0];
		}

		public string[] SageCRMLookupReturnMultipleValues(string entityId, string[] lookupFields, string[] lookupValues, string[] returnFields, bool mustReturnValue)
		{
			_lookupFields = lookupFields;
			string whereClause = CreateLookupWhereClause(lookupFields, lookupValues);
			return LookupInternal(entityId, whereClause, returnFields, mustReturnValue); 
		}

		public bool SageCRMValidateDropDown(string entityId, string fieldId, string value, bool mustMatch)
		{
			return PickListValueCache.ValidateDropDownValue(_system.SystemId, entityId, fieldId, value, string.Empty, mustMatch);
		}

		public string SageCRMTranslateDropDownValue(string entityId, string fieldId, string value, bool mustMatch)
		{
			return PickListValueCache.TranslateDropDownValue(_system.SystemId, entityId, fieldId, value, mustMatch);
		}

		// End IConnectorFunctions Implementation
		/////////////////////////////////////

		private string[] LookupInternal(string entityId, string whereQuery, string[] returnFields, bool mustReturnValue)
		{
			SDataQueryGenerator query = new SDataQueryGenerator(true, entityId, whereQuery, returnFields, _lookupFields);
			object[] values = new object[returnFields.Length];

			if (_iterator == null)
			{
				_iterator = new SDataIterator(query, _system);
			}
			else
			{
				_iterator.Query = query;
			}

			// At the top level this is the server's total result count, not the size of one page.
			switch (_iterator.RecordCount)
			{
				case 0:
					if (mustReturnValue)
					{
						// No match is an error only when the caller insists on a value; otherwise
						// the result is null.
						throw new SageCRMImportException(string.Format(SageCRMRsrc.LOOKUP_INVALID_RECORD_CNT, _iterator.RecordCount), _iterator.Source);
					}
					else
					{
						return null;
					}
				case 1:
					_iterator.MoveNext();
					_iterator.GetValues(returnFields, values);
					return ArrayUtils.ConvertToString(values);
				default:
					// More than one match is always an error, because a lookup must find exactly
					// one record.
					throw new SageCRMImportException(string.Format(SageCRMRsrc.LOOKUP_INVALID_RECORD_CNT, _iterator.RecordCount), _iterator.Source);
			}
		}

		private string CreateLookupWhereClause(string[] lookupFields, string[] lookupValues)
		{
			int fieldCount = lookupFields.Length;
			// Fields and values pair by index, so their lengths must match.
			if (fieldCount != lookupValues.Length)
			{
				throw new System.ArgumentException(SageCRMRsrc.LOOKUP_FLD_ARG_LENGTH_MISMATCH);
			}

			StringBuilder whereClause = new StringBuilder();
			for (int i = 0; i < fieldCount; i++)
			{

				if (whereClause.Length > 0)
				{
					whereClause.Append(" and ");
				}

				// For example, fields {"comp_name","comp_type"} with values {"A","B"} give
				// "comp_name=<A> and comp_type=<B>", with each value normalised.
				whereClause.Append(lookupFields[i] + "=" + SDataQueryGenerator.NormaliseStringValue(lookupValues[i]));
			}
			return whereClause.ToString();
		}

		/// <summary>
		/// This is a bit 'hacky'
		/// Splits the provided where clause into it's constituent FIELDS
		/// This method is tightly coupled with this class and expects a where clause of only 'FIELD=VALUE and ...' etc
		/// It will not handle non '=VALUE' operators such as >, <.
		/// Should this function be required outside the current usage of the SageCRM connector (i.e. use by custom functions)
		/// it should be modified to accept greater variation of the where clause
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		private string[] SplitCustomWhereIntoFields(string query)
		{
			// Convert query to lower case to simplify processing
			query = query.ToLower();

			StringTokeniser st = new StringTokeniser("=|and", false);
			st.ParseString(query);
			// Count also holds the separators, so the array is cut to the names found.
			string[] fields = new string[st.Count];
			int tokenCount = 0;
			int fieldCount = 0;
			// Fields will be every second token once the separators are skipped, i.e. FieldName, Value, FieldName, Value...
			foreach (StringTokeniserToken token in st)
			{
				if (StringTokeniserTokenType.Operator != token.TokenType)
				{
					// Even positions among the non-separator tokens are taken as field names.
					if (tokenCount++ % 2 == 0)
					{
						fields[fieldCount++] = token.Value;
					}
				}
			}
			System.Array.Resize(ref fields, fieldCount);
			return fields;
		}
	}
}
