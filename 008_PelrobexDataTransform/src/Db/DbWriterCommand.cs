/*
 * Base for write commands assembled from text segments. The constructor creates an empty command,
 * lets the subclass's BuildStatement fill _cmdSegment, then joins all segment texts in order to
 * form the final command text. Before each execution, PrepareCommand runs every segment's value
 * setters against the transaction and attaches the connection and the optional database
 * transaction.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Pelrobex.Data.Transform.Db
{
    internal abstract class DbWriterCommand
    {
        internal const string SQL_PARAMETER = "?";
        protected const string SQL_VAL_SEP = ",";

        protected System.Data.Common.DbCommand _command;
        protected List<CommandTextSegment> _cmdSegment = new List<CommandTextSegment>();

        protected DbWriterCommand(IDatabase db, TransformRecordDefinition recDef, string entityName)
        {
            _command = CreateCommand(string.Empty, db);
            // BuildStatement is called from the base constructor, so subclass fields assigned in a
            // subclass constructor body are still unset while it runs.
            BuildStatement(db, recDef, NamespacedTable.Parse(entityName, db));

            _command.CommandText = string.Concat(_cmdSegment.Select(x => x.CommandText).ToArray());
        }

        protected System.Data.Common.DbCommand CreateCommand(string commandText, IDatabase db)
        {
            System.Data.Common.DbCommand command = db.GetCommand();
            command.CommandType = System.Data.CommandType.Text;
            command.CommandText = commandText;
            return command;
        }

        protected abstract void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable);

        public abstract int ExecuteCommand(System.Data.Common.DbConnection connnection, Transaction transaction, System.Data.Common.DbTransaction dbTransaction);

        /// <summary>
        /// Setters run segment by segment, each in the order it was added, before the connection is
        /// assigned. A null dbTransaction leaves the command's existing Transaction unchanged.
        /// </summary>
        protected virtual void PrepareCommand(System.Data.Common.DbConnection connnection, System.Data.Common.DbCommand cmd, Transaction transaction, System.Data.Common.DbTransaction dbTransaction)
        {
            foreach (CommandTextSegment segment in _cmdSegment)
            {
                foreach (IDbWriterValueSetter setter in segment.ValueSetters)
                {
                    setter.SetValue(transaction);
                }
            }
            cmd.Connection = connnection;
            if (dbTransaction != null)
            {
                cmd.Transaction = dbTransaction;
            }
        }
    }
}
