using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;

namespace Pelrobex.Connectors.Intacct
{
    /// <summary>
    /// Class of translating input queries to "Intacct" grammar
    /// </summary>
    public class IntacctQueryTranslator
    {
        private NameValueCollection _translationTable;
        private NameValueCollection _operatorTranslationTable;

        public IntacctQueryTranslator()
        {
            InitTranslationTable();
            OperatorTranslationTable();
        }

        private void InitTranslationTable()
        {
            _translationTable = new NameValueCollection();

            // Values are escaped by ReplaceQueryOperator, field names are not. The spaces inside
            // the tags stay in the output.
            _translationTable.Add("=", "<equalto><field> {0} </field><value> {1} </value></equalto>");
            _translationTable.Add("<>", "<notequalto><field> {0} </field><value> {1} </value></notequalto>");
            // The two-character operators come before "<" and ">" so that "<=" matches whole.
            // Checking "<" first would split it into "<" followed by "=value".
            _translationTable.Add("<=", "<lessthanorequalto><field> {0} </field><value> {1} </value></lessthanorequalto>");
            _translationTable.Add(">=", "<greaterthanorequalto><field> {0} </field><value> {1} </value></greaterthanorequalto>");
            _translationTable.Add("<", "<lessthan><field> {0} </field><value> {1} </value></lessthan>");
            _translationTable.Add(">", "<greaterthan><field> {0} </field><value> {1} </value></greaterthan>");
        }

        private void OperatorTranslationTable()
        {
            _operatorTranslationTable = new NameValueCollection();
            _operatorTranslationTable.Add("and", "<and>{0}</and>");
        }

        public string TranslateFilter(string filters)
        {
            try
            {
                string translatedFilter = string.Empty;
                if (filters.Length == 0)
                    return string.Empty;
                
                // If Intacct does not have a filter format we dont know about then we will not support it and throw an exception
                SanityCheck(filters);

                // Parentheses are simply dropped, so grouping has no effect on the result.
                SanitizeFilter(ref filters);

                // This is to ensure we dont split any operator words endpoints.
                ReplaceAndOperaorInValueString(ref filters);

                // Intacct doesnt support OR, so if it exist throw an error .
                if (CheckOrOperatorExist(filters))
                {
                    throw new IntacctException(string.Format(IntacctRsrc.FILTER_ERROR_OPERATOR_NOTAPPLICABLE_OPERATOR, "or"));
                }

                // Intacct does support AND.  The translator will split the filter on ands and wrap the parts in an and element
                bool andOperatorExist = CheckAndOperatorExist(ref filters);

                if (andOperatorExist)
                {
                    translatedFilter = GetTranslatedFilterByOperators(filters, translatedFilter);
                }
                else
                {
                    translatedFilter = GetTranslatedFilter(filters);
                }

                // Restores the words that were hidden inside quoted values, after the split is
                // done, in their original case. "&" inside a value comes back escaped for XML.
                translatedFilter = Regex.Replace(translatedFilter, "TEMPSTRINGOPERAT([012]+)X", m => RestoreHiddenWord(m.Groups[1].Value));

                return translatedFilter;
            }
            catch (Exception ex)
            {
                throw new IntacctException(string.Format(IntacctRsrc.FILTER_ERROR, Environment.NewLine, ex.Message));
            }
        }

        private void SanityCheck(string filters)
        {
            var hasKnownOperators = false;
            foreach (string intacctOperator in _translationTable.Keys)
            {
                if (filters.Contains(intacctOperator))
                {
                    hasKnownOperators = true;
                    break;
                }
            }
            if (!hasKnownOperators)
            {
                throw new IntacctException(string.Format(IntacctRsrc.FILTER_ERROR_NOOPERATOR_FILTER, filters));
            }
        }

        private static void SanitizeFilter(ref string filters)
        {
            filters = filters.Contains("(") ? filters.Replace("(", "") : filters;
            filters = filters.Contains(")") ? filters.Replace(")", "") : filters;
        }

