using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Pelrobex.IManWebUI.Blazor.Utils;

namespace Pelrobex.IManWebUI.Blazor.Utils
{
    /// <summary>
    /// Simple class to hold an expando parameter
    /// </summary>
    public class ExpandoParameter
    {
        /// <summary>
        /// Name is the placeholder body without '%'; TransformString matches it both as %[Name] and
        /// as %Name.
        /// </summary>
        public string Name { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }
        public bool IsSensitive { get; set; }
    }
    /// <summary>
    /// Lightweight description of one %[Record.Field] token found in an expando
    /// string. Unlike ExpandoParameter (which carries a value for substitution)
    /// this exists only so the presentation layer can highlight the token and
    /// jump the pyramid to the right record and field for editing.
    /// </summary>
    public class ExpandoToken
    {
        // identifies the record the token points at
        public string RecordId { get; set; }
        // identifies the field within that record
        public string FieldId { get; set; }
        // true when the token was written as %[Record.Field]; false for the  
        // legacy bare %Record.Field short form still stored on data
        public bool IsLongForm { get; set; }
        // the character offset of the '%' within the expando string, and the  
        // length of the whole token (including the % and the brackets if any) 
        // so the string can be split into plain and expando segments without the
        // presentation layer reparsing the raw text
        public int Start { get; set; }
        /// <summary>
        /// Always End - Start, e.g. "%[Job.Id]" starting at offset 4 gives Start 4 and Length 9.
        /// </summary>
        public int Length { get; set; }
    }
    /// <summary>
    /// Severity of a problem spotted while validating an expando string.
    /// Warnings are problems that will not break the job run (an unknown
    /// field reference) while errors will - an unclosed '['.
    /// </summary>
    public enum ExpandoDiagnosticSeverity
    {
        /// <summary>
        /// Error is the zero value, so a diagnostic whose Severity is never set reads as Error.
        /// </summary>
        Error,
        Warning,
        Info
    }
    /// <summary>
    /// A single validation finding against an expando string - what was wrong
    /// and (as the raw substring) where it was, so the presentation layer can
    /// list it and highlight it in the compose area.
    /// </summary>
    public class ExpandoDiagnostic
    {
        // how bad the finding is (error/warning/info)
        public ExpandoDiagnosticSeverity Severity { get; set; }
        // the raw substring of the expando string the finding refers to
        public string Token { get; set; }
        // human readable description of the finding
        public string Message { get; set; }
    }
    /// <summary>
    /// Interpreter for Expando Strings.
    /// Expando Strings are strings containing placeholders that can be replaced with data.
    /// </summary>
    public partial class ExpandoStringParser
    {
        /// <summary>
        /// Both token forms and every masked static insert start with this character, so changing
        /// it changes the whole syntax.
        /// </summary>
        public const char REPLACEMENT_CHARACTER = '%';

        /// <summary>
        /// The number of numbered replacement tokens (%1, %2, ...) in a connection string: the
        /// highest number used, 0 for none.
        /// </summary>
        public static int ReplacementTokenCount(string value)
        {
            return string.IsNullOrEmpty(value) ? 0
                : Regex.Matches(value, Regex.Escape(REPLACEMENT_CHARACTER.ToString()) + @"(\d+)").Select(m => int.Parse(m.Groups[1].Value)).DefaultIfEmpty(0).Max();
        }

        // Bracketed-position token: %[Record.Field].
        private static readonly Regex _bracketedPositionalToken;

        /// <summary>
        /// Given a "raw" expando string with a set of parameters, transform the string by replacing
        /// all the placeholders in the string with the resepective values
        /// </summary>
        /// <param name="expandoString"></param>
        /// <param name="expandoParameters"></param>
        /// <returns></returns>
        public static string TransformString(string expandoString, List<ExpandoParameter> expandoParameters)
        {

            // A null expandoString gives an empty result; a null parameter list throws at the
            // foreach.
            StringBuilder sb = new StringBuilder(expandoString);
            // Parameters apply in list order, and each later one also rewrites text inserted by
            // earlier ones, so a value containing %Other is expanded if Other comes later.
            foreach (ExpandoParameter expandoParameter in expandoParameters)
            {
                sb.Replace($"{REPLACEMENT_CHARACTER}[{expandoParameter.Name}]", expandoParameter.Value);
                // The bare form has no terminator, so with Job.Id listed before Job.IdX, %Job.IdX
                // becomes the Job.Id value followed by X. A null Value removes the placeholder.
                sb.Replace($"{REPLACEMENT_CHARACTER}{expandoParameter.Name}", expandoParameter.Value);

            }
            return sb.ToString();
        }

