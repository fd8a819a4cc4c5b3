using System;
using System.Text;
using Pelrobex.Utils.Data;
using Pelrobex.JobDefinition;
using System.Data.Common;

namespace Pelrobex.Data.Transform.Db
{
    /// <summary>
    /// Used for SELECT COUNT SQL queries.
    /// </summary>
    internal class DbWriterSelectCountCommand : DbWriterUpdateCommand
    {
        /// <summary>
        /// The where clause is appended after "where ", so an empty clause would leave broken SQL;
        /// the where setter rejects that case.
        /// </summary>
        private const string SQL_SELECT = "select count(*) from {0} where ";

        private readonly DbTraceWriter _dbTraceWriter;

        /// <summary>
        /// Builds a count of the rows that match the record's where clause, using the same clause
        /// logic as the update.
        /// </summary>
        public DbWriterSelectCountCommand(IDatabase db, DbTraceWriter dbTraceWriter, TransformRecordDefinition recDef, string entityName) : base(db, dbTraceWriter, recDef, entityName) 
        {
            _dbTraceWriter = dbTraceWriter;
        }
 
        public override int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction)
        {
            // Prepare the select command, i.e. finalise the sql command text.
            // sets the current active transaction into the database command (allows ROLLBACK)
            // and attaches the underlying database connection
            PrepareCommand(connnection, _command, transaction, dbTransaction); // The connection to invoke the command on will be determined at runtime
            _dbTraceWriter.WriteTrace(_command, "DB Select Command");
            
            // ExecuteScalar returns the count as an object, and it is converted to int here.
            return Convert.ToInt32(_command.ExecuteScalar());
        }

        /// <summary>
        /// Replaces the update statement entirely, so there is no set list and only where-clause
        /// parameters are bound.
        /// </summary>
        protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
        {
            StringBuilder insertBuilder = new StringBuilder();                        
            insertBuilder.Append(string.Format(SQL_SELECT, namespacedTable.EscapeEntity(db)));

            CommandTextSegment cmdSegmentDir = new CommandTextSegment();
            
            DbWriterWhereClauseValueSetter whereClauseSetter = new DbWriterWhereClauseValueSetter();
            // Field 0 is used only as a way into the record definition; the clause itself comes
            // from the record's where attribute.
            whereClauseSetter.Initialise(recDef.FieldById(0), insertBuilder, _command, db);
            
            cmdSegmentDir.ValueSetters.Add(whereClauseSetter);
            cmdSegmentDir.CommandText = insertBuilder.ToString();
            _cmdSegment.Add(cmdSegmentDir);
        }
    }
}
