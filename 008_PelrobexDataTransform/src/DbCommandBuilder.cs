/*
 * Turns a transform definition into database insert commands, one statement per record definition
 * that names a target table and has exported fields. The constructor builds every statement up
 * front and stores them under the record's id. GenerateInsertClause is then called once per
 * transaction: it finds the stored statement by the transaction's id, refills the command's
 * parameters from the transaction's field values and hands back the same command object each time.
 * Update and select command slots are filled only for the matching write operations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.Utils.Data;
using System.Data.Common;
using System.Data.Odbc;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Builds Sql Commands for a job in accordance with the transform defintion
    /// </summary>
    class DBCommandBuilder
    {
        #region CONSTANTS
        const string SQL_SELECT = "select count(*) from ";
        const string SQL_WHERE = "where ";
        const string SQL_INSERT = "insert into ";
        const string SQL_UPDATE = "update ";
        const string SQL_VALUES = "values ";
        const string SQL_SET = "set ";
        const string SQL_VAL_SEP = ",";
        #endregion

        /// <summary>
        /// Keyed by TransformRecordDefinition.RecordId and read back with
        /// Transaction.TransactionId, so both ids must use the same values for a transaction to
        /// find its statement.
        /// </summary>
        private Dictionary<string, DbStatement> _dbReplacements = new Dictionary<string, DbStatement>();

        /// <summary>
        /// Build Sql Commands for writing records
        /// </summary>
        /// <param name="tfmDef"></param>
        /// <param name="sqlOperation"></param>
        public DBCommandBuilder(TransformDefinition tfmDef, eDBWriteSqlOperation sqlOperation, IDatabase db)
        {
            // All command text is fixed here, once; later calls only swap parameter values.
            BuildCommands(tfmDef, sqlOperation, db);
        }

        #region STATEMENTS
        /// <summary>
        /// Returns null when no statement was built for the transaction's id. The statement's
        /// command is reused on every call, and each call replaces its parameters with one per field
        /// replacement that takes a "?" marker, in replacement order.
        /// </summary>
        public DbCommand GenerateInsertClause(Transaction transaction)
        {
            DBCommandBuilder.DbStatement dbStatement;
            if (!_dbReplacements.TryGetValue(transaction.TransactionId, out dbStatement))
                return null;

            DbCommand cmd = dbStatement.InsertCommand;
            // The command is shared across calls, so the previous transaction's parameters must be
            // removed or they would pile up ahead of the new ones.
            cmd.Parameters.Clear();
            foreach (DbFieldReplacement replacement in dbStatement.FieldReplacements)
            {
                // Replacements with inline SQL wrote their own text instead of a "?" in
                // BuildInsertStatement, so they get no parameter. ODBC "?" markers are positional,
                // so skipping exactly these keeps parameter order aligned with the markers.
                if (!string.IsNullOrEmpty(replacement.FieldCommandText))
                    continue;
                OdbcParameter parameter = new OdbcParameter();
                parameter.ParameterName = replacement.FieldName;
                parameter.OdbcType = OdbcType.BigInt;
                parameter.Value = transaction.GetValue(replacement.FieldName);
                cmd.Parameters.Add(parameter);
            }

            return cmd;
        }

        #endregion

        #region COMMANDS

        private void BuildCommands(TransformDefinition tfmDef, eDBWriteSqlOperation sqlOperation, IDatabase db)
        {
            foreach (TransformRecordDefinition recDef in tfmDef) 
            {
                // Records with no target table attribute get no statement, so GenerateInsertClause
                // returns null for their transactions.
                string entityName = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_TABLE);
                if (string.IsNullOrEmpty(entityName))
                    continue;

                List<DbFieldReplacement> replacements = BuildReplacements(recDef);
                // A record with no exported fields is skipped the same way, which avoids an empty
                // column list.
                if (replacements.Count == 0)
                    continue;

                DbStatement statement = new DbStatement{EntityName = entityName, FieldReplacements = replacements};
                string whereClause = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE);
                if (!string.IsNullOrEmpty(whereClause))
                    statement.WhereReplacements = BuildWhereReplacement(recDef, whereClause);

                // Insert and InsertUpdate create the insert command; Update and InsertUpdate
                // create the update command; only InsertUpdate also creates the select command.
                // Any command not created stays null on the statement.
                if (sqlOperation == eDBWriteSqlOperation.eSQLBldrInsert || sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    statement.InsertCommand = CreateCommand(BuildInsertStatement(replacements, entityName), db); 
                if (sqlOperation == eDBWriteSqlOperation.eSQLBldrUpdate || sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    statement.UpdateCommand = CreateCommand(BuildUpdateStatement(replacements, entityName, whereClause), db);
                if (sqlOperation == eDBWriteSqlOperation.eSQLBldrInsertUpdate)
                    statement.SelectCommand = CreateCommand(BuildSelectStatement(replacements, entityName, whereClause), db);
                // Dictionary.Add throws ArgumentException if two record definitions share a
                // RecordId, which aborts the constructor.
                _dbReplacements.Add(recDef.RecordId, statement);
            }
        }

        private DbCommand CreateCommand(string commandText, IDatabase db)
        {
            DbCommand cmd = db.GetCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;

            return cmd;
        }

        /// <summary>
        /// Column list and values list come from the same replacement list in the same order, so
        /// the nth column receives the nth value.
        /// </summary>
        private string BuildInsertStatement(List<DbFieldReplacement> replacements, string entityName)
        {
            StringBuilder cmd = new StringBuilder();
            cmd.Append(SQL_INSERT);
            cmd.Append(entityName);
            cmd.Append("(" + string.Join(SQL_VAL_SEP, Enumerable.ToArray<string>(Enumerable.Select<DbFieldReplacement, string>(replacements, delegate(DbFieldReplacement repl)
            {
                return repl.FieldName;
            }))) + ")");
            // Example: replacements A (no inline SQL) and B with FieldCommandText "getdate()" on
            // table T give "insert into T(A,B)values (?,getdate())" followed by a line break.
            // There is no space between the table name and "(", or between ")" and "values".
            cmd.AppendLine(SQL_VALUES + "(" + string.Join(SQL_VAL_SEP, Enumerable.ToArray<string>(Enumerable.Select<DbFieldReplacement, string>(replacements, delegate(DbFieldReplacement repl)
            {
                return string.IsNullOrEmpty(repl.FieldCommandText) ? "?" : repl.FieldCommandText;
            }))) + ")");

            return cmd.ToString();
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

        private List<DbFieldReplacement> BuildReplacements(TransformRecordDefinition recDef)
        {
            List<DbFieldReplacement> replacements = new List<DbFieldReplacement>();
            // Only fields whose export attribute matches bool.TrueString are written; their order
            // here sets the column order of the statement.
            foreach (TransformRecordField fieldDef in recDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString))
            {
                DbFieldReplacement replacement = new DbFieldReplacement{FieldName=fieldDef.Name, FieldType=fieldDef.Type};
                string cmdFormat = fieldDef.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP);
                // An empty or missing inline-SQL attribute leaves FieldCommandText null, which
                // marks the field as parameter-bound.
                if (!string.IsNullOrEmpty(cmdFormat))
                    replacement.FieldCommandText = cmdFormat;
                replacements.Add(replacement);
            }
            
            return replacements;
        }

        private string BuildWhereClause(string whereClause)
        {
            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Per-record bundle of the target table, the commands built for the chosen operation and
        /// the replacement lists that drive parameter filling.
        /// </summary>
        class DbStatement
        {
            public string EntityName { get; set; }
            public DbCommand InsertCommand { get; set; }
            public DbCommand UpdateCommand { get; set; }
            public DbCommand SelectCommand { get; set; }
            public List<DbFieldReplacement> FieldReplacements { get; set; }
            public List<DbFieldReplacement> WhereReplacements { get; set; }
            public DbStatement()
            {
            }
        }
    }

    /// <summary>
    /// One target column: FieldName is used both as the column name and as the key for reading the
    /// transaction value. A non-empty FieldCommandText is written into the SQL in place of a "?"
    /// marker.
    /// </summary>
    public class DbFieldReplacement
    {
        public string FieldName { get; set; }
        public IntManFieldTypeEnum FieldType { get; set; }
        public string FieldCommandText { get; set; }
        internal DbParameter Parameter { get; set; }
        public DbFieldReplacement()
        {
        }
    }
}
