/*
 * Value setter for a field whose value is written by an SQL expression rather than a single
 * parameter. Initialise transforms the field's SQL operation attribute, replacing each referenced
 * field with a '?' marker backed by its own parameter setter, and appends the result to the shared
 * command text builder. SetValue then fills those setters in the order they were created.
 */
using System.Collections.Generic;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform.Db
{
    class DbWriterInlineSqlOperationValueSetter: IDbWriterValueSetter
    {
        private List<IDbWriterValueSetter> _inlineValueSetters;

        public void Initialise(TransformRecordField fldDefinition,
                               StringBuilder cmdTextBuilder,
                               System.Data.Common.DbCommand command,
                               IDatabase connection)
        {
            _inlineValueSetters = new List<IDbWriterValueSetter>();

            TransformRecordDefinition recDef = fldDefinition.RecordDefinition;
            // Unlike the select-clause version, this callback accepts every field type, including
            // binary.
            FieldTranslationCallback fldTrans = delegate(string fieldName, IntManFieldTypeEnum fieldType, object fieldValue)
            {
                var valSetter = new DbWriterParameterValueSetter();
                valSetter.Initialise(recDef.FieldByName(fieldName), cmdTextBuilder, command, connection);
                _inlineValueSetters.Add(valSetter);
                return "?";
            };

            cmdTextBuilder.Append(TransformTaskListGenerator.TransformString(fldDefinition.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP), recDef, fldTrans));
        }

        public void SetValue(Transaction transaction)
        {
            _inlineValueSetters.ForEach(setter => setter.SetValue(transaction));
        }
    }
}