        /// <summary>
        /// Tokenize an expando string and return each token with its position
        /// and record/field coordinates split apart. This lets the presentation
        /// layer generically underline and relocate merge fields in a string
        /// without knowing its syntax - the only offsets it sees are these
        /// character offsets into the string it handed to this method.
        /// 
        /// This is a wrapper over ScanRaw, the tokenizer shared with Validate:
        /// tokenization here THROWS StringParseException on errors Validate
        /// reports as diagnostics - for an unclosed token and for a token whose
        /// position has no Record.Field split.
        /// </summary>
        public static List<ExpandoToken> TokenizeWithOffsets(string expandoString)
        {
            List<ExpandoToken> tokens = new List<ExpandoToken>();
            foreach (RawExpandoToken raw in ScanRaw(expandoString))
            {
                // Throws at the first unclosed token, so no list is returned when one exists
                // anywhere. This message gets a one-based position (Start + 1); the two-part
                // message below gets Start unchanged.
                if (raw.IsUnclosed)
                {
                    throw new StringParseException(
                        string.Format(UtilRsrc.STRING_PARSE_UNCLOSED_FIELD, raw.Start + 1, expandoString));
                }
                // Splits at the first dot only, e.g. "A.B.C" gives RecordId "A" and FieldId "B.C";
                // a stray '%' has an empty body with no dot and throws here.
                int split = raw.PlaceHolder.IndexOf('.');
                if (split == -1)
                {
                    throw new StringParseException(
                        string.Format(UtilRsrc.STRING_PARSE_ILL_FORMED_2PART_DESCRIPTOR,
                            raw.Start, expandoString, Environment.NewLine));
                }

                tokens.Add(new ExpandoToken()
                {
                    RecordId = raw.PlaceHolder.Substring(0, split),
                    FieldId = raw.PlaceHolder.Substring(split + 1),
                    IsLongForm = raw.IsLongForm,
                    Start = raw.Start,
                    Length = raw.End - raw.Start
                });
            }
            return tokens;
        }

        /// <summary>
        /// A raw token as found by ScanRaw, before it is split into
        /// record/field coordinates.
        /// </summary>
        private sealed class RawExpandoToken
        {
            // e.g. Job.LongField
            public string PlaceHolder { get; set; }
            // true for the bracketed %[Record.Field] long form, false for the bare %Record.Field
            public bool IsLongForm { get; set; }
            // true when the bracket was opened ([) but never closed
            public bool IsUnclosed { get; set; }
            // offset of the '%' within the source string
            public int Start { get; set; }
            // offset ONE PAST the last character of the token
            public int End { get; set; }
        }

        #region Expando string validation

        // the problem spellings - everything below reuses them rather than
        // hard-coding the literal
        private const string VALIDATE_UNCLOSED = "'{0}' is missing its closing ']' and will fail when the job runs.";
        private const string VALIDATE_STRAY = "Stray '%' - merge fields are entered as %[Record.Field].";
        private const string VALIDATE_UNQUALIFIED = "'{0}' is an unqualified field reference - merge fields are entered as %[Record.Field].";
        private const string VALIDATE_UNKNOWN = "'{0}' is not a recognised field.";
        private const string VALIDATE_STRAY_FATAL = "Stray '%' - this will fail when the job runs; merge fields are entered as %[Record.Field].";
        private const string VALIDATE_UNQUALIFIED_FATAL = "'{0}' is an unqualified field reference and will fail when the job runs - merge fields are entered as %[Record.Field].";

