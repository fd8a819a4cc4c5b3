/*
 * Builds a where clause from the record's where-clause attribute. Each field reference is replaced
 * with "?" and a parameter setter for that field, and SetValue later fills those parameters in the
 * same order.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform.Db
{
    internal class DbWriterWhereClauseValueSetter : IDbWriterValueSetter
    {
        private List<IDbWriterValueSetter> _inlineValueSetters;

        /// <summary>
        /// Only the record of the passed field is used; the field itself supplies just the record
        /// id for the empty-clause error.
        /// </summary>
        public void Initialise(TransformRecordField fldDefinition, StringBuilder cmdTextBuilder, DbCommand command, IDatabase connection)
        {
            _inlineValueSetters = new List<IDbWriterValueSetter>();
            var rec = fldDefinition.RecordDefinition;
            // replace everything in the attribute with a parameter
            FieldTranslationCallback translator = delegate(string fieldName, IntManFieldTypeEnum fieldType, object fieldValue)
            {
                // We cannot 'param' a binary value, the variable returned would be a memory stream.
                ExceptionExtensions.Check<DbParameterException>(fieldType != IntManFieldTypeEnum.eBinary, string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_NOT_ALLOWED, fieldName));
                // Each reference gets its own setter, so a field referenced twice adds two
                // parameters; binary fields are rejected above with a DbParameterException.
                DbWriterParameterValueSetter setter = new DbWriterParameterValueSetter();
                setter.Initialise(rec.FieldByName(fieldName), cmdTextBuilder, command, connection);
                _inlineValueSetters.Add(setter);
                return "?";
            };

            // performs the above translation on the where clause
            string where = TransformTaskListGenerator.TransformString(rec.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE), rec, translator);
            // An empty translated clause throws DbWriterEmptyWhereClauseException naming the
            // record id, and nothing is appended.
            ExceptionExtensions.Check<DbWriterEmptyWhereClauseException>(!string.IsNullOrEmpty(where), string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_EMPTY, fldDefinition.RecordDefinition.RecordId));
            cmdTextBuilder.Append(where);
        }

        public void SetValue(Transaction transaction)
        {
            // Setters run in the order their placeholders were written, matching the parameter
            // order on the command.
            _inlineValueSetters.ForEach(x => x.SetValue(transaction));
        }
    }
}
