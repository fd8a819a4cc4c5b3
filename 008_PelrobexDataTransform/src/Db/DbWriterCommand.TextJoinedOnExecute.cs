using Pelrobex.JobDefinition;
using Pelrobex.Utils.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Pelrobex.Data.Transform.Db
{
    /// <summary>
    /// Base for writer commands that build their SQL text once, as an ordered list of segments, and
    /// reuse one DbCommand for every record.
    /// </summary>
    internal abstract class DbWriterCommand
    {
        protected DbCommand _command;
        protected List<CommandTextSegment> _cmdSegment;

        /// <summary>
        /// Constructor for the DBWriterDelegate.
        /// </summary>
        /// <param name="connection">DB connection where potential execution will take place</param>
        /// <param name="recDef">Record Definition of the export</param>
        /// <param name="entityName">The name of the db table or stored procedure to be invoked</param>
        public DbWriterCommand(IDatabase connection, TransformRecordDefinition recDef, string entityName)
        {
            _cmdSegment = new List<CommandTextSegment>();
            _command = connection.GetCommand();
            // Runs after _cmdSegment and _command are assigned, because derived BuildStatement
            // overrides append to both before the derived constructor body runs.
            BuildStatement(connection, recDef, new NamespacedTable(entityName, connection));
        }

        public abstract int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction);

        protected abstract void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable);        
          
        /// <summary>
        /// Attaches the connection and transaction on every call, so the same command can run
        /// against whichever connection is active at run time.
        /// </summary>
        protected void PrepareCommand(DbConnection connection, DbCommand command, Transaction transaction, DbTransaction dbTransaction)
        {
            command.Connection = connection;
            command.Transaction = dbTransaction;
             
            StringBuilder txtBuilder = new StringBuilder();

            //for every command segment get the sql 
            foreach(CommandTextSegment cmdSeg in _cmdSegment)
            {
                // Segments are concatenated in list order, so the placeholders in the text line up
                // with parameters in the order the setters added them.
                txtBuilder.Append(cmdSeg.CommandText);

                //sets the value to the individual parameters
                cmdSeg.ValueSetters.ForEach(setter => setter.SetValue(transaction));
            }

            //if the sql statement does not exist 
            if(string.IsNullOrWhiteSpace(command.CommandText))
            {
                // set the sql text to the command fragments built above
                command.CommandText = txtBuilder.ToString();
            }
        }
    }
}
