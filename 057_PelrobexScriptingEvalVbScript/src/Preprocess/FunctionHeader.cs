using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;

namespace Pelrobex.Scripting.Eval.VbScript.Preprocess
{
    /// <summary>
    /// Represents a function header with its required arguments and provides
    /// helpers for both interpretation (boxed object) and compilation (code generation) paths.
    /// </summary>
    public class FunctionHeader
    {
        /// <summary>
        /// Kept equal to the argument count so the builders below size arrays without recounting.
        /// </summary>
        private int _argLength;
        private const string ARG_SEPARATOR = ",";

        private readonly List<FunctionArgument> _args = new List<FunctionArgument>();
        private readonly StringBuilder _expressionStringBuilder = new StringBuilder();

        private static readonly IProvideVBScriptCompatFunctionalityToIndividualRequests _functionProvider = DefaultRuntimeSupportClassFactory.Get();

        /// <summary>
        /// Initialises a new instance of <see cref="FunctionHeader"/> for the named function.
        /// </summary>
        /// <param name="functionName">The C# method name that will be generated for this function.</param>
        public FunctionHeader(string functionName)
        {
            FunctionName = functionName;
        }

        /// <summary>
        /// Gets the C# method name that will be generated for this function.
        /// </summary>
        public string FunctionName { get; }

        /// <summary>Gets the ordered list of arguments required by this function.</summary>
        public List<FunctionArgument> Arguments => _args;

        /// <summary>
        /// Adds a single argument to this header, ignoring if a field with the same name already exists.
        /// </summary>
        /// <param name="arg">The argument to add.</param>
        public void AddArgument(FunctionArgument arg)
        {
            // Duplicates are found by field name only, so the first argument for a field keeps its
            // name and type.
            if (_args.Any(a => a.FieldName == arg.FieldName))
            {
                return;
            }

            _args.Add(arg);
            _argLength = _args.Count;
        }

        /// <summary>
        /// Adds all unique arguments from the supplied collection to this header.
        /// </summary>
        /// <param name="arguments">The arguments to merge in.</param>
        public void AddArguments(IEnumerable<FunctionArgument> arguments)
        {
            foreach (var arg in arguments)
            {
                AddArgument(arg);
            }
        }

        /// <summary>
        /// Joins all argument names with a comma to produce the C# parameter list string.
        /// </summary>
        /// <returns>A comma-separated list of argument names suitable for use in a method signature.</returns>
        public string GenerateFunctionArgumentList()
        {
            return String.Join(ARG_SEPARATOR, _args.Select(arg => arg.ArgName).ToArray());
        }

        /// <summary>
        /// Resolves field values from the transaction and coerces each one to the type required by
        /// this function's argument list.  Used in the interpretation path.
        /// </summary>
        /// <param name="transaction">The transaction providing the field values.</param>
        /// <returns>An array of coerced argument values ready to pass to the interpreter.</returns>
        public object[] BuildArguments(Transaction transaction)
        {
            if (_argLength == 0)
            {
                // A shared empty array is returned so argument-free functions allocate nothing per
                // record.
                return Array.Empty<object>();
            }

            var args = new object[_argLength];
            for (var i = 0; i < _argLength; i++)
            {
                var arg = _args[i];
                var fldValue = transaction.GetValue(arg.FieldName);
                args[i] = CoerceArgument(fldValue, arg.ArgType);
            }

            return args;
        }

        /// <summary>
        /// Coerces a raw field value to the appropriate CLR type based on the field type,
        /// using the runtime support provider for type checking.
        /// </summary>
        /// <param name="fldValue">The raw field value from the transaction.</param>
        /// <param name="fldType">The expected field type used to drive the coercion.</param>
        /// <returns>The coerced value, or the original string representation if coercion is not possible.</returns>
        private static object CoerceArgument(object fldValue, IntManFieldTypeEnum fldType)
        {
            if (fldValue == null || fldValue == DBNull.Value)
            {
                // Null or DBNull becomes an empty string only for string fields; other types pass
                // the null value through.
                return fldType == IntManFieldTypeEnum.eString ? (object)"" : fldValue;
            }

