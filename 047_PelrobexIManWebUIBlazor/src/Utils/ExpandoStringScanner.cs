using System;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Utils
{
    /// <summary>
    /// Raised when an expando string cannot be tokenized (an unclosed token, a token with no Record.Field split)
    /// </summary>
    public class StringParseException : Exception
    {
        public StringParseException(string message) : base(message) { }
    }

    /// <summary>
    /// The tokenizer shared by TokenizeWithOffsets and Validate, and the parameter list of a string
    /// </summary>
    public partial class ExpandoStringParser
    {
        /// <summary>
        /// Finds each token: %[Record.Field] (long form, up to its ']'; unclosed when there is none) or the bare
        /// %Record.Field (letters, digits, '_' and '.'); a '%' followed by neither has an empty placeholder.
        /// </summary>
        private static IEnumerable<RawExpandoToken> ScanRaw(string expandoString)
        {
            if (string.IsNullOrEmpty(expandoString)) yield break;
            int i = 0;
            while (i < expandoString.Length)
            {
                int start = expandoString.IndexOf(REPLACEMENT_CHARACTER, i);
                if (start < 0) yield break;
                if (start + 1 < expandoString.Length && expandoString[start + 1] == '[')
                {
                    int close = expandoString.IndexOf(']', start + 2);
                    if (close < 0)
                    {
                        yield return new RawExpandoToken { PlaceHolder = expandoString.Substring(start + 2), IsLongForm = true, IsUnclosed = true, Start = start, End = expandoString.Length };
                        yield break;
                    }
                    yield return new RawExpandoToken { PlaceHolder = expandoString.Substring(start + 2, close - start - 2), IsLongForm = true, Start = start, End = close + 1 };
                    i = close + 1;
                    continue;
                }
                int end = start + 1;
                while (end < expandoString.Length && (char.IsLetterOrDigit(expandoString[end]) || expandoString[end] == '_' || expandoString[end] == '.'))
                {
                    end++;
                }
                // a trailing '.' ends a sentence rather than a field name
                while (end > start + 1 && expandoString[end - 1] == '.') end--;
                yield return new RawExpandoToken { PlaceHolder = expandoString.Substring(start + 1, end - start - 1), IsLongForm = false, Start = start, End = end };
                i = end;
            }
        }

        /// <summary>Adds a finding once for each distinct token and message.</summary>
        private static void AddDiagnostic(List<ExpandoDiagnostic> diagnostics, HashSet<string> seen,
            ExpandoDiagnosticSeverity severity, string token, string message)
        {
            if (seen.Add(token + "\u0000" + message))
            {
                diagnostics.Add(new ExpandoDiagnostic { Severity = severity, Token = token, Message = message });
            }
        }

        /// <summary>The distinct placeholders of a string as parameters with no value, in order of appearance.</summary>
        public static List<ExpandoParameter> TokenizeExpandoString(string expandoString)
        {
            var parameters = new List<ExpandoParameter>();
            foreach (ExpandoToken token in TokenizeWithOffsets(expandoString))
            {
                string name = token.RecordId + "." + token.FieldId;
                if (!parameters.Exists(p => p.Name == name))
                {
                    parameters.Add(new ExpandoParameter { Name = name });
                }
            }
            return parameters;
        }
    }
}
