/*
 * Turns reader options into query text. In a filter, comparison symbols become OData words (eq,
 * ne, le, ge, lt, gt). Parameter field and value pairs become a JSON object of {"value": ...}
 * entries, and a return-field spec becomes a bracketed path ending in /value. All members are
 * static and keep no state.
 */
using System;
using System.Collections.Specialized;
using System.Linq;

namespace Pelrobex.Connectors.Acumatica
{
    internal class ODataFilterGenerator
    {
        /// <summary>
        /// The keys are read in insertion order, so "&lt;&gt;" and "&lt;=" are tried before "&lt;",
        /// and "&gt;=" before "&gt;". A two-character operator therefore wins at the position where
        /// it starts.
        /// </summary>
        static NameValueCollection _translationTable = new NameValueCollection {
            { "="     ,   "eq" },
            { "<>"    ,   "ne" },
            { "<="    ,   "le" },
            { ">="    ,   "ge" },
            { "<"     ,   "lt" },
            { ">"     ,   "gt" }
        };
        /// <summary>
        /// FirstOrDefault walks this array in order, so each two-character operator is found before
        /// its one-character prefix.
        /// </summary>
        static string[] _valueOperators = new string[] {
            "<>"    ,
            "<="    ,
            ">="    ,
            "="     ,
            "<"     ,
            ">"
        };

        public static string TranslateFilter(string filter)
        {
            string result = filter;

            // An empty filter gives an empty string; otherwise each position is scanned left to
            // right and any operator found there is replaced in place.
            if (result.Length == 0)
            {
                return string.Empty;
            }
            else
            {
                for (int index = 0; index < result.Length; index++)
                {
                    if (ReplaceQueryOperator(ref result, ref index))
                        continue;
                }
            }
            return result;            
        }

        /// <summary>
        /// Builds a JSON object with one entry per field, for example fields {"A","B"} and values
        /// {"1","2"} give {"A": {"value": "1"},"B": {"value": "2"}}. inquiryValues needs an entry
        /// for each field index, and no fields gives an empty string rather than "{}".
        /// </summary>
        public static string TranslateFilter(string[] inquiryParameterFields, string[] inquiryValues)
        {
            string result = "{";

            if (inquiryParameterFields.Length == 0)
                return string.Empty;

            for (int i = 0; i < inquiryParameterFields.Length; i++)
            {
                result += "\"" + inquiryParameterFields[i] + "\": ";
                result += "{";
                result += "\"value\": " + "\"" + inquiryValues[i] + "\"";
                result += "}";
                // Commas go only between entries, never after the last one.
                if (inquiryParameterFields.Length > 1)
                {
                    if (i < inquiryParameterFields.Length - 1)
                    {
                        result += ",";
                    }
                }
            }
            result += "}";

            return result;
        }

        public static string TranslateReturnFields(string returnParameterFields, string returnField)
        {
            string result = "[";

            if (returnParameterFields.Length == 0)
                return string.Empty;

            // The first operator found in the spec is used, and Replace inserts "/value" before
            // every occurrence of it. For example "Type=Sales" with return field "Amount" gives
            // "[Type/value=Sales]/Amount/value".
            var valueOperator = _valueOperators.FirstOrDefault((a) => returnParameterFields.Contains(a));
            result += returnParameterFields.Replace(valueOperator, "/value"+valueOperator);

            result += "]";

            result += "/" + returnField + "/value"; 

            return result;
        }

        /// <summary>
        /// Tests each operator against the text at position; on a match, the operator is swapped
        /// for its word with a space on each side unless one is already there. For example, in
        /// "Qty&gt;=5" at index 3, "&gt;=" becomes " ge ", giving "Qty ge 5".
        /// </summary>
        static bool ReplaceQueryOperator(ref string query, ref int position)
        {
            foreach (string key in _translationTable.Keys)
            {
                var comparisonLength = key.Length;

                for (var i = 0; i < comparisonLength; i++)
                {
                    if (query[position + i] != key[i])
                        break;

                    if (i == comparisonLength - 1)
                    {
                        var translation = _translationTable[key];
                        var left = query.Substring(position - 1, 1) == " " ? string.Empty : " ";
                        var right = query.Substring(position + comparisonLength, 1) == " " ? string.Empty : " ";

                        query = query.Substring(0, position) + left + translation + right + query.Substring(position + comparisonLength);
                        // The index moves by the length difference between word and operator, so
                        // after the caller's increment, scanning goes on through the inserted
                        // letters, which match no operator.
                        position = position + translation.Length - comparisonLength;

                        return true;
                    }
                }
            }

            return false;
        }
    }
}