        /// <summary>
        /// Intacct requires an apostrophe around strings.  This will look for the closing char and remove any 'ands' then put the string back together again
        /// ie a filter followed by this 'and then'
        ///         mycolumn = 'and then'
        /// would get split into this
        ///         <equalto><field> mycolumn </field><value> and </value></equalto>
        ///         <equalto><field> then </field><value></value></equalto>
        ///When it needed to be left as 
        ///         <equalto><field> mycolumn </field><value> and then </value></equalto>
        /// </summary>
        /// <param name="filter"></param>
        private void ReplaceAndOperaorInValueString(ref string filter)
        {
            // Loop through the filter
            for (int index = 0; index < filter.Length; index++)
            {
                char c = filter[index];
                // If we are at a start of a quote block for a filter 
                if (IsQuoteChar(c))
                {
                    int inStringLen = 0;
                    int posClosingQuote = index + 1;
                    // Save the end of the quote
                    do
                    {
                        posClosingQuote = filter.IndexOf(c, posClosingQuote);

                        if (posClosingQuote < 0)
                            throw new Exception(string.Format(IntacctRsrc.QUERY_UNCLOSED_FILTER_STRING, index));

                        if (c == '\'')
                        {
                            // A doubled apostrophe is an escaped quote. LookAhead returns 2 to
                            // skip past it and keep searching for the real closing quote.
                            inStringLen = LookAhead(filter, posClosingQuote);

                            posClosingQuote += inStringLen;
                        }
                    } while (inStringLen != 0);

                    if (filter.Length < posClosingQuote && filter[posClosingQuote + 1] != c)
                        posClosingQuote++;

                    string inString = filter.Substring(index + 1, posClosingQuote - index);

                    int orgLen = inString.Length;
                    // The replacement is case-insensitive and works on substrings, so "Oregon"
                    // becomes a placeholder too. It is restored again after translation.
                    inString = Regex.Replace(inString, "and|or|&", m => HideWord(m.Value), RegexOptions.IgnoreCase);

                    // Strips the surrounding quote, because the value is placed inside the value
                    // element instead.
                    inString = inString.Trim().StartsWith("'") ? inString.Trim().Substring(1) : inString;
                    inString = inString.Trim().EndsWith(c.ToString()) ? inString.Trim().Substring(0, inString.Trim().Length - 1) : inString;
                    // A doubled apostrophe inside the quotes stands for one apostrophe of the value.
                    if (c == '\'')
                        inString = inString.Replace("''", "'");

                    // Increment post the end of the quote so when we are back in the loop we are post the filter
                    posClosingQuote++;

                    // Take the orig string and create a new file with the changed string
                    filter = filter.Substring(0, index) + inString + filter.Substring(posClosingQuote);

                    // Make sure we are post the filter
                    index = posClosingQuote;

                    // Now we made sure we didnt miss any strings do to a lengh difference make sure we are positioned post th einner string
                    index = index + inString.Length - orgLen;
                }
            }
        }

        private string GetTranslatedFilterByOperators(string filters, string result)
        {
            bool _includeOperatorStatement = true;

            // if & is not replaced by quotes, they need to be replaced
            if (!filters.Contains(" & "))
            {
                _includeOperatorStatement = CheckAndOperatorExist(ref filters);
            }

            // Split multiple ands
            string[] retVal = SplitFilterParametersByAndOperator(filters);
            // Regex.Split never returns null, so this always follows the split branch, even when
            // it produces one part.
            if (retVal != null)
            {
                //QUERY GENERATION
                foreach (string filter in retVal)
                {
                    result += GetTranslatedFilter(filter);
                }

                // Start a new level in the filter heirarchy
                if (_includeOperatorStatement)
                {
                    string tempOpString = _operatorTranslationTable["and"];
                    result = string.Format(tempOpString, result);
                }
            }
            else
            {
                result += GetTranslatedFilter(filters);
            }
            return result;
        }

        private string GetTranslatedFilter(string result)
        {
            for (int i = 0; i < result.Length; i++)
            {
                if (ReplaceQueryOperator(ref result, ref i))
                    break;
            }
            return result;
        }

