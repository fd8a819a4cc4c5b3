/*
 * Builds SData request URLs for Sage CRM, with paging, where, select and include parameters, and
 * leaves the {0} and {1} placeholders for later formatting. A constructor chooses the source: a
 * transform definition, or an entity and filter with optional return and lookup fields. It also
 * sets the live flag, which picks the page size. GetNextQuery builds the first page on its first
 * call and afterwards advances startIndex in the stored _query, so pages come out in call order;
 * GetFirstPageQuery starts over. TranslateFilter rewrites comparison operators as SData words and
 * percent-escapes quoted literals.
 */
#region using Directives

using System; 
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Resources;

using System.Reflection;
using System.Xml.Schema;
using System.Xml.Serialization;

using Pelrobex.Utils.XmlUtils;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

#endregion

namespace Pelrobex.Connectors.SageCRM
{	
	internal class SDataQueryGenerator
	{
		#region Constants and enums

		/// <summary>
		/// Serves both as the step added to startIndex and as the count value, so a live generator
		/// asks for 100 rows and moves 100 each page.
		/// </summary>
		private const int			PAGESIZE_LIVE	= 100;
		private const int			PAGESIZE_DEBUG	= 10;
		private const char			PARAM_DELIMITER	= '&';
		private const char			PARAM_ASSIGN	= '=';
		private const char			QUERY_PARAM_INDICATOR = '?';
		private const string		PARAM_PAGE_START	= "startIndex";
		private const string		PARAM_PAGE_PAGE_SIZE = "count";
		private const string		PARAM_WHERE			= "where";
		private const string		PARAM_INCLUDE		= "include";
		private const string		PARAM_SELECT		= "select";

		#endregion

		#region Member Variables

		/// <summary>
		/// Zero selects a collection query with a filter, and any other value addresses one entity
		/// as "('id')".
		/// </summary>
		private readonly int			_entityId;
		private readonly string			_filter;
		private readonly string			_queryEntity;
		private string[]				_returnFields;
		private string[]				_lookupFields;
		/// <summary>
		/// Empty means no page has been generated yet, so the next GetNextQuery builds page one.
		/// </summary>
		private string					_query				= string.Empty;
		private readonly TransformDefinition
			_tfmDef;
		private bool					_isLive;
		private NameValueCollection		_translationTable;

		#endregion


		#region Constructors

		public SDataQueryGenerator(bool live)
		{
			InitTranslationTable(live);
		}

		public SDataQueryGenerator(bool live, TransformDefinition transformDefinition)
		{
			InitTranslationTable(live);
			_tfmDef					= transformDefinition;
		}

		public SDataQueryGenerator(bool live, string entity, string filter)
		{
			InitTranslationTable(live);
			_queryEntity			= entity;
			_filter					= filter;
		}

		public SDataQueryGenerator(bool live, string entity, string filter, string[] returnFields, string[] lookupFields)
		{
			InitTranslationTable(live);
			_queryEntity			= entity;
			_filter					= filter;
			_returnFields			= returnFields;
			_lookupFields			= lookupFields;
		}

		public SDataQueryGenerator(bool live, string entity, TransformDefinition transformDefinition, int entityId)
		{
			InitTranslationTable(live);
			_queryEntity			= entity;
			_entityId				= entityId;
			_tfmDef					= transformDefinition;
		}

		#endregion

		#region Properties

		public string CurrentQuery
		{
			get { return _query; }
		}

		#endregion
		
		#region Exposed Methods

		/// <summary>
		/// Null or empty is returned unchanged. Otherwise one matching pair of outer quotes is
		/// removed, inner quotes are escaped, and the result is wrapped in single quotes. For
		/// example, "O'Neil" in double quotes becomes 'O''Neil'.
		/// </summary>
		public static string NormaliseStringValue(string value)
		{
			string				ret			= string.Empty;

			if (string.IsNullOrEmpty(value))		// enable calling methods to differentiate between a null value and an empty sql string
			{
				return value;
			}

			int				valueLen		= value.Length;
			// take off spurious quotes

			string				valNoQ			= value;

			if (valueLen > 1)
			{
				if (value[0] == '\'' && value[valueLen - 1] == '\'' || value[0] == '"' && value[valueLen - 1] == '"')
				{
					valNoQ					= value.Substring(1, valueLen - 2);
				}
			}

			// replace inner quotes with appropriate escape sequence

			valNoQ						= valNoQ.Replace("\"", "\\\"");
			valNoQ						= valNoQ.Replace("'", "''");

			ret							= "'" + valNoQ + "'";

			return ret;
		}

