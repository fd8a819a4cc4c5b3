/*
 * Decides whether a value fits a field's declared type by trying the matching invariant-culture
 * conversion and checking whether it throws. The field type is read once, in the constructor.
 */
using System;
using System.Globalization;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Checks a value against the type of its field definition: a null value, or one that converts
    /// to the field's type, is valid.
    /// </summary>
    public class FieldValidator
    {
        private readonly IntManFieldTypeEnum _fieldType;

        public FieldValidator(TransformRecordField fieldDefinition)
        {
            _fieldType = fieldDefinition.Type;
        }

        public bool IsValid(object value)
        {
            // Null and DBNull pass for every field type, so this check never rejects an empty
            // value.
            if (value == null || value is DBNull)
            {
                return true;
            }
            try
            {
                // Field types with no case here accept any non-null value.
                switch (_fieldType)
                {
                    case IntManFieldTypeEnum.eBoolean:
                        // The string "true" converts; "yes" throws FormatException, which makes
                        // the value invalid.
                        Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                        break;
                    case IntManFieldTypeEnum.eLongInt:
                        // With the invariant culture, "1,000" fails with FormatException, and a
                        // number outside the Int64 range fails with OverflowException; both make
                        // the value invalid.
                        Convert.ToInt64(value, CultureInfo.InvariantCulture);
                        break;
                    case IntManFieldTypeEnum.eDecimal:
                        Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                        break;
                    case IntManFieldTypeEnum.eDate:
                        Convert.ToDateTime(value, CultureInfo.InvariantCulture);
                        break;
                }
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Only these three conversion failures mean invalid; any other exception reaches
                // the caller.
                return false;
            }
        }
    }
}
