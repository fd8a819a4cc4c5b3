/*
 * Prepares a select command from SQL that references record fields. Each field reference is
 * replaced with a '?' marker and gets its own parameter value setter, collected in the order
 * TransformString reports the references. The transformed text becomes the command's text.
 * SetValue later fills every collected setter from a transaction before the command runs.
 */
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Collections.Generic;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform.Db
{
    class DbReaderSelectClauseValueSetter
    {
        private List<IDbWriterValueSetter> _inlineValueSetters;

        public DbReaderSelectClauseValueSetter(TransformRecordDefinition recDef,
                                               System.Data.Common.DbCommand command,
                                               IDatabase connection,
                                               string sql)
        {
            var cmdTextBuilder = new StringBuilder();

            try
            {
                _inlineValueSetters = new List<IDbWriterValueSetter>();

                // Called once per field reference. Binary fields are rejected because they are not
                // allowed in a where clause. Every other field gets a setter bound to the shared
                // command and builder, recorded in call order.
                FieldTranslationCallback fldTrans = delegate (string fieldName, IntManFieldTypeEnum fieldType, object fieldValue)
                {
                    // unsupported field types
                    if (fieldType == IntManFieldTypeEnum.eBinary)
                    {
                        throw new DbParameterException(string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_NOT_ALLOWED, fieldName));
                    }

                    var valSetter = new DbWriterParameterValueSetter();
                    valSetter.Initialise(recDef.FieldByName(fieldName), cmdTextBuilder, command, connection);
                    _inlineValueSetters.Add(valSetter);
                    return "?";
                };

                var selectClause = TransformTaskListGenerator.TransformString(sql, recDef, fldTrans);

                // An empty result is an error that names the record.
                if (string.IsNullOrEmpty(selectClause))
                {
                    throw new DbWriterEmptyWhereClauseException(string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_EMPTY, recDef.RecordId));
                }

                command.CommandText = selectClause;
            }
            catch (JobDefinitionException jdex)
            {
                // Invalid field references surface as a DbParameterException that carries the
                // original message. Exceptions thrown from the callback, and the empty-clause
                // exception, are not JobDefinitionException, so they pass through unchanged.
                throw new DbParameterException(string.Format(TransformRsrc.DB_SELECT_INVALID_FIELD, jdex.Message));
            }
        }

        public void SetValue(Transaction transaction)
        {
            _inlineValueSetters.ForEach(setter => setter.SetValue(transaction));
        }
    }
}