		public string GetNextQuery()
		{
			if (string.IsNullOrEmpty(_query))
			{
				if (_tfmDef != null)
				{
					_query			= GenerateQuery(_tfmDef); 
				}
				else
				{
					_query			= GenerateQuery(_queryEntity, _filter);
				}
			}
			else
			{
				_query					= GenerateQueryForNextPage(_query);
			}

			return _query;
		}
		public string GetFirstPageQuery()
		{
			_query						= string.Empty;

			return GetNextQuery();
		}

		#endregion Exposed Methods

		#region Main methods

		/// <summary>
		/// NameValueCollection keeps insertion order, so "&lt;=" and "&gt;=" are tried before
		/// "&lt;" and "&gt;". A two-character operator is therefore never split.
		/// </summary>
		private void InitTranslationTable(bool live)
		{
			_isLive						= live;

			_translationTable			= new NameValueCollection();
			_translationTable.Add("=", "eq");		// default
			_translationTable.Add("<>", "ne");
			_translationTable.Add("<=", "le");
			_translationTable.Add(">=", "ge");
			_translationTable.Add("<", "lt");
			_translationTable.Add(">", "gt");
		}
		/// <summary>
		/// For a collection, select fields are set first, because GenerateQueryForNextPage appends
		/// select only when _returnFields is set. Paging comes next, then the where clause, then
		/// include. A single entity gets only paging and include.
		/// </summary>
		private string GenerateQuery(TransformDefinition transformDefinition)
		{
			string						ret		= @"http://{0}/sdata/{1}j/sagecrm/-/" + transformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

			if (_entityId == 0)
			{
				ret						+= QUERY_PARAM_INDICATOR;

				string						filter		= transformDefinition.Options.GetProperty(GlobalResources.SAGE_CRM_QUERY_FILTER);

				if (Convert.ToBoolean(transformDefinition.Options.GetProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS)))
				{
					_returnFields			= GenerateSelectedFieldsFromRecord(transformDefinition.TopRecordDefinition).ToArray();
				}
				List<string>				includes	= GenIncludesRecursive(transformDefinition.TopRecordDefinition.RecordId, transformDefinition.TopRecordDefinition);

				ret							= GenerateQueryForNextPage(ret);
				ret							= AppendParameter(ret,
					TranslateFilter(filter));
				return AppendParameter(ret, GenerateInclude(transformDefinition));
			}
			else
			{
				ret						+= @"('" + _entityId + @"')" + QUERY_PARAM_INDICATOR;
				ret							= GenerateQueryForNextPage(ret);

				return AppendParameter(ret, GenerateInclude(transformDefinition));
			}
		}
		
		/// <summary>
		/// For example, entity "person" gives ".../-/person?startIndex=1&amp;count=100", followed
		/// by "&amp;where=..." when the filter is not empty.
		/// </summary>
		public string GenerateQuery(string entity, string filter)
		{
			string						ret		= @"http://{0}/sdata/{1}j/sagecrm/-/" + entity + QUERY_PARAM_INDICATOR;

			ret									= GenerateQueryForNextPage(ret);

			return AppendParameter(ret, TranslateFilter(filter));
		}

