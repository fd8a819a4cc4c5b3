using System.Collections.Generic;
using System.Linq;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using System;

namespace Pelrobex.Scripting.Eval.VbScript.Preprocess
{
    /// <summary>
    /// Responsible for scanning a raw VBScript expression and replacing field references
    /// (delimited by <c>%fieldname%</c>) with valid parameter names, collecting the
    /// corresponding type metadata along the way.
    /// Field lookups are resolved against the supplied <see cref="TransformRecordDefinition"/> so
    /// that the correct <see cref="IntManFieldTypeEnum"/> type is embedded in each
    /// <see cref="FunctionArgument"/>.
    /// </summary>
    public class FunctionRemapper
    {
        private const char FIELD_IDENTIFIER = '%';
        private static readonly char[] OPERATION_CHAR_ARRAY
            = new char[] { '>', '<', '=', '&', '+', '-', '*', '/', '(', ')', ' ', ',', '\'', '"', '\\', '\0', '\a', '\b', '\f', '\n', '\r', '\t', '\v' };

        /// <summary>
        /// Remaps every line of the expression using the <see cref="TransformDefinition"/> and
        /// record id of the supplied <see cref="TransformRecordDefinition"/>.
        /// </summary>
        /// <param name="recordDefinition">The transform record definition for this context.</param>
        /// <param name="qualifiedFunctionName">The C# qualified name of the function being transformed.</param>
        /// <param name="evalStatement">The raw VBScript expression to remap.</param>
        /// <returns>The remapped resolved function.</returns>
        /// <exception cref="VBScriptParseException">Thrown when a field in the expression is not found in the record definition.</exception>
        public static ResolvedFunction TransformFunction(TransformRecordDefinition recordDefinition,
            string qualifiedFunctionName, string evalStatement)
        {
            var header = new FunctionHeader(qualifiedFunctionName);

            // Splitting on both separators keeps line numbers one-based for error messages.
            var lines = evalStatement.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
            // Every line is remapped without replacements, so every field must exist in the record
            // definition.
            var resolvedSpans = lines
                .Select((s, i) => RemapLine(recordDefinition.TransformDefinition, recordDefinition.RecordId, lines[i], i+1, null))
                .ToArray();
            foreach (var span in resolvedSpans)
            {
                header.AddArguments(span.RequiredArguments);
            }

            return new ResolvedFunction(header, resolvedSpans);
        }

        /// <summary>
        /// Creates a resolved function without any field remapping, treating the expression as
        /// a raw VBScript function definition with no replaceable field references.
        /// </summary>
        /// <param name="qualifiedFunctionName">The C# qualified name for the function.</param>
        /// <param name="evalStatement">The raw VBScript expression to wrap.</param>
        /// <returns>A resolved function with an empty header and the original text split by line.</returns>
        public static ResolvedFunction CreateFunctionWithoutTransform(string qualifiedFunctionName, string evalStatement)
        {
            var header = new FunctionHeader(qualifiedFunctionName);
            // Lines are kept as written, with no field references replaced and no arguments
            // collected.
            var textSpans = evalStatement.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None)
                .Select(line => new ResolvedTextSpan() { Text = line }).ToArray();
            return new ResolvedFunction(header, textSpans);
        }

