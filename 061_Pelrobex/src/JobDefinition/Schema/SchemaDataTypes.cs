/*
 * Translates between the five lowercase type names carried by detected snapshots and
 * IntManFieldTypeEnum. Anything unlisted collapses to the string type in either direction.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    // Source-neutral data types carried by a detected schema snapshot, and their mapping to the
    // manipulation field types.
    public static class SchemaDataTypes
    {
        public const string STRING = "string";
        public const string INTEGER = "integer";
        public const string DECIMAL = "decimal";
        public const string BOOLEAN = "boolean";
        public const string DATE = "date";

        /// <summary>
        /// The switch compares exact, case-sensitive strings, so null, an unknown name or a
        /// different casing such as Integer yields eString.
        /// </summary>
        public static IntManFieldTypeEnum ToFieldType(string dataType)
        {
            switch (dataType)
            {
                case BOOLEAN: return IntManFieldTypeEnum.eBoolean;
                case INTEGER: return IntManFieldTypeEnum.eLongInt;
                case DECIMAL: return IntManFieldTypeEnum.eDecimal;
                case DATE: return IntManFieldTypeEnum.eDate;
                default: return IntManFieldTypeEnum.eString;
            }
        }

        /// <summary>
        /// Every enum value not listed maps to "string", so such a field comes back from a round
        /// trip as eString.
        /// </summary>
        public static string FromFieldType(IntManFieldTypeEnum fieldType)
        {
            switch (fieldType)
            {
                case IntManFieldTypeEnum.eBoolean: return BOOLEAN;
                case IntManFieldTypeEnum.eLongInt: return INTEGER;
                case IntManFieldTypeEnum.eDecimal: return DECIMAL;
                case IntManFieldTypeEnum.eDate: return DATE;
                default: return STRING;
            }
        }
    }
}