		/// <summary>
		/// When startIndex exists, its value is advanced by the page size and everything after it
		/// is kept; for example, "?startIndex=1&amp;count=100" becomes
		/// "?startIndex=101&amp;count=100". A value that does not parse leaves TryParse at 0, which
		/// gives pageSize. When startIndex is absent, "startIndex=1" and, if missing, "count=n" are
		/// inserted right after '?'. Select is appended only in that first-page case, and later
		/// pages keep it as part of the rest of the query.
		/// </summary>
		public string GenerateQueryForNextPage(string query)
		{
			string					ret		= query;
			int						pageSize	= _isLive ? PAGESIZE_LIVE : PAGESIZE_DEBUG;    // page size != pagination of results
			int						start		= 1;	// Not zero based

			int						startPos	= ret.IndexOf(PARAM_PAGE_START);
			if (startPos >= 0)
			{
				int						termPos		= query.IndexOf(PARAM_DELIMITER, startPos);
				int						valPos		= query.IndexOf(PARAM_ASSIGN, startPos);

				// If startIndex is the last parameter, termPos is -1 and the value runs to the end
				// of the query.
				if (valPos >= 0 && (termPos < 0 || valPos < termPos))
				{
					// The value runs from just after '=' to the next '&', or to the end.
					string					value		= termPos >= 0 ? query.Substring(valPos + 1, termPos - valPos - 1) : query.Substring(valPos + 1);

					int.TryParse(value, out start);
					start					+= pageSize;

					ret						= query.Substring(0, valPos + 1) + start.ToString();

					if (termPos >= 0)
					{

						ret						+= query.Substring(termPos);    // capture rest of query
					}
					return ret;
				}
				else
				{
					start						= pageSize + start;
					ret							= query.Substring(0, startPos + PARAM_PAGE_START.Length) + PARAM_ASSIGN + start.ToString();   // add value

					if (termPos >= 0)
					{
						ret						+= query.Substring(termPos);    // capture rest of query
					}

					return ret;
				}
			}
			else
			{
				// Should be no existing pagination parameters - append
				ret							= query;

				string						append		= ConstructParameter(ret, PARAM_PAGE_START, start);
				// The '?' or '&' prefix keeps a name that only ends in "count" from counting as
				// the parameter.
				if (ret.IndexOf(QUERY_PARAM_INDICATOR + PARAM_PAGE_PAGE_SIZE + PARAM_ASSIGN) < 0 && ret.IndexOf(PARAM_DELIMITER + PARAM_PAGE_PAGE_SIZE + PARAM_ASSIGN) < 0)
				{
					append						+= ConstructParameter(append, PARAM_PAGE_PAGE_SIZE, pageSize);
				}
				append						= append[0] == PARAM_DELIMITER ? append.Substring(1) : append;	// chop first char if the first return field assignment

				int							paramIndctr	= ret.IndexOf(QUERY_PARAM_INDICATOR);
				if (paramIndctr >= 0)
				{
					// A '&' is added only when other parameters follow '?' and do not already
					// start with one.
					string						dlmtr		= ret.Length > paramIndctr + 1 && ret[paramIndctr + 1] != PARAM_DELIMITER ? PARAM_DELIMITER.ToString() : string.Empty;
					ret							= ret.Substring(0, paramIndctr + 1) + append + dlmtr + ret.Substring(paramIndctr + 1);
				}

				if (_returnFields != null)
				{
					string							returnFieldsStr			= ReturnFieldsParameter();

					append						= ConstructParameter(ret, PARAM_SELECT, returnFieldsStr);
					ret							+= append;
				}

				return ret;
			}
		}

		/// <summary>
		/// The top record is the first one with an empty parent. Its include paths are joined with
		/// commas, and "include=" is returned even when there are none.
		/// </summary>
		public string GenerateInclude(TransformDefinition transformDefinition)
		{
			string				include			= string.Empty;
			TransformRecordDefinition		topTfmRecDef	= transformDefinition.TransformRecordsByParent(String.Empty)[0];

			foreach (string inc in GenIncludesRecursive(topTfmRecDef.RecordId, topTfmRecDef))
			{
				include							+= include == string.Empty ? string.Empty : ",";
				include							+= inc;
			}

			return ConstructParameter(string.Empty, PARAM_INCLUDE, include);
		}

		/// <summary>
		/// Walks depth-first. Each descendant that has fields adds its ancestors' pluralName
		/// values, joined by '/', up to but not including the top record; for example, "Orders"
		/// under the top and "Items" under it give "Orders" then "Orders/Items". A record without
		/// fields adds no path, but its descendants are still visited.
		/// </summary>
		private List<string> GenIncludesRecursive(string topParentRecId, TransformRecordDefinition parent)
		{
			List<string>			ret			= new List<string>();

			foreach (TransformRecordDefinition child in parent.ChildrenRecords)
			{
				if (child.FieldCount() > 0)
				{
					// construct include path
					TransformRecordDefinition	recIt	= child;
					string						incStr	= string.Empty;

					do
					{
						if (!string.IsNullOrEmpty(incStr))
						{
							incStr				= "/" + incStr;
						}
						incStr					= recIt.Attributes.AttributeByName("pluralName") + incStr;

						recIt					= recIt.ParentRecord;

					} while (recIt.RecordId != topParentRecId);

					ret.Add(incStr);
				}

				ret.AddRange(GenIncludesRecursive(topParentRecId, child));
			}

			return ret;
		}

