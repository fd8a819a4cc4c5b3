/*
 * Resolves field references in VBScript expression text and checks the result with a
 * VBScriptParser, keeping offsets so errors point at the column the user typed. A reference is
 * %Name, ending at the first operator, space, quote or control character, or %[Name] for any
 * characters; %% stands for a literal %. ResolveFunctionLine replaces each reference with a
 * literal from a replacement, a transaction value or a random typed value, and records how columns
 * moved. CanParseString wraps the source in a Test function, resolves every line, parses it and
 * remaps parser errors through those offsets.
 */
namespace Pelrobex.Scripting.Eval.VbScript
{
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
    using Pelrobex.Utils;
    using Pelrobex.Utils.Reflection;

    public partial class VBScriptExpressionEvaluator
    {
        private static readonly char[] OPEN_BRACKET_CHAR_ARRAY = new char[] { '[', '(', '{' };
        private static readonly char[] CLOSE_BRACKET_CHAR_ARRAY = new char[] { ']', ')', '}' };
        /// <summary>
        /// Characters that end an unbracketed field name. The name runs from after the % to the
        /// first of these, or to the end of the line.
        /// </summary>
        private static readonly char[] OPERATION_CHAR_ARRAY = new char[] { '>', '<', '=', '&', '+', '-', '*', '/', '(', ')', ' ', ',', '\'', '"', '\\', '\0', '\u0007', '\b', '\f', '\n', '\r', '\t',  '\v' };
        private static readonly char[] QUOTES_CHAR_ARRAY = new char[] { '\'', '"' };
        /// <summary>
        /// Characters a generated function name may not start with. CreateFunctionName replaces
        /// such a leading character with 'A'.
        /// </summary>
        private static readonly char[] INVALID_FUN_FIRST_CHAR_ARRAY = new char[] { ' ', '.', '@', '&', '$', '#', '%', '_', '-', '0','1', '2', '3', '4', '5', '6', '7', '8', '9' };
        private static readonly char[] INVALID_FUN_CHAR_ARRAY = new char[] { ' ', '.', '@', '&', '$', '#', '%', '-' };
        private const char FIELD_IDENTIFIER = '%';
        /// <summary>
        /// Shared runtime, used here only for ISDATE when deciding how to wrap date values.
        /// </summary>
        private static readonly IProvideVBScriptCompatFunctionalityToIndividualRequests _functionProvider = Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.DefaultRuntimeSupportClassFactory.Get();

        private readonly VBScriptParser _vbParser;

        public VBScriptExpressionEvaluator(VBScriptParser vbScriptParser)
        {
            _vbParser = vbScriptParser;
        }

        public bool CanParseString(TransformDefinition tfmDef,string recordId, string existingField, string renamedField, string evalStatement)
        {
            var funInfo = new VBScriptFunction();

            WrapCodeIntoFunction(funInfo, evalStatement);

            try
            {
                // Field references are resolved on the wrapped lines, so exceptions raised here
                // carry wrapped line numbers and columns in the original text.
                PerformReplacements(tfmDef,recordId, existingField, renamedField, funInfo);
            }
            catch (VBScriptParseException ex)
            {
                if (ex.Line == funInfo.FunctionResultLine)
                {
                    // Columns on the result line were counted on text that starts with 'Test = ',
                    // so the prefix length is removed to point into the user's expression.
                    ex.Column -= "Test = ".Length;
                }
                throw ex;
            }

            try
            {
                _vbParser.ParseSource(funInfo.ToString());
                return true;
            }                          
            catch (VBScriptParseException ex)
            {
                // Parser columns refer to the resolved text, so they are shifted back by the
                // offsets PerformReplacements recorded for that line.
                RemapOriginalPositions(funInfo.CharacterOffsets, ex);
                throw ex;
            }
        }