        private bool ReplaceQueryOperator(ref string query, ref int position)
        {
            foreach (string key in _translationTable.Keys)
            {
                int len = key.Length;
                for (int c = 0; c < len; c++)
                {
                    // position+c can run past the end of the query when an operator starts near
                    // the end, which throws IndexOutOfRange.
                    if (query[position + c] != key[c])
                        break;
                    if (c == len - 1)
                    {
                        string insertValue = _translationTable[key];
                        // The text before the operator becomes the field and the rest becomes the
                        // value, escaped for XML. Only the first operator in a part is used.
                        query = string.Format(insertValue, query.Substring(0, position).Trim(), System.Security.SecurityElement.Escape(query.Substring(position + len).Trim()));
                        position = position + insertValue.Length - len;
                        return true;
                    }
                }
            }
            return false;
        }

        private string[] SplitFilterParametersByAndOperator(string filter)
        {
            // This allows us to split on & which is not part of an &amp; side by side
            var splitExpression = "&(?!(amp|apos|quot|lt|gt);)";
            return Regex.Split(filter, splitExpression);
        }

        private bool CheckAndOperatorExist(ref string filter)
        {
            //If any quotes are not defined around 'AND' we will split it anyhow so lets replace with something we need.
            foreach (string andOperator in Constants.FILTER_AND_SEPARATOR)
            {
                if (filter.Contains(andOperator))
                {
                    // Normalises every AND spelling to " & ", so the split works on one separator.
                    filter = filter.Replace(andOperator, " & ");
                }
            }

            return filter.Contains(" & ");
        }

        private bool CheckOrOperatorExist(string filter)
        {
            bool intacctDoesntSupportOrFunction = false;
            foreach (string orOperator in Constants.FILTER_OR_SEPARATOR)
            {
                if (filter.Contains(orOperator))
                {
                    intacctDoesntSupportOrFunction = true;
                }
            }
            return intacctDoesntSupportOrFunction;
        }

        private static void SplitFilterRecursivelyByParanthesis(string filters, ref List<string> splitFilter, ref string connetionOperator)
        {
            if (filters.Contains("("))
            {
                string afterClosingParanthesisString = string.Empty;
                if (filters.IndexOf("(") != 0)
                {
                    string opString = filters.Substring(0, filters.IndexOf("(") - 1).Trim();
                    if(opString.Equals(Constants.FILTER_AND_SEPARATOR.ToString()))
                    {
                        if((connetionOperator != string.Empty) & (!connetionOperator.Equals(opString)))
                        {
                            throw new IntacctException(IntacctRsrc.FILTER_OPERATOR_MISMATCH);
                        }
                        connetionOperator = opString;
                    }
                    else
                    {
                        splitFilter.Add(filters.Substring(0, filters.IndexOf("(") - 1));
                    }
                }
                int filterLength = filters.IndexOf(")") - filters.IndexOf("(") - 1;
                splitFilter.Add(filters.Substring(filters.IndexOf("(") + 1, filterLength));
                afterClosingParanthesisString = filters.Substring(filters.IndexOf(")") + 1);
                SplitFilterRecursivelyByParanthesis(afterClosingParanthesisString, ref splitFilter, ref connetionOperator);
            }
            else
            {
                splitFilter.Add(filters);
            }
        }

        private bool IsQuoteChar(char c)
        {
            return (c == '\'' || c == '\"');
        }

        private static string HideWord(string word)
        {
            string code = string.Empty;
            foreach (char ch in word)
                code += ch == '&' ? "2" : char.IsUpper(ch) ? "1" : "0";
            return "TEMPSTRINGOPERAT" + code + "X";
        }

        private static string RestoreHiddenWord(string code)
        {
            if (code == "2")
                return "&amp;";
            char[] chars = (code.Length == 3 ? "and" : "or").ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (code[i] == '1')
                    chars[i] = char.ToUpper(chars[i]);
            }
            return new string(chars);
        }

        private int LookAhead(string query, int currentPosition)
        {
            int len = query.Length;
            char curChar = query[currentPosition];
            // Returns 0 at the end of the string, which stops the closing-quote search loop.
            if (len > currentPosition + 1)
            {
                // Double quotes are escape string
                if (query[currentPosition + 1] == '\'')
                    return 2;
                else
                    return 0;
            }
            return 0;
        }


    }
}
