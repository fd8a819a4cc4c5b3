using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Stores address information for a sort condition.
    /// </summary>
    public class TransformRecordFieldSort
    {
        /// <summary>
        /// Constructor for field sort.
        /// </summary>
        /// <param name="attribute">The field attribute name</param>
        /// <param name="attributeType">The attribute type</param>
        public TransformRecordFieldSort(string attribute,
            IntManFieldTypeEnum attributeType)
        {
            // Binary fields cannot be used as sort keys and are rejected when the sort is built.
            ExceptionExtensions.Check<InvalidFieldSortTypeException>(
                attributeType != IntManFieldTypeEnum.eBinary, JobDefinitionRsrc.TFM_REC_FLD_SORT_BINARY_TYPE_NOT_SUPPORTED);

            FieldAttributeName = attribute;
            FieldAttributeType = attributeType;
        }

        /// <summary>
        /// Returns the associated field attribute name
        /// </summary>
        public string FieldAttributeName { get; }

        /// <summary>
        /// Returns the associated field attribute type
        /// </summary>
        public IntManFieldTypeEnum FieldAttributeType { get; }
    }
}