        /// <summary>
        /// When we do templating modification (field replacement) we preserve an array of character offsets
        /// so we can make sure when an exception occurs we can move the error cursor back to the correct position
        /// as displayed in the UI
        /// </summary>
        /// <param name="characterOffsets"></param>
        /// <param name="ex"></param>
        internal static void RemapOriginalPositions(List<int[]>characterOffsets , VBScriptEvalException ex)
        {
            // Bounds check
            if (ex.Line < 0 || ex.Line >= characterOffsets.Count)
                return;

            // characterOffsets holds one array per wrapped line, indexed by column in the resolved
            // text. Out-of-range lines and empty arrays leave the exception unchanged.
            var offset = characterOffsets[ex.Line];
            if (offset.Length == 0)
                return;
    
            // Columns past the end of the array take the last entry, which is the line's total
            // shift; negative columns are left alone. For %A + 1 with A replaced by 5, slots from
            // index 2 hold -1. A parser error at column 2 of '5 + 1' therefore becomes column 3,
            // the '+' in the original.
            if (ex.Column >= offset.Length)
            {
                ex.Column -= offset[offset.Length - 1];
            }
            else if (ex.Column >= 0)
            {
                ex.Column -= offset[ex.Column];
            }
        }

        internal static void RemapLinePosition(int[] lineOffset, VBScriptEvalException ex)
        {
            // Applies the same column rule as RemapOriginalPositions to a single line's array,
            // with no line lookup.
            if (lineOffset.Length == 0)
                return;

            if (ex.Column >= lineOffset.Length)
            {
                ex.Column -= lineOffset[lineOffset.Length - 1];
            }
            else if (ex.Column >= 0)
            {
                ex.Column -= lineOffset[ex.Column];
            }
        }

        private static string GenerateRandomValue(IntManFieldTypeEnum fldType)
        {
            // Gives syntax checking a literal of the field's type when no transaction supplies a
            // real value. Types not listed yield an empty string.
            var newValue = string.Empty;
            switch (fldType)
            {
                case IntManFieldTypeEnum.eString:
                    newValue = RandomUtils.RandomString(12, false);
                    break;
                case IntManFieldTypeEnum.eDecimal:
                    newValue = RandomUtils.RandomDouble(1, 100, 5).ToString();
                    break;
                case IntManFieldTypeEnum.eDate:
                    newValue = RandomUtils.RandomDate(new DateTime(2000, 1, 1)).ToString(System.Globalization.CultureInfo.CurrentCulture);
                    break;
                case IntManFieldTypeEnum.eLongInt:
                    newValue = RandomUtils.RandomInteger(1, 1024).ToString();
                    break;
                case IntManFieldTypeEnum.eBoolean:
                    newValue = RandomUtils.RandomBoolean().ToString();
                    break;
            }
            return newValue;
        }

        private static void PerformReplacements(TransformDefinition tfmDef, string recordId, string existingField, string renamedField, VBScriptFunction funInfo)
        {
            int[] lineOffset = null;
            string resolved =string.Empty;
            try
            {
                string[] lines = funInfo.Lines;
                for (int i = 0; i <= lines.GetUpperBound(0); i++)
                {
                    // Each line is resolved with its wrapped index as lineNumber, so parse
                    // exceptions report that line. AddLineOffset records the line's offsets and
                    // resolved length in order, one entry per line.
                    resolved = ResolveFunctionLine(tfmDef, recordId, existingField, renamedField, lines[i], i, out lineOffset,null,null);
                    funInfo.AddLineOffset(lineOffset, resolved.Length);
                    lines[i] = resolved;
                }
            }
            catch (VBScriptParseException)
            {
                // Out arguments are written straight to the caller's variable, so lineOffset here
                // is the array the failing line had filled so far.
                funInfo.AddLineOffset(lineOffset, resolved.Length);
                throw;
            }
        }

