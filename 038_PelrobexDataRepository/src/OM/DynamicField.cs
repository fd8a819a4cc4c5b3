/*
 * Abstract base for a configurable field identified by a numeric id, whose subclasses implement
 * Save. Its static helpers build a field name by replacing the "__" placeholder in a name template
 * with the id.
 */
using System;
using Pelrobex.Resources;
using System.Data.SqlClient;

namespace Pelrobex.Data.Repository.OM
{
    public abstract class DynamicField
    {
        protected const string FIELD_ID_PLACEHOLDER = "__";

        public static string GenerateFieldIdFld(int fieldId)
        {
            return GenerateFieldName(GlobalResources.LKUP_TABLE_SETUP_FLD_FLD_X, fieldId);
        }

        public abstract void Save();
        protected string TableId { get; set; }
        public virtual int FieldId { get; protected set; }
        public virtual string InternalFieldId { get; set; }
        public virtual bool IsEnabled { get; set; }
        public virtual bool ReadOnly { get; set; }
        public virtual string FormattedName { get; set; }
        public virtual string FieldDefinition { get; set; }
        public virtual DynamicFieldType FieldType { get; set; }

        protected static string GenerateFieldName(string fieldName, int fieldId)
        {
            // The "00" format pads to at least two digits. With template "X__", id 7 gives "X07"
            // and id 123 gives "X123".
            var fieldIdValue = fieldId.ToString("00");
            return fieldName.Replace(FIELD_ID_PLACEHOLDER, fieldIdValue);
        }
    }
}
