/*
 * Turns a transform definition into cached database commands, one statement bundle per record that
 * names a target table and has exported fields. The constructor builds everything up front:
 * BuildCommands walks each record, BuildReplacements collects its exported fields, and the insert
 * text is assembled from those replacements and bound to a command obtained from the database. The
 * bundles are keyed by record id in _dbReplacements. GenerateInsertClause later looks one up by
 * the transaction's id, refills the parameters of its cached insert command from the transaction,
 * and returns that command.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Pelrobex.Data.Transform.Db
{
    class DBCommandBuilder
    {
        private const string SQL_SELECT = "select count(*) from ";
        private const string SQL_WHERE = "where ";
        private const string SQL_INSERT = "insert into ";
        private const string SQL_UPDATE = "update ";
        private const string SQL_VALUES = "values ";
        private const string SQL_SET = "set ";
        private const string SQL_VAL_SEP = ",";

        /// <summary>
        /// Per-record bundle holding the commands built for one table and the field lists used to
        /// fill their parameters.
        /// </summary>
        private class DbStatement
        {
            public string EntityName { get; set; }
            public System.Data.Common.DbCommand InsertCommand { get; set; }
            public System.Data.Common.DbCommand UpdateCommand { get; set; }
            public System.Data.Common.DbCommand SelectCommand { get; set; }
            public List<DbFieldReplacement> FieldReplacements { get; set; }
            public List<DbFieldReplacement> WhereReplacements { get; set; }
        }

        /// <summary>
        /// Keyed by record id, and BuildCommands fills it with Dictionary.Add, so two records
        /// sharing an id make construction throw.
        /// </summary>
        private Dictionary<string, DbStatement> _dbReplacements = new Dictionary<string, DbStatement>();

        public DBCommandBuilder(TransformDefinition tfmDef, eDBWriteSqlOperation sqlOperation, IDatabase db)
        {
            BuildCommands(tfmDef, sqlOperation, db);
        }

        /// <summary>
        /// The lookup key is the transaction id, so a command is found only when that id equals a
        /// record id used at build time; otherwise the result is null. The returned command is the
        /// single cached instance, so every call overwrites the parameters of the same object that
        /// earlier callers received.
        /// </summary>
        public System.Data.Common.DbCommand GenerateInsertClause(Transaction transaction)
        {
            DbStatement dbStmt = null;

            if (_dbReplacements.TryGetValue(transaction.TransactionId, out dbStmt))
            {
                System.Data.Common.DbCommand cmd = dbStmt.InsertCommand;
                // Parameters are rebuilt on the same cached command on every call.
                cmd.Parameters.Clear();
                // Only fields written as '?' get a parameter, because fields with their own
                // command text were inlined into the SQL. Parameters are added in replacement
                // order, which is the order of the '?' markers in the insert text, and the two
                // orders must stay in step.
                foreach (var repl in dbStmt.FieldReplacements)
                {
                    if (!string.IsNullOrEmpty(repl.FieldCommandText))
                    {
                        continue;
                    }
                    var param = new System.Data.Odbc.OdbcParameter();
                    param.ParameterName = repl.FieldName;
                    param.OdbcType = System.Data.Odbc.OdbcType.BigInt;
                    param.Value = transaction.GetValue(repl.FieldName);
                    cmd.Parameters.Add(param);
                }
                return cmd;
            }
            return null;
        }

        private void BuildCommands(TransformDefinition tfmDef, eDBWriteSqlOperation sqlOperation, IDatabase db)
        {
            foreach (var recDef in tfmDef)
            {
                var entityName = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE);

                // Records without a target table attribute are skipped and never get an entry.
                if (string.IsNullOrEmpty(entityName))
                {
                    continue;
                }

                var replacements = BuildReplacements(recDef);

                // A record with no exported fields also gets no entry, so GenerateInsertClause
                // returns null for it.
                if (replacements.Count > 0)
                {
                    var dbStmt = new DbStatement() { EntityName = entityName, FieldReplacements = replacements };
                    var whereClause = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE);

                    if (!string.IsNullOrEmpty(whereClause))
                    {
                        dbStmt.WhereReplacements = BuildWhereReplacement(recDef, whereClause);
                    }

                    // Which commands exist depends on the operation: insert and insert-update get
                    // an insert command, update and insert-update get an update command, and only
                    // insert-update gets a select command; the rest stay null.
                    if (sqlOperation == eDBWriteSqlOperation.eSQLBldrInsert || sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    {
                        var insertStmt = BuildInsertStatement(replacements, entityName);
                        dbStmt.InsertCommand = CreateCommand(insertStmt, db);
                    }

                    if (sqlOperation == eDBWriteSqlOperation.eSQLBldrUpdate || sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    {
                        var updateStmt = BuildUpdateStatement(replacements, entityName, whereClause);
                        dbStmt.UpdateCommand = CreateCommand(updateStmt, db);
                    }

                    if (sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    {
                        var selectStmt = BuildSelectStatement(replacements, entityName, whereClause);
                        dbStmt.SelectCommand = CreateCommand(selectStmt, db);
                    }

                    _dbReplacements.Add(recDef.RecordId, dbStmt);
                }
            }
        }

        /// <summary>
        /// Each command comes from the database object and is set to plain text; no parameters are
        /// attached here.
        /// </summary>
        private System.Data.Common.DbCommand CreateCommand(string commandText, IDatabase db)
        {
            System.Data.Common.DbCommand cmd = db.GetCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.CommandText = commandText;
            return cmd;
        }

        /// <summary>
        /// For table T with fields a and b, where b has command text now(), this yields "insert
        /// into T(a,b)values (?,now())" followed by a line break. There is no space before the
        /// column list, and AppendLine ends the text with a newline.
        /// </summary>
        private string BuildInsertStatement(List<DbFieldReplacement> replacements, string entityName)
        {
            var queryBuilder = new StringBuilder();
            queryBuilder.Append(SQL_INSERT);
            queryBuilder.Append(entityName);
            queryBuilder.Append("(" + string.Join(",", replacements.Select(repl => repl.FieldName).ToArray()) + ")");
            queryBuilder.AppendLine("values (" + string.Join(",", replacements.Select(repl => (string.IsNullOrEmpty(repl.FieldCommandText) ? "?" : repl.FieldCommandText)).ToArray()) + ")");
            return queryBuilder.ToString();
        }

        private string BuildUpdateStatement(List<DbFieldReplacement> replacements, string entityName, string whereClause)
        {
            return null;
        }

        private string BuildSelectStatement(List<DbFieldReplacement> replacements, string entityName, string whereClause)
        {
            return null;
        }

        private List<DbFieldReplacement> BuildWhereReplacement(TransformRecordDefinition recDef, string whereClause)
        {
            return new List<DbFieldReplacement>();
        }

        /// <summary>
        /// Collects each field whose export attribute matches bool.TrueString, in the order the
        /// record yields them. A non-empty SQL operation attribute is kept as FieldCommandText and
        /// later inlined in place of a '?' marker; otherwise FieldCommandText stays null.
        /// </summary>
        private List<DbFieldReplacement> BuildReplacements(TransformRecordDefinition recDef)
        {
            var replacements = new List<DbFieldReplacement>();

            foreach (var fd in recDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString))
            {
                var repl = new DbFieldReplacement() { FieldName = fd.Name, FieldType = fd.Type };
                var fieldCommandText = fd.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP);

                if (!string.IsNullOrEmpty(fieldCommandText))
                {
                    repl.FieldCommandText = fieldCommandText;
                }

                replacements.Add(repl);
            }
            return replacements;
        }

        private string BuildWhereClause(string whereClause)
        {
            return string.Empty;
        }
    }
}