		/// <summary>
		/// An empty filter returns an empty string instead of "where=". A literal that is never
		/// closed throws. For example, "amount&gt;=5" becomes "where=amount ge 5".
		/// </summary>
		public string TranslateFilter(string filter)
		{
			string			query		= filter;

			if (query.Length == 0)
			{
				return string.Empty;
			}

			for (int i = 0; i < query.Length; i++)
			{

				char				c		= query[i];

				if (IsQuoteChar(c))
				{
					int					cLookAhead	= 0;

					// char is a quote	
					int					quotePos	= i + 1;
					do
					{
						quotePos				= query.IndexOf(c, quotePos);

						if (quotePos < 0)
						{
							throw (new Exception(string.Format(SageCRMRsrc.SDATA_UNCLOSED_FILTER_STRING, i)));
						}

						if (c == '\'')
						{
							// A doubled single quote counts as an escaped quote, so the search for
							// the closing quote continues two characters further on.
							cLookAhead				= LookAhead(query, quotePos);
							quotePos				+= cLookAhead;
						}
					}
					while (cLookAhead != 0);

					if (query.Length < quotePos && query[quotePos + 1] != c)	// not a terminating quote
					{
						quotePos++;
					}

					string					inspectStr	= query.Substring(i + 1, quotePos - i);
					int						oStrMinLen	= inspectStr.Length;

					// After escaping, #, $ and & are replaced with percent codes, so a literal
					// cannot start a fragment or split the query into extra parameters.
					inspectStr				= System.Uri.EscapeUriString(System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(inspectStr)));
					inspectStr				= inspectStr.Replace("#", "%23");
					inspectStr				= inspectStr.Replace("$", "%24");
					inspectStr				= inspectStr.Replace("&", "%26");

					quotePos++;
					query					= query.Substring(0, i + 1) + inspectStr + query.Substring(quotePos);
					i						= quotePos;

					// The index is moved by the change in length so the scan resumes after the
					// rewritten literal.
					i						= i + inspectStr.Length - oStrMinLen;
				}
				else
				{
					ReplaceQueryOperator(ref query, ref i);
				}
			}

			return ConstructParameter(string.Empty, PARAM_WHERE, query);
		}

		private int LookAhead(string query, int currentPosition)
		{
			int				length		= query.Length;
			char			c			= query[currentPosition];

			if (length > currentPosition + 1)
			{
				if (query[currentPosition + 1] == '\'')
				{
					return 2;
				}
			}

			return 0;
		}
		/// <summary>
		/// Tries each operator at position. The first full match is replaced by its word, padded
		/// with a single space on each side unless a space is already there. position is then
		/// adjusted by the length difference, and the method returns true.
		/// </summary>
		private bool ReplaceQueryOperator(ref string query, ref int position)
		{
			foreach(string key in _translationTable.Keys)
			{
				int					l		= key.Length;
				int					p;
				for (p = 0; p < l; p++)
				{
					if (query[position + p] != key[p])
					{
						break;
					}
					else if (p == l - 1)
					{
						string				replacement	= _translationTable[key];
						// query is a match - beautify the query
						string				preQSpace	= query.Substring(position - 1, 1)	!= " " ? " " : string.Empty;
						string				postQSpace	= query.Substring(position + l, 1)	!= " " ? " " : string.Empty;

						query					= query.Substring(0, position) + preQSpace
							+ replacement + postQSpace
							+ query.Substring(position + l);

						position				= position + replacement.Length - l;

						return true;
					}
				}
			}

			return false;						// no matched - no replacement made
		}

		private bool IsQuoteChar(char c)
		{
			return c == '\'' || c == '"';
		}

		/// <summary>
		/// A leading '&amp;' is added only when the existing text already holds an assignment. For
		/// example, "startIndex=1" with count 100 gives "&amp;count=100".
		/// </summary>
		private string ConstructParameter(string existingQuery, string parameter, object value)
		{
			string		ret			= (!string.IsNullOrEmpty(existingQuery) && existingQuery.Contains(PARAM_ASSIGN.ToString()))
				? PARAM_DELIMITER.ToString() : string.Empty;

			return ret + parameter + PARAM_ASSIGN + value;
		}
		/// <summary>
		/// An empty parameter leaves the query unchanged, and a query that has no '=' yet gets no
		/// delimiter.
		/// </summary>
		private string AppendParameter(string existingQuery, string assignedParameter)
		{
			string			ret			= !string.IsNullOrEmpty(assignedParameter) && !string.IsNullOrEmpty(existingQuery) && existingQuery.Contains(PARAM_ASSIGN.ToString())
				? existingQuery + PARAM_DELIMITER.ToString() : existingQuery;

			return ret + assignedParameter;
		}

		private string ReturnFieldsParameter()
		{
			string			paramStr	= string.Empty;

			List<string>	returnFields	= AddFilterFieldsToReturnFields();

			return string.Join(",", returnFields.ToArray());
		}

		/// <summary>
		/// The return fields come first in their original order. Each lookup field not already
		/// present is appended once.
		/// </summary>
		private List<string> AddFilterFieldsToReturnFields()
		{
			int				fieldCount	= _returnFields.Length;
			List<string>	ret			= new List<string>(_returnFields);

			if (_lookupFields != null)
			{
				foreach(string f in _lookupFields)
				{
					if (!ret.Contains(f))
					{
						ret.Add(f);
					}
				}
			}

			return ret;
		}

		private List<string> GenerateSelectedFieldsFromRecord(TransformRecordDefinition tfmRecDef)
		{
			List<string>	fields			= new List<string>();

			foreach (string fieldId in tfmRecDef.FieldIds())
			{
				fields.Add(fieldId);
			}

			return fields;
		}

		#endregion
	}
}
