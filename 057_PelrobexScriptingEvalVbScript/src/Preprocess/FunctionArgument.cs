using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;

namespace Pelrobex.Scripting.Eval.VbScript.Preprocess
{
    /// <summary>
    /// Represents a single argument used in a function header.
    /// </summary>
    public class FunctionArgument
    {
        /// <summary>
        /// Initialises a new instance of <see cref="FunctionArgument"/> with the supplied field metadata.
        /// </summary>
        /// <param name="fieldName">The field name as it appears in the source expression.</param>
        /// <param name="argName">The C# parameter name generated for this argument.</param>
        /// <param name="fldType">The field type used for type-safe coercion at runtime.</param>
        /// <param name="isCustom">When <c>true</c>, this is a synthetic argument (e.g. a field not in the record definition).</param>
        public FunctionArgument(string fieldName, string argName, IntManFieldTypeEnum fldType, bool isCustom = false)
        {
            // The field name is the lookup key into transaction values; ArgName is only used in
            // generated code.
            FieldName = fieldName;
            ArgName = argName;
            // This type drives how the value is coerced or quoted when the function is evaluated.
            ArgType = fldType;
            IsCustom = isCustom;
        }

        /// <summary>Gets the field name as it appears in the source expression.</summary>
        public string FieldName { get; }

        /// <summary>Gets the C# parameter name generated for this argument.</summary>
        public string ArgName { get; }

        /// <summary>Gets the field type used for type-safe coercion.</summary>
        public IntManFieldTypeEnum ArgType { get; }

        /// <summary>Gets a value indicating whether this is a synthetic (non-definition) argument.</summary>
        public bool IsCustom { get; }
    }
}