        /// <summary>
        /// Check an expando string for merge field problems, without any resource
        /// catalogue or UI dependency - the caller supplies the known field
        /// references and the static inserts as plain sets:
        ///  - errors: an unclosed '['
        ///  - errors when unqualifiedIsFatal, warnings otherwise: a stray '%' with no
        ///    Record.Field body, or an unqualified body (a table or record type with no
        ///    field after the dot, e.g. %[templates] - not a resolvable field)
        ///  - warnings: a well-formed field that is not in knownFieldReferences
        /// Static inserts are masked out first so the literal inserted text is not flagged here as a stray '%'.
        /// </summary>
        // staticInserts are masked out first; every problem string reuses the shared VALIDATE_* spellings
        public static List<ExpandoDiagnostic> Validate(string expandoString,
            ISet<string> knownFieldReferences, ISet<string> staticInserts, bool unqualifiedIsFatal = false)
        {
            List<ExpandoDiagnostic> diagnostics = new List<ExpandoDiagnostic>();
            // a single string can hit the same problem repeatedly ('%%' is two
            // identical stray diagnostics) - report each distinct (token, message)
            // pair once
            HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);

            // Each insert becomes the same number of spaces, so every offset from ScanRaw(masked)
            // is also an offset into expandoString.
            string masked = MaskStaticInserts(expandoString, staticInserts);
            // severity applied to the stray and unqualified diagnostics - warnings
            // unless the caller asks for them to be treated as fatal
            ExpandoDiagnosticSeverity positionSeverity = unqualifiedIsFatal ? ExpandoDiagnosticSeverity.Error : ExpandoDiagnosticSeverity.Warning;
            // ScanRaw is the one tokenizer shared with TokenizeWithOffsets
            foreach (RawExpandoToken raw in ScanRaw(masked))
            {
                // Cut from the unmasked string, so the snippet shows the text as typed.
                string snippet = expandoString.Substring(raw.Start, raw.End - raw.Start);
                if (raw.IsUnclosed)
                {
                    AddDiagnostic(diagnostics, seen, ExpandoDiagnosticSeverity.Error, snippet,
                        string.Format(VALIDATE_UNCLOSED, snippet));
                    // hunting stops at an unclosed token, so nothing after this
                    // point would have been tokenized at all - stop as well
                    break;
                }
                if (raw.PlaceHolder.Length == 0)
                {
                    AddDiagnostic(diagnostics, seen, positionSeverity, snippet,
                        unqualifiedIsFatal ? VALIDATE_STRAY_FATAL : VALIDATE_STRAY);
                }
                else if (raw.PlaceHolder.IndexOf('.') == -1)
                {
                    string message = unqualifiedIsFatal ? VALIDATE_UNQUALIFIED_FATAL : VALIDATE_UNQUALIFIED;
                    
                    AddDiagnostic(diagnostics, seen, positionSeverity, snippet,
                        string.Format(message, snippet));
                }
                else if (knownFieldReferences != null && knownFieldReferences.Count > 0 &&
                         !knownFieldReferences.Contains(raw.PlaceHolder))
                {
                    // Always a warning, even when unqualifiedIsFatal is set.
                    AddDiagnostic(diagnostics, seen, ExpandoDiagnosticSeverity.Warning, snippet,
                        string.Format(VALIDATE_UNKNOWN, snippet));
                }
            }

            return diagnostics;
        }

        // replace each static insert (by its token text, tokenText = REPLACEMENT_CHARACTER + insertText) with
        // same-length spaces, longest insert first, so a short insert that is a
        // prefix of a longer one cannot mask into the middle of the longer match
        private static string MaskStaticInserts(string expandoString, ISet<string> staticInserts)
        {
            if (string.IsNullOrEmpty(expandoString) || staticInserts == null || staticInserts.Count == 0)
            {
                return expandoString;
            }

            StringBuilder sb = new StringBuilder(expandoString);
            // Empty inserts are skipped because "%" alone would blank every '%' in the string and
            // hide all tokens.
            foreach (string insert in staticInserts
                         .Where(s => !string.IsNullOrEmpty(s))
                         .OrderByDescending(s => s.Length))
            {
                string token = $"{REPLACEMENT_CHARACTER}{insert}";
                // StringBuilder.Replace matches ordinally and case-sensitively, so an insert
                // differing only in case is left in place.
                sb.Replace(token, new string(' ', token.Length));
            }
            return sb.ToString();
        }

        #endregion
    }
}
