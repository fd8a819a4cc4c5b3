/*
 * Builds and runs an insert for one record definition into its target table. Columns come from
 * fields that have a "mapto" attribute other than SYS.AUTOIDENTITY. Plain fields become '?'
 * parameters, while fields with an SQL operation attribute are inlined through their own setter,
 * which splits the text into segments. On execution the command is prepared from the transaction
 * and run either directly or through the database dialect. The dialect can return a generated
 * identity, which is written back to the field mapped to SYS.AUTOIDENTITY.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Data.Dialect;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace Pelrobex.Data.Transform.Db
{
    internal class DbWriterInsertCommand : DbWriterCommand
    {
        private const string SQL_INSERT = "insert into ";
        private const string SQL_VALUES = "values ";
        private readonly ITracerSlim _tracerSlim;
        private readonly IDialect _dialect;
        private readonly DbTraceWriter _traceWriter;
        /// <summary>
        /// Name of the field mapped to SYS.AUTOIDENTITY, or null if the record has no such field.
        /// </summary>
        private string _autoInsertFldName;

        public DbWriterInsertCommand(IDatabase db, DbTraceWriter dbTraceWriter, TransformRecordDefinition recDef, string entityName)
            :base (db, recDef, entityName)
        {
            // _dialect and _autoInsertFldName are assigned only here, after the base constructor
            // has already run BuildStatement.
            _dialect = DialectFactory.GetDialect(db.GetDriver);

            TransformRecordField fdIdentity = recDef.FieldsByAttributeValue("mapto", "SYS.AUTOIDENTITY").FirstOrDefault();
            if (fdIdentity != null)
            {
                _autoInsertFldName = fdIdentity.Name;
            }
            _traceWriter = dbTraceWriter;
        }

        public override int ExecuteCommand(System.Data.Common.DbConnection connnection, Transaction transaction, System.Data.Common.DbTransaction dbTransaction)
        {
            // Always reports one row, whatever the statement actually affected.
            PrepareCommand(connnection, _command, transaction, dbTransaction);

            // If dialect is not available, then always executenonquery
            if (_dialect == null)
            {
                _traceWriter.WriteTrace(_command, "DB Writer Insert Command");
                _command.ExecuteNonQuery();
            }
            else
            {
                var identityResult = _dialect.Insert(_command, _traceWriter, _autoInsertFldName);

                // If there is a result and a field mapped to receive the identity
                if (identityResult != 0 && !string.IsNullOrEmpty(_autoInsertFldName))
                {
                    transaction.SetFieldValue(_autoInsertFldName, identityResult, true);
                }
            }

            return 1;
        }

        /// <summary>
        /// Take fields mapped to columns A and B. The text then reads "insert into " plus the
        /// escaped table, then "(A,B)" with each name quoted, then a line break, then "values
        /// (?,?)".
        /// </summary>
        protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
        {
            CommandTextSegment current = new CommandTextSegment();

            // Build the insert field list for all mapped fields that are not auto identities
            var fields = recDef
                            // with a mapping
                            .Where(fldDef => !string.IsNullOrEmpty(fldDef.AttributeByName("mapto"))
                            // and not the auto identity
                                          && fldDef.AttributeByName("mapto") != "SYS.AUTOIDENTITY");

            var queryBuilder = new StringBuilder();
            queryBuilder.Append(SQL_INSERT);
            queryBuilder.Append(namespacedTable.EscapeEntity(db));

            // Generate a list of columns for this insert from the mapped fields
            // e.g. insert into account (accountkey, time_updated, last_updated_date, last_updated_by)
            queryBuilder.AppendLine(
                "(" + string.Join(",",
                    fields
                      .Select(fldDef => db.QuoteIdentifier(fldDef.AttributeByName("mapto")))
                      .ToArray()
                    ) + ")");

            queryBuilder.Append(SQL_VALUES);
            queryBuilder.Append("(");

            int index = 0;
            foreach (var fldDef in fields)
            {
                if (index > 0)
                {
                    queryBuilder.Append(SQL_VAL_SEP);
                }

                // Also supports setting fields via sql calls vs parameters alone.
                if (fldDef.HasAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP) && !string.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP)))
                {
                    var valueSetter = new DbWriterInlineSqlOperationValueSetter();
                    valueSetter.Initialise(fldDef, queryBuilder, _command, db);
                    current.ValueSetters.Add(valueSetter);

                    current.CommandText = queryBuilder.ToString();
                    _cmdSegment.Add(current);
                    current = new CommandTextSegment();
                    queryBuilder = new StringBuilder();
                }
                else
                {
                    // Individual field value instance specific to this insert.
                    var valueSetter = new DbWriterParameterValueSetter();
                    valueSetter.Initialise(fldDef, queryBuilder, _command, db);
                    current.ValueSetters.Add(valueSetter);

                    queryBuilder.Append("?");
                }

                index++;
            }

            queryBuilder.Append(")");

            // The remaining text, at least the closing bracket, always becomes the last segment,
            // even when it has no setters.
            current.CommandText = queryBuilder.ToString();
            _cmdSegment.Add(current);
        }
    }
}
