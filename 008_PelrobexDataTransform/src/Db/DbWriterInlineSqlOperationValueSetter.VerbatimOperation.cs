/*
 * Writes a field's configured SQL operation text straight into an update statement instead of a
 * parameter placeholder. Initialise appends the operation attribute as written. SetValue later
 * runs the field value's own setter for the transaction, but only when that value's text is not
 * empty.
 */
using System;
using System.Data.Common;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Converters;

namespace Pelrobex.Data.Transform.Db
{
    internal class DbWriterInlineSqlOperationValueSetter : IDbWriterValueSetter
    {
        private string _fieldName;
        private object _fieldValue;
        private DbParameter _parameter;
        private IntManFieldTypeEnum _fieldType;
        private TransformRecordField _fieldDef;

        public void Initialise(TransformRecordField fldDefinition, StringBuilder cmdTextBuilder, DbCommand command, IDatabase connection)
        {
            _fieldDef = fldDefinition;
            _fieldName = fldDefinition.Name;
            _fieldType = fldDefinition.Type;

            // Quoted column name taken from the SQL field map attribute, falling back to the field
            // name when the attribute is absent.
            _fieldValue = 
                connection.QuoteIdentifier(_fieldDef.HasAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_MAP) 
                ? _fieldDef.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_MAP) 
                : _fieldDef.Name);

            // Appended without quoting or parameters, so the attribute text becomes part of the
            // SQL exactly as configured.
            cmdTextBuilder.Append(_fieldDef.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP));
        }

        public void SetValue(Transaction transaction) 
        {
            // Some updates that are built from an SQL expression do have a value.
            // Used incrementing values in example.
            if(!string.IsNullOrEmpty(_fieldDef.Value.ToString()))
                _fieldDef.Value.ValueSetter(transaction);              
            
        }
    }
}