        /// <summary>
        /// Remaps field references in the supplied text line by finding each
        /// <c>%fieldname%</c> token, generating a valid parameter name for it, and
        /// recording the argument metadata (including field type from the record definition).
        /// </summary>
        /// <param name="unresolved">The raw text line that may contain <c>%field%</c> tokens.</param>
        /// <param name="lineNumber">The 1-based line number used for error reporting.</param>
        /// <returns>
        /// A <see cref="ResolvedTextSpan"/> whose <see cref="ResolvedTextSpan.Text"/> has all
        /// field tokens replaced with parameter names and whose
        /// <see cref="ResolvedTextSpan.RequiredArguments"/> lists every field that was consumed.
        /// </returns>
        /// <exception cref="VBScriptParseException">
        /// Thrown when a field name is empty, a bracketed field is not closed, or a field
        /// cannot be found in the record definition.
        /// </exception>
        public static ResolvedTextSpan RemapLine(TransformDefinition tfmDef, string recordId, string unresolved, int lineNumber,
            List<TransformTaskFieldReplacement>? replacements)
        {
            var foundIndex = 0;
            var result = new ResolvedTextSpan();

            do
            {
                foundIndex = unresolved.IndexOf(FIELD_IDENTIFIER, foundIndex);
                if (foundIndex > -1)
                {
                    // A doubled "%%" is collapsed to one literal percent sign and skipped, so it
                    // never starts a field.
                    if (foundIndex + 1 < unresolved.Length && unresolved[foundIndex + 1] == FIELD_IDENTIFIER)
                    {
                        unresolved = unresolved.Substring(0, foundIndex) + FIELD_IDENTIFIER +
                                    unresolved.Substring(foundIndex + 2);
                        foundIndex++;
                        continue;
                    }

                    var funcArgName = string.Empty;
                    var fieldName = string.Empty;
                    var tempName = string.Empty;
                    var endFieldIndex = 0;

                    var subline = unresolved.Substring(foundIndex + 1);
                    var fieldEndIndex = 0;

                    // Check to see if this is a bracketed name
                    if (subline.StartsWith("["))
                    {
                        // Check to see if we have a closing bracket
                        fieldEndIndex = subline.IndexOf(']');
                        if (fieldEndIndex == -1)
                        {
                            // throw and exception that we do not have a valid header for our field
                            throw CreateParseException(VBScriptParserRsrc.EVAL_UNCLOSED_FIELD, lineNumber, foundIndex);
                        }
                        // For "%[Order Id]" the name is "Order Id" and the end index points at the
                        // closing bracket.
                        fieldName = subline.Substring(1, fieldEndIndex - 1);
                        endFieldIndex = fieldEndIndex + foundIndex + 1;
                        // make sure its a valid argument by first replacing invalid chars with _
                        tempName = NameGenerator.MakeValidArgument(fieldName) + "aaa";
                    }
                    else
                    {
                        // An unbracketed name ends at the first operator, space or quote; "%Qty*2"
                        // gives "Qty".
                        fieldEndIndex = subline.IndexOfAny(OPERATION_CHAR_ARRAY);
                        if (fieldEndIndex == -1)
                        {
                            fieldEndIndex = subline.Length;
                        }
                        fieldName = subline.Substring(0, fieldEndIndex);
                        // The unbracketed end index is the last name character, so the later slice
                        // past it removes exactly the name.
                        endFieldIndex = fieldEndIndex + foundIndex;
                        // make sure its a valid argument by first replacing invalid chars with _
                        tempName = NameGenerator.MakeValidArgument(fieldName) + "a";
                    }

                    // Okay add the arg to the header if there is no error
                    if (fieldName == string.Empty)
                    {
                        throw CreateParseException(VBScriptParserRsrc.EVAL_EMPTY_FLD, lineNumber, foundIndex);
                    }

                    var fldType = IntManFieldTypeEnum.eString;
                    var found = false;

                    if (replacements != null)
                    {
                        // Replacement values take priority over the record definition and fix the
                        // type from the runtime type of the value.
                        var repl = replacements.FirstOrDefault(i => i.FieldId == fieldName);
                        if (repl != null)
                        {
                            if (repl.Value is bool)
                            {
                                fldType = IntManFieldTypeEnum.eBoolean;
                            }
                            else if (repl.Value is DateTime)
                            {
                                fldType = IntManFieldTypeEnum.eDate;
                            }
                            else if (repl.Value is int)
                            {
                                fldType = IntManFieldTypeEnum.eLongInt;
                            }
                            else if (repl.Value is decimal)
                            {
                                fldType = IntManFieldTypeEnum.eDecimal;
                            }
                            else
                            {
                                fldType = IntManFieldTypeEnum.eString;
                            }

                            found = true;
                            result.RequiredArguments.Add(new FunctionArgument(fieldName, tempName, fldType, true));
                        }

                        // Without a transform definition, a field absent from the replacements
                        // cannot be resolved.
                        if (tfmDef == null && !found)
                        {
                            // Throw an exception that we cannot find the field in current record
                            throw CreateParseException(string.Format(VBScriptParserRsrc.EVAL_INVALID_FIELD, fieldName), lineNumber, foundIndex);
                        }
                    }

                    // Fields not found among replacements are looked up in the record definition,
                    // which must know this record id.
                    if (!found)
                    {
                        var rec = tfmDef.RecordDefById(recordId);

                        // Check to see if this is valid
                        if (!rec.HasField(fieldName))
                        {
                            // Throw an exception that we cannot find the field in current record
                            throw CreateParseException(string.Format(VBScriptParserRsrc.EVAL_INVALID_FIELD, fieldName), lineNumber, foundIndex);
                        }

                        var tfmRecFld = rec.FieldByName(fieldName);

                        // Add the argument to the list of arguments
                        result.RequiredArguments.Add(new FunctionArgument(fieldName, tempName, tfmRecFld.Type));
                    }

                    // Replace the original fieldnames with a temporary name
                    unresolved = unresolved.Substring(0, foundIndex) + tempName + unresolved.Substring(endFieldIndex + 1);
                    // Scanning resumes from an index in the pre-replacement text, so it may skip
                    // or revisit text when the new name differs in length.
                    foundIndex = endFieldIndex + 1;
                }
                else
                {
                    foundIndex = unresolved.Length;
                }
            } while (foundIndex < unresolved.Length);

            // Set the text span
            result.Text = unresolved;

            return result;
        }

        /// <summary>
        /// Creates a <see cref="VBScriptParseException"/> with the specified message and source location.
        /// </summary>
        /// <param name="message">The human-readable exception message.</param>
        /// <param name="line">The 1-based line number where the error occurred.</param>
        /// <param name="column">The 0-based column offset where the error occurred.</param>
        /// <returns>A populated <see cref="VBScriptParseException"/> ready to be thrown.</returns>
        private static VBScriptParseException CreateParseException(string message, int line, int column)
        {
            // Only line and column are set; the position stays at its default.
            return new VBScriptParseException(message)
            {
                Line = line,
                Column = column,
            };
        }
    }
}
