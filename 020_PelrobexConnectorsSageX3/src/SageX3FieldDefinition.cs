using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Log.Model;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.SageX3
{
    /// <summary>
    /// Class represents a literal X3 defined field.
    /// </summary>
    internal class SageX3FieldDefinition
    {
        #region Const Fields
        /// <summary>
        /// Non dimensioned field format structure
        /// </summary>
        private const string FLD_NON_DIM_FMT = GRP_OPN + GRP_OPN + "{0}" + GRP_CLS + GRP_CLS + "{1}";

        /// <summary>
        /// dimensioned field format structure
        /// </summary>
        private const string FLD_DIM_FMT = GRP_OPN + GRP_OPN + "{0}" + GRP_CLS + GRP_CLS + "{1}" + DIM_OPN + "{2}" + DIM_CLS;

        /// <summary>
        /// Group open
        /// </summary>
        private const string GRP_OPN = "{";

        /// <summary>
        /// Group close
        /// </summary>
        private const string GRP_CLS = "}";

        /// <summary>
        /// Dimension open
        /// </summary>
        private const string DIM_OPN = "(";

        /// <summary>
        /// Dimension close
        /// </summary>
        private const string DIM_CLS = ")";

        /// <summary>
        /// X3 dates are sent as eight digits with no separators, for example 5 March 2024 becomes
        /// 20240305.
        /// </summary>
        private const string X3_DATE_FORMAT = "yyyyMMdd";

        #endregion

        #region Fields

        /// <summary>
        /// Values for the field instance.
        /// </summary>
        private string[] _values = new string[0];

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SageX3FieldDefinition" /> class.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="fieldName">Name of the field.</param>
        public SageX3FieldDefinition(string group, string fieldName)
        {
            // Group and field name are stored as given; no validation happens here, so Parse and
            // TryParse are the places that check the format.
            Group = group;
            FieldName = fieldName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SageX3FieldDefinition" /> class.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="dimension">The dimension.</param>
        public SageX3FieldDefinition(string group, string fieldName, int dimension)
            : this(group, fieldName)
        {
            // Dimension is the index of this instance, and the value array is sized to dimension +
            // 1 so that index is addressable; dimension 3 gives a length of 4.
            Dimension = dimension;
            IsDimensional = true;
            ResizeValues(dimension);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <value>The group.</value>
        public string Group
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public string Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the dimension.
        /// </summary>
        /// <value>The dimension.</value>
        public int Dimension
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this field is dimensional.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is dimensional; otherwise, <c>false</c>.
        /// </value>
        public bool IsDimensional
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the dimension count.
        /// </summary>
        /// <value>The dimension count.</value>
        public int DimensionCount
        {
            get
            {
                // Reports the array length, which is one more than the highest index ever set, not
                // a count of the values that are filled in.
                return _values.Length;
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="dimension">The dimension.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int dimension, string value)
        {
            // Grows on demand so any non-negative index can be written; a negative dimension
            // throws from the array access.
            if (_values.GetUpperBound(0) < dimension)
            {
                ResizeValues(dimension);
            }

            _values[dimension] = value;
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns>Values.</returns>
        public string[] GetValues()
        {
            // Returns the internal array itself, so changes the caller makes show through in this
            // instance.
            return _values;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            if (IsDimensional)
            {
                // Dimensional form, for example group G, name NAM, dimension 2 gives {{G}}NAM(2).
                return GenerateFldName(Group, FieldName, Dimension);
            }
            else
            {
                return GenerateFldName(Group, FieldName);
            }
        }

        /// <summary>
        /// Returns a string representing a short form - this doesn't return the dimension index.
        /// </summary>
        /// <param name="shortForm">if set to <c>true</c> [non dimensional].</param>
        /// <returns>Name as a string</returns>
        public string ToString(bool shortForm)
        {
            if (shortForm)
            {
                return GenerateFldName(Group, FieldName);
            }
            else
            {
                return ToString();
            }
        }

        /// <summary>
        /// Generates a non dimension field name.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="name">The name.</param>
        /// <returns>Name as a string</returns>
        public static string GenerateFldName(string group, string name)
        {
            // The doubled braces in the format are escapes that produce single braces, so group G
            // and name NAM give {G}NAM.
            return string.Format(FLD_NON_DIM_FMT, group, name);
        }

        /// <summary>
        /// Generates a dimensional field name.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="name">The name.</param>
        /// <param name="dimension">The dimension.</param>
        /// <returns>Name as a string</returns>
        public static string GenerateFldName(string group, string name, int dimension)
        {
            return string.Format(FLD_DIM_FMT, group, name, dimension);
        }
        
        /// <summary>
        /// Convert the value to the proper type for x3 import.
        /// </summary>
        /// <param name="transaction">The transaction.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="auditController">The audit controller.</param>
        /// <param name="metaField">The meta field.</param>
        /// <param name="forceConversion">if set to <c>true</c> over-long text is truncated.</param>
        /// <returns>Converted value as a string.</returns>
        public static string ConvertFieldValue(Transaction transaction, string fieldName, ITransformAuditController auditController, FieldAttributes metaField, bool forceConversion)
        {
            string result;

            // Reads the field's type from the transaction's own field definition, while the length
            // limit comes from metaField; the two sources are separate.
            var fieldDef = transaction.Definition.FieldByName(fieldName);
            var value = transaction.GetValue<string>(fieldName);
            var fldType = fieldDef.AttributeByName(SageX3Constants.META_ATTRIB_FLD_TYP);

            // All values must be strings empty values will be represented as ""
            if (string.IsNullOrEmpty(value))
            {
                result = string.Empty;
            }
            else if (string.IsNullOrEmpty(fldType))
            {
                result = value;
            }
            else
            {
                // we need to check all the fields for type.
                Type csharpType = null;
                
                // The type is trimmed before matching, so padding in the metadata does not break
                // the match; types other than Date and Char pass through unchanged.
                switch (fldType.Trim())
                {
                    case SageX3Constants.FLD_TYPE_DATE:
                        try
                        {
                            csharpType = typeof(DateTime);
                            // Any conversion failure is rethrown as InvalidCastException naming
                            // the field, the value and the target type.
                            result = value.ConvertTo<DateTime>().ToString(X3_DATE_FORMAT);
                        }
                        catch (Exception)
                        {
                            throw new InvalidCastException(string.Format(SageX3Rsrc.GENERIC_FIELD_CAST_EXCEPTION, fieldName, value, csharpType.Name));
                        }

                        break;

                    case SageX3Constants.FLD_TYPE_STRING:
                        csharpType = typeof(string);

                        // The length limit applies only when the metadata gives LEN; without it,
                        // text of any length is sent.
                        if (metaField == null || !metaField.Attributes.ContainsKey(SageX3Constants.META_ATTRIB_FLD_LENGTH))
                        {
                            result = value;
                        }
                        else
                        {
                            int maxLen = metaField.Attributes[SageX3Constants.META_ATTRIB_FLD_LENGTH].ConvertTo<int>();
                            if (value.Length <= maxLen)
                            {
                                result = value;
                            }
                            else
                            {
                                // The warning is logged even when the text is not truncated, so
                                // over-long values are reported either way.
                                ErrorEntry logMessage = new ErrorEntry();
                                logMessage.ResultCode = "-1";
                                logMessage.ErrorReason = string.Format(SageX3Rsrc.TEXT_FIELD_TRUNCATE_WARNING, fieldName, maxLen);
                                auditController.OnWarning(transaction.Definition.TransformDefinition.TransformId, new List<ErrorEntry> { logMessage }, transaction);
                                if (forceConversion)
                                {
                                    // Cuts the text to the metadata length, for example 12
                                    // characters with LEN 10 keeps the first 10.
                                    result = value.Substring(0, maxLen);
                                }
                                else
                                {
                                    result = value;
                                }
                            }
                        }

                        break;

                    default:
                        result = value;
                        break;
                }
            }

            return result;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Attempts to parse the field definition from string.
        /// </summary>
        /// <param name="fieldDefinition">The field definition.</param>
        /// <param name="result">The result.</param>
        /// <returns>Parsing success state.</returns>
        public static bool TryParse(string fieldDefinition, out SageX3FieldDefinition result)
        {
            result = null;
            bool isSuccess = false;
            try
            {
                // The minimum of 4 characters and an opening brace are checked here; any exception
                // in parsing, such as a bad dimension number, is caught and reported as failure.
                if (!string.IsNullOrEmpty(fieldDefinition) && fieldDefinition.Length >= 4)
                {
                    int idx = fieldDefinition.IndexOf(GRP_CLS);
                    if (!(fieldDefinition[0].ToString() != GRP_OPN || idx < 0))
                    {
                        // The group is the text between the first { and the first }; the name is
                        // everything after that }.
                        string group = fieldDefinition.Substring(1, idx - 1);
                        string fldName = fieldDefinition.Substring(idx + 1);
                        int idxDim = fldName.IndexOf(DIM_OPN);
                        if (idxDim < 0)
                        {
                            result = new SageX3FieldDefinition(group, fldName);
                            isSuccess = true;
                        }
                        else
                        {
                            string name = fldName.Substring(0, idxDim);
                            string dimDef = fldName.Substring(idxDim + 1);
                            int idxArrCls = dimDef.IndexOf(DIM_CLS);
                            // The length check is made on the name together with its dimension
                            // text, for example NAM(2) has 6 characters.
                            if (!(idxArrCls < 0 || fldName.Length < 6))
                            {
                                int dimNum = dimDef.Substring(0, idxArrCls).ConvertTo<int>();
                                result = new SageX3FieldDefinition(group, name, dimNum);
                                isSuccess = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                result = null;
                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Parses the specified field definition.
        /// </summary>
        /// <param name="fieldDefinition">The field definition.</param>
        /// <returns>X3 field definition.</returns>
        /// <exception cref="System.ArgumentException">Field definition is shorter than 4 characters. (This is the minimum accepted field definition.)</exception>
        /// <exception cref="FieldParseException">
        /// Field from not starting with group symbol.
        /// or
        /// Dimensional field without valid dimension instance.
        /// </exception>
        public static SageX3FieldDefinition Parse(string fieldDefinition)
        {
            // Parse enforces the same rules as TryParse but throws instead of returning false;
            // ArgumentException covers short input and FieldParseException covers bad structure.
            if (string.IsNullOrEmpty(fieldDefinition) || fieldDefinition.Length < 4)
            {
                throw new ArgumentException(string.Format(SageX3Rsrc.FLD_DEF_PARSE_TOO_SHORT_ERROR, fieldDefinition), "fieldDefinition");
            }

            int idx = fieldDefinition.IndexOf(GRP_CLS);
            if (fieldDefinition[0].ToString() != GRP_OPN || idx < 0)
            {
                throw new FieldParseException(string.Format(SageX3Rsrc.FLD_DEF_PARSE_INVALID_GROUP_ERROR, fieldDefinition));
            }

            // For {G}NAM(2) the group is G, the name is NAM and the dimension is 2.
            string group = fieldDefinition.Substring(1, idx - 1);
            string fldName = fieldDefinition.Substring(idx + 1);
            int idxDim = fldName.IndexOf(DIM_OPN);
            if (idxDim < 0)
            {
                return new SageX3FieldDefinition(group, fldName);
            }

            string name = fldName.Substring(0, idxDim);
            string dimDef = fldName.Substring(idxDim + 1);
            int idxArrCls = dimDef.IndexOf(DIM_CLS);
            if (idxArrCls < 0 || fldName.Length < 6)
            {
                throw new FieldParseException(string.Format(SageX3Rsrc.FLD_DEF_PARSE_DIM_INSTANCE_ERROR, fieldDefinition));
            }

            // Any text after the closing ) is ignored; a dimension that is not a number throws
            // from ConvertTo.
            int dimNum = dimDef.Substring(0, idxArrCls).ConvertTo<int>();

            return new SageX3FieldDefinition(group, name, dimNum);
        }
        #endregion

        private void ResizeValues(int dimension)
        {
            // Array.Resize keeps the existing values; asking for index n gives length n + 1.
            Array.Resize(ref _values, dimension+1);
        }
    }
}
