/*
 * Builds and runs the parameterised insert for one record definition, writing its mapped fields to
 * a table. The statement is assembled as a list of text segments, each carrying the value setters
 * for its part of the SQL. The segments are joined into one command text when the object is
 * constructed. On every execution, all setters copy values from the transaction before the
 * connection and optional transaction are attached. If the driver has a dialect, the insert runs
 * through it, and any returned identity value is written back to the transaction's auto-identity
 * field.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Data.Dialect;
using System.Text;
using System.Linq;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Base builder for the Sql commands used to write to a database for a specific Record Id
    /// </summary>
    internal abstract class DbWriterCommand
    {
        #region SQL Constants
        internal const string SQL_PARAMETER = "?";
        protected const string SQL_VAL_SEP = ",";
        #endregion

        /// <summary>
        /// Created once and reused for every execution; setters are given this command when they
        /// are initialised.
        /// </summary>
        protected DbCommand _command;
        /// <summary>
        /// Segments are kept in statement order; concatenating their CommandText yields the full
        /// SQL, and walking their setters in order visits fields in column order.
        /// </summary>
        protected List<CommandTextSegment> _cmdSegment;

        protected abstract void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable);

        public abstract int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction);

        /// <summary>
        /// BuildStatement is a virtual call made from this base constructor, so it runs before the
        /// derived constructor body. It must not depend on fields assigned there, such as the
        /// insert command's dialect or auto-identity name.
        /// </summary>
        protected DbWriterCommand(IDatabase db, TransformRecordDefinition recDef, string entityName)
        {
            _cmdSegment = new List<CommandTextSegment>();
            _command = CreateCommand(string.Empty, db);
            BuildStatement(db, recDef, NamespacedTable.Parse(entityName, db));
            // The command text is set only after BuildStatement has produced every segment, so
            // setters that run during the build see a command whose text is still empty.
            _command.CommandText = string.Concat(_cmdSegment.Select<CommandTextSegment, string>(x => x.CommandText).ToArray<string>());
        }

        protected DbCommand CreateCommand(string commandText, IDatabase db)
        {
            DbCommand cmd = db.GetCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = commandText;

            return cmd;
        }

        /// <summary>
        /// Setters run in segment order and then field order on every call, so each execution uses
        /// the current transaction's values.
        /// </summary>
        protected virtual void PrepareCommand(DbConnection connnection, DbCommand cmd, Transaction transaction, DbTransaction dbTransaction)
        {
            foreach (CommandTextSegment segment in _cmdSegment)
            {
                foreach (IDbWriterValueSetter setter in segment.ValueSetters)
                    setter.SetValue(transaction);
            }

            cmd.Connection = connnection;
            // Without a DbTransaction the command keeps whatever Transaction it already holds.
            if (dbTransaction != null)
                cmd.Transaction = dbTransaction;
        }

        /// <summary>
        /// A span of SQL text ending where an inline SQL operation was placed, plus the setters for
        /// the fields inside that span.
        /// </summary>
        protected class CommandTextSegment
        {
            public CommandTextSegment()
            {
                ValueSetters = new List<IDbWriterValueSetter>();
            }

            public string CommandText { get; set; }
            public List<IDbWriterValueSetter> ValueSetters { get; set; }
        }
    }

    /// <summary>
    /// Builder for the Sql commands used to write to a database for a specific Record Id
    /// </summary>
    internal class DbWriterInsertCommand : DbWriterCommand
    {
        #region SQL Constants
        const string SQL_INSERT = "insert into ";
        const string SQL_VALUES = "values ";
        #endregion

        /// <summary>
        /// Stays null when DialectFactory has no dialect for the driver; ExecuteCommand then runs a
        /// plain ExecuteNonQuery and no identity is read back.
        /// </summary>
        private IDialect _dialect;
        /// <summary>
        /// Name of the field mapped to "SYS.AUTOIDENTITY"; it is left out of the insert and
        /// receives the generated id instead.
        /// </summary>
        private string _autoInsertFldName;

        public DbWriterInsertCommand(IDatabase db, TransformRecordDefinition recDef, string entityName)
            : base(db, recDef, entityName)
        {
            _dialect = DialectFactory.GetDialect(db.GetDriver);

            // Only the first field mapped to "SYS.AUTOIDENTITY" is used.
            TransformRecordField fldDef = recDef.FieldsByAttributeValue("mapto", "SYS.AUTOIDENTITY").FirstOrDefault<TransformRecordField>();
            if (fldDef != null)
                _autoInsertFldName = fldDef.Name;
        }

        public override int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction)
        {
            PrepareCommand(connnection, _command, transaction, dbTransaction);
            if (_dialect == null)
                _command.ExecuteNonQuery();
            else
            {
                long id = _dialect.Insert(_command, _autoInsertFldName);
                // A returned id of 0 is treated as "no id", so the transaction field is left
                // untouched.
                if (id != 0 && !string.IsNullOrEmpty(_autoInsertFldName))
                    transaction.SetFieldValue(_autoInsertFldName, id, true);
            }

            return 1;
        }

        protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
        {
            CommandTextSegment segment = new CommandTextSegment();
            // Deferred query that is enumerated twice, once for the column list and once for the
            // values loop. Both passes produce the same order, so columns and values line up.
            IEnumerable<TransformRecordField> fldDefs =  from fldDef in recDef
                                                         where !string.IsNullOrEmpty(fldDef.AttributeByName("mapto")) && fldDef.AttributeByName("mapto") != "SYS.AUTOIDENTITY"
                                                         select fldDef;

            StringBuilder cmd = new StringBuilder();
            cmd.Append(SQL_INSERT);
            cmd.Append(namespacedTable.EscapeEntity(db));
            // Column names are the "mapto" values passed through the database's identifier
            // quoting, and the table goes through NamespacedTable escaping.
            cmd.AppendLine("(" + string.Join(SQL_VAL_SEP, fldDefs.Select<TransformRecordField, string>(fldDef => db.QuoteIdentifier(fldDef.AttributeByName("mapto"))).ToArray<string>()) + ")");
            cmd.Append(SQL_VALUES + "(");
            bool first = true;
            foreach (TransformRecordField fldDef in fldDefs)
            {
                if (first)
                    first = false;
                else
                    cmd.Append(SQL_VAL_SEP);

                //need to finalise the command text segment and begin a new one after setting the in-line operation
                if (fldDef.HasAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP) && !string.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP)))
                {
                    // Example: for fields A, B (inline operation) and C, the first segment ends
                    // with "values (?," plus whatever B's setter writes into the builder, and
                    // holds A's and B's setters. The next segment starts empty and becomes ",?)"
                    // with C's setter.
                    DbWriterInlineSqlOperationValueSetter setter = new DbWriterInlineSqlOperationValueSetter();
                    setter.Initialise(fldDef, cmd, _command, db);

                    segment.ValueSetters.Add(setter);
                    segment.CommandText = cmd.ToString();
                    _cmdSegment.Add(segment);

                    segment = new CommandTextSegment();
                    cmd = new StringBuilder();
                    continue;
                }


                // The setter is initialised before its "?" is appended, so it sees the builder
                // positioned at its own marker.
                DbWriterParameterValueSetter pvSetter = new DbWriterParameterValueSetter();
                pvSetter.Initialise(fldDef, cmd, _command, db);
                segment.ValueSetters.Add(pvSetter);
                cmd.Append(SQL_PARAMETER);
            }
            // The closing parenthesis always lands in the final segment, which is added even when
            // it carries no setters.
            cmd.Append(")");
            segment.CommandText = cmd.ToString();
            _cmdSegment.Add(segment);
        }
    } 
}
