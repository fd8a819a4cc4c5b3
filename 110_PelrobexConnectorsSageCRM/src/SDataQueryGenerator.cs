/*
 * Builds SData request URLs for Sage CRM and pages through them. The live flag sets the page size:
 * 100 when live, 10 otherwise. The caller supplies either an entity with filter text or a
 * transform definition. GetNextQuery builds the first URL from whichever was given; on each later
 * call it rewrites the startIndex value in the stored URL to move one page on, and
 * GetFirstPageQuery clears the stored URL to start over. A first URL carries paging parameters, an
 * optional select list, a where clause translated from the filter text and, for definitions, an
 * include list, and keeps {0} and {1} for host and path to be formatted in later.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;

namespace Pelrobex.Connectors.SageCRM
{
    class SDataQueryGenerator
    {
        #region const

        /// <summary>
        /// Rows per page when the generator is live; both page sizes also set how far startIndex
        /// advances per page.
        /// </summary>
        private const int PAGESIZE_LIVE = 100;

        private const int PAGESIZE_DEBUG = 10;

        private const char PARAM_DELIMITER = '&';

        private const char PARAM_ASSIGN = '=';

        private const char QUERY_PARAM_INDICATOR = '?';

        private const string PARAM_PAGE_START = "startIndex";

        private const string PARAM_PAGE_PAGE_SIZE = "count";

        private const string PARAM_WHERE = "where";

        private const string PARAM_INCLUDE = "include";

        private const string PARAM_SELECT = "select";

        #endregion

        #region members

        /// <summary>
        /// Zero selects a collection query with filter, select and paging; any other value builds a
        /// single-record URL of the form Entity('id').
        /// </summary>
        private readonly int _entityId;

        /// <summary>
        /// Holds the last URL handed out; it is the paging state, so an empty value means the next
        /// call builds page one.
        /// </summary>
        private string _query = String.Empty;

        private readonly string _filter;

        private readonly string _queryEntity;

        /// <summary>
        /// May be replaced while a definition query is built, and must be set before
        /// GenerateQueryForNextPage runs for the select parameter to appear.
        /// </summary>
        private string[] _returnFields;

        private string[] _lookupFields;

        private readonly TransformDefinition _tfmDef;

        private bool _isLive;

        private NameValueCollection _translationTable;

        #endregion

        #region public

        /// <summary>
        /// Sets only the live flag and translation table; entity, filter and definition stay null.
        /// </summary>
        public SDataQueryGenerator(bool live)
        {
            InitTranslationTable(live);
        }

        public SDataQueryGenerator(bool live, TransformDefinition transformDefinition)
        {
            InitTranslationTable(live);
            this._tfmDef = transformDefinition;
        }

        public SDataQueryGenerator(bool live, string entity, string filter)
        {
            InitTranslationTable(live);
            this._queryEntity = entity;
            this._filter = filter;
        }

        public SDataQueryGenerator(bool live, string entity, string filter, string[] returnFields, string[] lookupFields)
        {
            InitTranslationTable(live);
            this._queryEntity = entity;
            this._filter = filter;
            this._returnFields = returnFields;
            this._lookupFields = lookupFields;
        }

        /// <summary>
        /// A nonzero entityId makes the definition path request that one record instead of a
        /// filtered list.
        /// </summary>
        public SDataQueryGenerator(bool live, string entity, TransformDefinition transformDefinition, int entityId)
        {
            InitTranslationTable(live);
            this._queryEntity = entity;
            this._entityId = entityId;
            this._tfmDef = transformDefinition;
        }

        /// <summary>
        /// The most recently generated query.
        /// </summary>
        public string CurrentQuery
        {
            get { return this._query; }
        }

        /// <summary>
        /// Returns null or empty input unchanged. Otherwise it strips one pair of matching outer
        /// quotes, escapes double quotes as \" and doubles single quotes, then wraps the result in
        /// single quotes. For example, O'Brien becomes 'O''Brien' and "abc" becomes 'abc'. The
        /// doubled quote is what LookAhead in TranslateFilter treats as part of a quoted value
        /// rather than its end.
        /// </summary>
        public static string NormaliseStringValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }

            int l = value.Length;
            string stripped = value;
            // A single-character value such as ' is never stripped, so it is escaped instead and
            // becomes ''''.
            if (l > 1)
            {
                if ((value[0] == '\'' && value[l - 1] == '\'') || (value[0] == '"' && value[l - 1] == '"'))
                {
                    stripped = value.Substring(1, l - 2);
                }
            }

            stripped = stripped.Replace("\"", "\\\"");
            stripped = stripped.Replace("'", "''");
            return $"'{stripped}'";
        }

        public string GetNextQuery()
        {
            // A stored query exists only after a first call, so the definition is checked only
            // when building page one; a definition takes precedence over entity and filter.
            if (String.IsNullOrEmpty(this._query))
            {
                if (this._tfmDef != null)
                {
                    this._query = this.GenerateQuery(this._tfmDef);
                }
                else
                {
                    this._query = this.GenerateQuery(this._queryEntity, this._filter);
                }
            }
            else
            {
                // Each later call only moves startIndex on by the page size (1, 101, 201 when
                // live). Nothing here detects the last page, so the caller decides when to stop.
                this._query = this.GenerateQueryForNextPage(this._query);
            }
            return this._query;
        }

        public string GetFirstPageQuery()
        {
            // Clearing the stored query forces GetNextQuery back onto the build-from-scratch
            // branch.
            this._query = String.Empty;
            return this.GetNextQuery();
        }

        #endregion

        #region private

        private void InitTranslationTable(bool live)
        {
            this._isLive = live;
            this._translationTable = new NameValueCollection();
            // NameValueCollection keeps insertion order and ReplaceQueryOperator takes the first
            // key that matches. Because the two-character operators come before "<" and ">", "<="
            // is translated to le rather than to lt followed by a stray "=".
            this._translationTable.Add("=", "eq");
            this._translationTable.Add("<>", "ne");
            this._translationTable.Add("<=", "le");
            this._translationTable.Add(">=", "ge");
            this._translationTable.Add("<", "lt");
            this._translationTable.Add(">", "gt");
        }

        private string GenerateQuery(TransformDefinition transformDefinition)
        {
            //set up the intial query string with the default entityType
            string query = "http://{0}/sdata/{1}j/sagecrm/-/" + transformDefinition.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);

            if (this._entityId == 0)
            {
                query += "?";

                //get the filter from the definition and apply it
                string filter = transformDefinition.Options.GetProperty(GlobalResources.SAGE_CRM_QUERY_FILTER);

                // Field selection is applied only when the option exists, is non-empty and
                // converts to true; Convert.ToBoolean throws on text other than true or false.
                if (transformDefinition.Options.HasProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS) && !String.IsNullOrEmpty(transformDefinition.Options.GetProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS)) && Convert.ToBoolean(transformDefinition.Options.GetProperty(GlobalResources.SAGE_CRM_SELECT_TOP_LEVEL_FIELDS)))
                {
                    // Must run before the paging step below, because that step appends the select
                    // parameter from _returnFields.
                    this._returnFields = this.GenerateSelectedFieldsFromRecord(transformDefinition.TopRecordDefinition).ToArray();
                }

                this.GenIncludesRecursive(transformDefinition.TopRecordDefinition.RecordId, transformDefinition.TopRecordDefinition);
                // For a collection the parts land in this order: ?startIndex=1&count=N, then
                // &select=..., then &where=..., then &include=....
                query = this.GenerateQueryForNextPage(query);
                query = this.AppendParameter(query, this.TranslateFilter(filter));
                return this.AppendParameter(query, this.GenerateInclude(transformDefinition));
            }
            else
            {
                // Entity id 42 gives ...('42')?startIndex=1&count=100 followed by the include
                // parameter.
                query += "('" + this._entityId.ToString() + "')?";
                query = this.GenerateQueryForNextPage(query);
                return this.AppendParameter(query, this.GenerateInclude(transformDefinition));
            }
        }

        public string GenerateQuery(string entity, string filter)
        {
            string query = "http://{0}/sdata/{1}j/sagecrm/-/" + entity + "?";
            query = this.GenerateQueryForNextPage(query);
            return this.AppendParameter(query, this.TranslateFilter(filter));
        }

        public string GenerateQueryForNextPage(string query)
        {
            string result = query;
            //Default PageSize for the query
            int pageSize = this._isLive ? PAGESIZE_LIVE : PAGESIZE_DEBUG;
            int startIndex = 1;
            //If the PageStartIndex already exists, we'll advance it to the next page here.
            int pageStartParamIndex = result.IndexOf(PARAM_PAGE_START);
            // Finding startIndex means this is a later page, so only its value is rewritten and
            // every other parameter is kept as it was.
            if (pageStartParamIndex >= 0)
            {
                int nextSeparatorIndx = query.IndexOf(PARAM_DELIMITER, pageStartParamIndex);
                int pageParamSeparatorIndex = query.IndexOf(PARAM_ASSIGN, pageStartParamIndex);
                if (pageParamSeparatorIndex >= 0 && (nextSeparatorIndx < 0 || pageParamSeparatorIndex < nextSeparatorIndx))
                {
                    // int.TryParse leaves 0 on unparsable text, so such a value restarts at the
                    // page size. Live, startIndex=101&count=100 becomes startIndex=201&count=100.
                    int.TryParse(nextSeparatorIndx >= 0 ? query.Substring(pageParamSeparatorIndex + 1, nextSeparatorIndx - pageParamSeparatorIndex - 1) : query.Substring(pageParamSeparatorIndex + 1), out startIndex);
                    startIndex += pageSize;
                    result = query.Substring(0, pageParamSeparatorIndex + 1) + startIndex.ToString();
                    if (nextSeparatorIndx >= 0)
                    {
                        result += query.Substring(nextSeparatorIndx);
                    }
                    return result;
                }
                else
                {
                    // Covers a startIndex with no value of its own, where the next "=" belongs to
                    // a later parameter. In debug mode, startIndex&count=10 becomes
                    // startIndex=11&count=10.
                    startIndex = pageSize + startIndex;
                    result = query.Substring(0, pageStartParamIndex + PARAM_PAGE_START.Length) + '=' + startIndex.ToString();
                    if (nextSeparatorIndx >= 0)
                    {
                        result += query.Substring(nextSeparatorIndx);
                    }
                    return result;
                }
            }
            else
            {
                result = query;
                string pageParams = this.ConstructParameter(result, PARAM_PAGE_START, startIndex);
                // count is added only when neither ?count= nor &count= is already present, so a
                // caller-supplied page size is kept.
                if (result.IndexOf(QUERY_PARAM_INDICATOR + PARAM_PAGE_PAGE_SIZE + PARAM_ASSIGN) < 0 && result.IndexOf(PARAM_DELIMITER + PARAM_PAGE_PAGE_SIZE + PARAM_ASSIGN) < 0)
                {
                    pageParams += this.ConstructParameter(pageParams, PARAM_PAGE_PAGE_SIZE, pageSize);
                }
                // ConstructParameter prefixes "&" when the query already holds an "=", and that
                // prefix is dropped here because the paging block goes straight after "?".
                pageParams = (pageParams[0] == PARAM_DELIMITER) ? pageParams.Substring(1) : pageParams;
                int qIndex = result.IndexOf(QUERY_PARAM_INDICATOR);
                if (qIndex >= 0)
                {
                    // The paging block is inserted right after "?", and "&" is added only if other
                    // parameters follow. Company?where=x becomes
                    // Company?startIndex=1&count=100&where=x, while a bare Company? needs no
                    // delimiter. A query without "?" gets no paging parameters.
                    string delim = (result.Length > qIndex + 1 && result[qIndex + 1] != PARAM_DELIMITER) ? PARAM_DELIMITER.ToString() : String.Empty;
                    result = result.Substring(0, qIndex + 1) + pageParams + delim + result.Substring(qIndex + 1);
                }

                //add the select parameter for the fields returned from the Sage CRM web service
                if (this._returnFields != null)
                {
                    string returnFields = this.ReturnFieldsParameter();
                    // The select parameter goes at the end; because paging has already added "=",
                    // it is joined with "&".
                    pageParams = this.ConstructParameter(result, PARAM_SELECT, returnFields);
                    result += pageParams;
                }

                return result;
            }
        }

        public string GenerateInclude(TransformDefinition transformDefinition)
        {
            string include = String.Empty;

            // The first record without a parent is the root whose child records become include
            // paths.
            TransformRecordDefinition tfmRecDef = transformDefinition.TransformRecordsByParent(string.Empty)[0];
            foreach (string incs in this.GenIncludesRecursive(tfmRecDef.RecordId, tfmRecDef))
            {
                include += (include == String.Empty ? String.Empty : ",");
                include += incs;
            }

            // Paths are comma-joined; with no child records carrying fields this still yields
            // include= with an empty value.
            return this.ConstructParameter(String.Empty, PARAM_INCLUDE, include);
        }

        /// <summary>
        /// Walks the tree depth-first. Each child with at least one field yields a path of
        /// pluralName attributes joined by "/", from its topmost ancestor below topParentRecId down
        /// to itself. Children without fields add no path, but their descendants are still visited
        /// and the child's pluralName still appears in those descendants' paths. With plural names
        /// P for a child and A for its child, the results are P and P/A.
        /// </summary>
        private List<string> GenIncludesRecursive(string topParentRecId, TransformRecordDefinition parent)
        {
            List<string> includes = new List<string>();

            foreach (TransformRecordDefinition tfmRecDef in parent.ChildrenRecords)
            {
                if (tfmRecDef.FieldCount() > 0)
                {
                    TransformRecordDefinition curTfmRecDef = tfmRecDef;
                    string pluralName = String.Empty;
                    while (true)
                    {
                        if (!String.IsNullOrEmpty(pluralName))
                        {
                            pluralName = "/" + pluralName;
                        }
                        pluralName = curTfmRecDef.Attributes.AttributeByName("pluralName") + pluralName;
                        curTfmRecDef = curTfmRecDef.ParentRecord;
                        if (curTfmRecDef.RecordId == topParentRecId)
                            break;
                    }
                    includes.Add(pluralName);
                }
                includes.AddRange(this.GenIncludesRecursive(topParentRecId, tfmRecDef));
            }

            return includes;
        }

        public string TranslateFilter(string filter)
        {
            string query = filter;
            // Empty filter text yields an empty string, so no where parameter is appended.
            if (query.Length == 0)
                return String.Empty;

            for (int i = 0; i < query.Length; ++i)
            {
                char c = query[i];
                // Quoted values are URL-escaped as a unit and skipped over, so operator characters
                // inside them are never translated.
                if (IsQuoteChar(c))
                {
                    int res = 0;
                    int start = i + 1;
                    do
                    {
                        start = query.IndexOf(c, start);
                        if (start < 0)
                        {
                            //Unable to process attempting to next unclosed quote char.
                            throw new Exception(string.Format(SageCRMRsrc.SDATA_UNCLOSED_FILTER_STRING, i));
                        }

                        // For single quotes, a doubled quote is an escaped quote, so the search
                        // continues past it. In 'O''Brien' the first quote found is at 2,
                        // LookAhead sees another at 3, the search resumes at 4 and the closing
                        // quote is at 8.
                        if (c == '\'')
                        {
                            res = this.LookAhead(query, start);
                            start += res;
                        }
                    } while (res > 0);

                    if (query.Length < start && query[start + 1] != c)
                    {
                        ++start;
                    }

                    //escape the filter string with UTF-8 charset applied.
                    string escapedValue = query.Substring(i + 1, start - i);
                    int originalLength = escapedValue.Length;
                    // Uri.EscapeUriString percent-encodes spaces and non-ASCII characters, so A B'
                    // becomes A%20B'. It leaves #, $ and & alone, so the next lines encode them,
                    // since a raw & would split the where value into another parameter.
                    escapedValue = Uri.EscapeUriString(Encoding.UTF8.GetString(Encoding.GetEncoding("UTF-8").GetBytes(escapedValue)));
                    escapedValue = escapedValue.Replace("#", "%23");
                    escapedValue = escapedValue.Replace("$", "%24");
                    escapedValue = escapedValue.Replace("&", "%26");

                    ++start;
                    query = query.Substring(0, i + 1) + escapedValue + query.Substring(start);
                    i = start;
                    // Shifts i by the length change of the rewritten value so scanning continues
                    // at the closing quote in the new string.
                    i = i + escapedValue.Length - originalLength;
                }
                else
                {
                    //check for >, <, =, >=, <=, <>
                    this.ReplaceQueryOperator(ref query, ref i);
                }
            }

            // The translated text becomes where=...; for example, status='open' gives where=status
            // eq 'open'.
            return this.ConstructParameter(String.Empty, PARAM_WHERE, query);
        }

        private int LookAhead(string query, int currentPosition)
        {
            int length = query.Length;
            char current = query[currentPosition];
            // Returns 2 when the quote at currentPosition is followed by another quote, moving the
            // search past the pair; otherwise it returns 0 and the quote closes the value.
            if (length > currentPosition + 1 && query[currentPosition + 1] == '\'')
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Tries each operator in table order against the text at position. On a match it replaces
        /// the operator with its word, padded with a space on each side where none is present, and
        /// moves position by the length difference. For a=1 at position 1 the result is a eq 1 and
        /// position becomes 2.
        /// </summary>
        private bool ReplaceQueryOperator(ref string query, ref int position)
        {
            foreach (string currentOperator in this._translationTable.Keys)
            {
                int compareLength = currentOperator.Length;
                for (int j = 0; j < compareLength; ++j)
                {
                    if (query[position + j] != currentOperator[j])
                    {
                        //break early there is no point continuing
                        break;
                    }
                    if (j == compareLength - 1)
                    {
                        //if the second character to compare was the final character and therefore match replace it 
                        //and return
                        string replacementOperator = this._translationTable[currentOperator];
                        string prcStrPrefix = (query.Substring(position - 1, 1) != " ") ? " " : String.Empty;
                        string prcStrSuffix = (query.Substring(position + compareLength, 1) != " ") ? " " : String.Empty;
                        query = query.Substring(0, position) + prcStrPrefix + replacementOperator + prcStrSuffix + query.Substring(position + compareLength);
                        position = position + replacementOperator.Length - compareLength;
                        return true;
                    }
                }
            }
            return false;
        }

        private bool IsQuoteChar(char c)
        {
            return (c == '\'' || c == '\"');
        }

        private string ConstructParameter(string existingQuery, string parameter, object value)
        {
            // Adds a leading "&" only when the existing text already holds an "=", meaning at
            // least one parameter is there. A null value leaves just name=.
            string aggregateSeparator = (String.IsNullOrEmpty(existingQuery) || !existingQuery.Contains(PARAM_ASSIGN.ToString())) ? String.Empty : PARAM_DELIMITER.ToString();
            return aggregateSeparator + parameter + PARAM_ASSIGN + (value != null ? value.ToString() : null);
        }

        private string AppendParameter(string existingQuery, string assignedParameter)
        {
            // Returns the query unchanged when the new part is empty, and joins with "&" only
            // after an existing parameter.
            string delimiter = (String.IsNullOrEmpty(assignedParameter) || String.IsNullOrEmpty(existingQuery) || !existingQuery.Contains(PARAM_ASSIGN.ToString())) ? String.Empty : PARAM_DELIMITER.ToString();
            return existingQuery + delimiter + assignedParameter;
        }

        /// <summary>
        /// Creates a string representing the return parameters (?select={value}) as part of the 
        /// Sage CRM web service request query (i.e. the return columns).
        /// </summary>
        /// <returns></returns>
        private string ReturnFieldsParameter()
        {
            List<string> fields = this.AddFilterFieldsToReturnFields();
            return string.Join(",", fields.ToArray());
        }

        /// <summary>
        /// Create a List containing the return parameters (?select={value}) as part of the Sage CRM web service request query 
        /// combined with all the fields that need to be filtered.
        /// </summary>
        /// <returns></returns>
        private List<string> AddFilterFieldsToReturnFields()
        {
            // Copies the return fields in order, then adds each lookup field not yet present, so
            // filtered fields are always returned. Duplicates already inside _returnFields are
            // kept.
            List<string> fields = new List<string>(this._returnFields);
            if (this._lookupFields != null)
            {
                foreach (string field in this._lookupFields)
                {
                    if (!fields.Contains(field))
                        fields.Add(field);
                }
            }
            return fields;
        }

        /// <summary>
        /// Returns a List containing Return Parameters at the top-level of the TransformRecordDefinition hierarchy for return. This list
        /// is used to generate the Select Parameter (?select={value}) of the Sage CRM web service requeset query (i.e. return columns)
        /// </summary>
        /// <param name="tfmRecDef"></param>
        /// <returns></returns>
        private List<string> GenerateSelectedFieldsFromRecord(TransformRecordDefinition tfmRecDef)
        {
            List<string> fields = new List<string>();
            foreach (string fieldName in tfmRecDef.FieldIds())
            {
                fields.Add(fieldName);
            }
            return fields;
        }
        #endregion
    }
}