        internal static string                              ResolveFunctionLine         ( TransformDefinition tfmDef, 
                                                                                          string recordId, 
                                                                                          string existingField, 
                                                                                          string renamedField, 
                                                                                          string resolved, 
                                                                                          int lineNumber, 
                                                                                          out int[] lineOffset,
                                                                                          Transaction transaction ,
                                                                                          List<TransformTaskFieldReplacement> replacements)
        {
            // offset is the running difference between resolved and original length up to the
            // current point. lastOffsetPos is the resolved column just after the previous
            // replacement.
            var start = 0;
            var offset = 0;
            var lastOffsetPos = 0;
            // Starts at twice the line length and is enlarged below when a replacement pushes a
            // write position past its end.
            lineOffset = new int[resolved.Length * 2];
            do
            {
                // Searching from start skips text already processed, so a % inside an inserted
                // value is never taken as a field reference.
                start = resolved.IndexOf(FIELD_IDENTIFIER, (start > 0) ? start : 0);
                if (start > -1)
                {
                    // %% becomes a single %, and the search resumes just after it so the kept % is
                    // not read as a field.
                    if (resolved.Length > start + 1 && resolved[start + 1] == FIELD_IDENTIFIER)
                    {
                        // '%%' turn into '%'
                        resolved = resolved.Substring(0, start) + "%" + resolved.Substring(start + 2);
                        start++;
                        continue;
                    }

                    var end = 0;
                    var title = string.Empty;
                    var fldVal = string.Empty;
                    var fldName = string.Empty;
                    var fldType = IntManFieldTypeEnum.eString;
                    var tmpString = resolved.Substring(start + 1);
                    var index = 0;
                    // %[Name] takes everything up to the next ], which allows spaces and operators
                    // in the name. end is the index of that ].
                    if (tmpString.StartsWith("["))
                    {
                        index = tmpString.IndexOf(']');
                        if (index == -1)
                        {
                            throw CreateParseException( VBScriptParserRsrc.EVAL_UNCLOSED_FIELD, lineNumber, start - offset);                   
                        }
                        fldName = tmpString.Substring(1, index - 1);
                        end = index + start + 1;
                    }
                    else
                    {
                        // Without brackets the name stops at the first operation character, or at
                        // the end of the line. end is the index of the name's last character.
                        index = tmpString.IndexOfAny(OPERATION_CHAR_ARRAY);
                        if (index == -1)
                        {
                            index = tmpString.Length;
                        }
                        fldName = tmpString.Substring(0, index);
                        end = index + start;
                    }
                    if (fldName == string.Empty)
                    {
                        // Column start - offset turns the resolved position into the original one,
                        // as in the other errors raised here.
                        throw CreateParseException(VBScriptParserRsrc.EVAL_EMPTY_FLD, lineNumber, start - offset);
                    }

                    // Can be different due to lineage from externally imported metafiles
                    var fieldToCheck = fldName == renamedField ? existingField : fldName;

                    // When the name is the renamed field, lookups use existingField, the name held
                    // by the record or the replacements.
                    var found = false;
                    if (replacements != null)
                    {
                        // Replacement values are used first, and their .NET type picks the field
                        // type. A null value becomes an empty string literal.
                        var replacement = replacements.FirstOrDefault(i => i.FieldId == fieldToCheck);
                        if (replacement != null)
                        {
                            fldVal = replacement.Value?.ToString() ?? string.Empty;

                            if (replacement.Value is bool)
                                fldType = IntManFieldTypeEnum.eBoolean;
                            else if (replacement.Value is DateTime)
                                fldType = IntManFieldTypeEnum.eDate;
                            else if (replacement.Value is int)
                                fldType = IntManFieldTypeEnum.eLongInt;
                            else if (replacement.Value is decimal)
                                fldType = IntManFieldTypeEnum.eDecimal;
                            else
                                fldType = IntManFieldTypeEnum.eString;

                            found = true;
                        }
                        // With neither a transaction nor a transform definition there is no record
                        // to fall back on, so an unmatched name is an error at once.
                        if (transaction == null && tfmDef == null && !found)
                        {
                            throw CreateParseException(string.
                                Format(VBScriptParserRsrc.EVAL_INVALID_FIELD, fieldToCheck),
                                lineNumber, start - offset);
                        }

                    }
                    if (!found)
                    {
                        // Without a replacement, the field must exist in the record chosen by
                        // recordId in tfmDef, or in the transaction's definition when tfmDef is
                        // null.
                        var recDefToread = tfmDef != null ? tfmDef.RecordDefById(recordId) : transaction.Definition;

                        // Using the old name existingField while a different renamedField is in
                        // force is also rejected, since that name no longer applies in the
                        // expression.
                        if (!recDefToread.HasField(fieldToCheck) ||
                            (fldName == existingField && !string.IsNullOrEmpty(renamedField) && existingField != renamedField))      
                        {
                            throw CreateParseException(string.Format(VBScriptParserRsrc.EVAL_INVALID_FIELD, fldName),lineNumber, start - offset);
                        }

                        fldType = recDefToread.FieldByName(fieldToCheck).Type;

                        // Design-time checks have no transaction and get a random value of the
                        // right type. At run time the transaction's value is used.
                        if (transaction == null)
                        {
                            fldVal = GenerateRandomValue(fldType);
                        }
                        else
                        {
                            fldVal = transaction.GetValue(fieldToCheck).ToString();
                        }

                    }
  
                    // Values become VBScript literals before insertion: strings are quoted, dates
                    // are quoted or wrapped in CDate, and other types are inserted as text.
                    fldVal = WrapFieldValue(fldVal, fldType);

                    // end + 1 skips the reference's last character, either the closing ] or the
                    // final name character.
                    resolved = resolved.Substring(0, start) + fldVal + resolved.Substring(end + 1);
                    
                    var newOffsetStart = start + fldVal.Length;
                    // Grows the array so that the indices UpdateOffSetArray writes at lie inside
                    // it.
                    if (lineOffset.Length <= Math.Max(newOffsetStart, lastOffsetPos))
                        Array.Resize(ref lineOffset, Math.Max(lineOffset.Length * 2, Math.Max(newOffsetStart, lastOffsetPos) + 1));
                    UpdateOffSetArray(lineOffset, lastOffsetPos, newOffsetStart, offset);

                    // For %A replaced by 5 the change is 1 - 1 - 1 = -1: the value's length minus
                    // the name's length minus the % sign.
                    offset = offset + fldVal.Length - fldName.Length - 1;
                    lastOffsetPos = newOffsetStart + 1;
                    // Resuming after the inserted value keeps its text out of the search.
                    start = start + fldVal.Length;
                }
                else
                {
                    if (!string.IsNullOrEmpty(resolved))
                    {
                        // Fills from the last replacement to the end with the final offset. An
                        // empty line gets no update, and the loop ends at once.
                        UpdateOffSetArray(lineOffset, 0, lastOffsetPos, offset);
                    }                                         
                    start = resolved.Length;
                  
                }
            }
            while (start < resolved.Length);
            return resolved;
        }