            switch (fldType)
            {
                case IntManFieldTypeEnum.eString:
                    return fldValue.ToString();
                case IntManFieldTypeEnum.eDate:
                    // Values that fail the type check fall back to their text rather than
                    // throwing.
                    return _functionProvider.ISDATE(fldValue) ? _functionProvider.CDATE(fldValue) : fldValue.ToString();
                case IntManFieldTypeEnum.eLongInt:
                case IntManFieldTypeEnum.eDecimal:
                    return _functionProvider.ISNUMERIC(fldValue) ? _functionProvider.CDBL(fldValue) : fldValue.ToString();
                case IntManFieldTypeEnum.eBoolean:
                    return _functionProvider.ISBOOL(fldValue) ? fldValue : fldValue.ToString();
                default:
                    return fldValue;
            }
        }

        /// <summary>
        /// Builds an inline expression string by substituting each argument reference with its
        /// current value resolved from the transaction, wrapped according to its type.
        /// Used in the interpretation path where we cannot generate compiled code.
        /// </summary>
        /// <param name="transaction">The transaction providing the field values.</param>
        /// <returns>A fully expanded expression string with argument literals substituted in.</returns>
        public string GenerateEvaluationExpresssion(Transaction transaction)
        {
            // The builder is a shared instance field, so this method is not safe to call
            // concurrently on one header.
            _expressionStringBuilder.Clear();
            _expressionStringBuilder.Append(FunctionName);
            _expressionStringBuilder.Append("(");

            for (var i = 0; i < _argLength; i++)
            {
                var arg = _args[i];
                var fldValue = transaction.GetValue(arg.FieldName);
                var part = WrapArgument(fldValue, arg.ArgType);

                _expressionStringBuilder.Append(part);

                // No separator after the last argument; "F" with values 1 and "x" gives F(1,"x").
                if (i != _argLength - 1)
                {
                    _expressionStringBuilder.Append(ARG_SEPARATOR);
                }
            }

            _expressionStringBuilder.Append(")");

            return _expressionStringBuilder.ToString();
        }

        /// <summary>
        /// Resolves and returns the raw field values for every argument in order.
        /// </summary>
        /// <param name="transaction">The transaction providing the field values.</param>
        /// <returns>An array of raw field values in the same order as <see cref="Arguments"/>.</returns>
        public object[] GetArgumentValues(Transaction transaction)
        {
            var args = new object[_argLength];
            for (var i = 0; i < _argLength; i++)
            {
                args[i] = transaction.GetValue(_args[i].FieldName);
            }
            return args;
        }

        /// <summary>
        /// Wraps a field value as a literal string representation appropriate for the given field type,
        /// quoting strings and CDate-wrapping dates as needed.
        /// </summary>
        /// <param name="fldValue">The raw field value to wrap.</param>
        /// <param name="fldType">The field type used to determine the wrapping strategy.</param>
        /// <returns>A string literal (or CDate call) suitable for embedding in a VBScript expression.</returns>
        private static object WrapArgument(object fldValue, IntManFieldTypeEnum fldType)
        {
            switch (fldType)
            {
                case IntManFieldTypeEnum.eString:
                    return WrapString(fldValue);
                case IntManFieldTypeEnum.eDate:
                    // A valid date becomes a CDate call on its text so the expression treats it as
                    // a date, not a string.
                    return _functionProvider.ISDATE(fldValue) ? $"CDate(\"{fldValue}\")" : WrapString(fldValue);
                case IntManFieldTypeEnum.eLongInt:
                case IntManFieldTypeEnum.eDecimal:
                    return _functionProvider.ISNUMERIC(fldValue) ? fldValue : WrapString(fldValue);
                case IntManFieldTypeEnum.eBoolean:
                    return _functionProvider.ISBOOL(fldValue) ? fldValue : WrapString(fldValue);
                default:
                    return fldValue;
            }
        }

        /// <summary>
        /// Escapes carriage returns and wraps a value in double quotes, converting null to an empty string literal.
        /// </summary>
        /// <param name="val">The value to convert to a quoted string literal.</param>
        /// <returns>A double-quoted string literal safe for use in VBScript expression embedding.</returns>
        private static string WrapString(object? val)
        {
            if(val != null)
            {
                // Doubling quotes keeps the value one literal: He said "hi" becomes "He said
                // ""hi""".
                val = val.ToString()!.Replace("\"", "\"\""); // replace (") with (""); used to escape quotes inside string literals
                // Line breaks become string concatenations with vbCrLf, keeping the literal on one
                // line.
                return "\"" + StringUtils.NormalizeCarriageReturn((string)val, "\" & vbCrLf & \"") + "\"";
            }
            return "\"\"";
        }
    }
}