        private static string WrapFieldValue(string fldVal, IntManFieldTypeEnum fldType)
        {
            switch (fldType)
            {
                case IntManFieldTypeEnum.eString:
                    return QuoteStringLiteral(fldVal);
                case IntManFieldTypeEnum.eDate:
                    // ISDATE decides: a value VBScript reads as a date becomes a CDate call on the
                    // quoted text, and anything else stays a plain string literal.
                    return IsVBScriptDate(fldVal) ? "CDate(" + QuoteStringLiteral(fldVal) + ")" : QuoteStringLiteral(fldVal);
                default:
                    return fldVal;
            }
        }

        private static string QuoteStringLiteral(string value)
        {
            // Inner quotes are doubled as VBScript requires, so He said "hi" becomes "He said
            // ""hi""". A null value becomes an empty literal.
            return "\"" + (value ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        internal static string  MakeValidArgument(string fieldName)
        {
            // fieldName must not be empty, since its first character is read. 'my field' becomes
            // 'my_field', and '-x' becomes 'Ax'.
            var sb = new System.Text.StringBuilder(fieldName);
            MultiReplace(sb, INVALID_FUN_CHAR_ARRAY, '_');
            if (sb[0] == '_')
                sb[0] = 'A';
            
            return sb.ToString();
        }

        private static void UpdateOffSetArray(int[] lineOffset, int lastOffsetPos, int newOffsetStart, int offset)
        {
            int idx = newOffsetStart + offset;
            if (lineOffset.Length < idx)
            {
                Array.Resize(ref lineOffset, lineOffset.Length * 2);
            }
            // After the first replacement, the slots from lastOffsetPos - 1 through newOffsetStart
            // also take the current offset.
            if (lastOffsetPos != 0)
            {
                var value = lineOffset[lastOffsetPos];
                for (var pos = lastOffsetPos - 1; pos <= newOffsetStart; pos++)
                {
                    lineOffset[pos] = offset;
                }
            }
            // Every slot from newOffsetStart to the end gets the current offset, and later calls
            // overwrite that tail. Each column therefore ends up holding the total shift of the
            // replacements before it.
            for (int i = newOffsetStart; i < lineOffset.Length; i++)
            {
                lineOffset[i] = offset;
            }
        }

        private static void PrintOffsetArray(int[] offset)
        {
            for (int i = 0; i <= offset.GetUpperBound(0); i++)
            {
                var value = offset[i];
            }
        }

        private static void WrapCodeIntoFunction(VBScriptFunction funInfo, string source)
        {
            var alreadyFoundFunctionResult = false;
            // Lines are split on Environment.NewLine only, so text with other line endings stays a
            // single line.
            var srcLines = source.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            var lastUpperBound = srcLines.Length;
            var wrappedFunctionLines = new string[lastUpperBound + 2];
            
            wrappedFunctionLines[0] = "Function Test()";
            
            for (int i = 0; i < lastUpperBound; i++)
            {
                // Only the first line that qualifies gets the 'Test = ' prefix, which makes the
                // function return that expression's value.
                if (!alreadyFoundFunctionResult && IsLineFunctionResult(srcLines, i, lastUpperBound - 1))
                {
                    alreadyFoundFunctionResult = true;
                    wrappedFunctionLines[i + 1] = "Test = " + srcLines[i];                    
                    // Stored as the wrapped index, which CanParseString compares with exception
                    // lines.
                    funInfo.FunctionResultLine = i + 1;
                }
                else
                {
                    wrappedFunctionLines[i + 1] = srcLines[i];
                }
            }
            
            wrappedFunctionLines[wrappedFunctionLines.GetUpperBound(0)] = "End Function";
            funInfo.Lines = wrappedFunctionLines;
        }

        internal static string CreateFunctionName(string functionName)
        {
            // The _0 suffix keeps the builder non-empty. '1st rec' becomes '1st_rec_0', then
            // 'Ast_rec_0', because a digit may not start the name.
            var sb = new System.Text.StringBuilder(functionName + "_0");
            
            MultiReplace(sb, INVALID_FUN_CHAR_ARRAY, '_');
            
            if (Array.IndexOf(INVALID_FUN_FIRST_CHAR_ARRAY, sb[0]) >= 0)
                sb[0] = 'A';
            
            return sb.ToString();
        }

        private static void MultiReplace(System.Text.StringBuilder builder, char[] toReplace, char replacement)
        {
            // A flag for every UTF-16 code unit turns each character check into one lookup during
            // a single pass over the builder.
            bool[] replaceFlags = new bool[char.MaxValue + 1];

            foreach (char ch in toReplace)
            {
                replaceFlags[ch] = true;
            }

            for (int i = 0; i < builder.Length; i++)
            {
                char ch = builder[i];
                if (replaceFlags[ch])
                {
                    builder[i] = replacement;
                }
            }
        }

        /// <summary>
        /// A line is the result if only blank lines follow it, or if it and each following line end
        /// in ' _' up to the last line. For 'x = 1', 'a + _', 'b', the first line fails because it
        /// lacks ' _'. The second line qualifies, so 'Test = ' goes before 'a + _'.
        /// </summary>
        private static bool IsLineFunctionResult(string[] lines, int linePos, int arraySz) 
        {
            var found = false;
            for (int i = linePos; i <= arraySz; i++)
            {
                if (i == arraySz)
                {
                    found = true;
                    break;
                }

                // If all higher positions are empty we have found our result
                var higherEmptyLines = true;
                for (int j = i + 1; j <= arraySz; j++)
                {
                    if (!string.IsNullOrEmpty(lines[j].Trim()))
                        higherEmptyLines = false;
                }
                if (higherEmptyLines)
                    return true;

                var line = lines[i].Trim();
                var lineLength = line.Length;
                // A line of one character, or one without a trailing ' _', breaks the continuation
                // chain.
                if (string.IsNullOrEmpty(line) ||
                    line.Length == 1 ||
                    line.Substring(line.Length - 2) != " _")
                {
                    found = false;
                    break;
                }
            }
            return found;
        }

        private static bool IsVBScriptDate(string dateString)
        {
            return _functionProvider.ISDATE(dateString); 
        }

        private static VBScriptParseException CreateParseException(string message, int line, int column)
        {
            // Line and column are set on the exception so it can go through the same remapping as
            // parser errors.
            return new VBScriptParseException(message) { Line = line, Column = column };
        }   
    }
}
