using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.Utils.Data;
using Pelrobex.JobDefinition;
using System.Linq;
using System.Data.Common;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform.Db
{
    /// <summary>
    /// Used for UPDATE SQL transactions.
    /// </summary>
    internal class DbWriterUpdateCommand : DbWriterCommand
    {
        protected const string SQL_UPDATE = "update ";
        protected const string SQL_SET = " set ";
        protected const string SQL_SET_EQUAL = " = ";
        protected const string SQL_WHERE = " where ";
        
        private readonly DbTraceWriter _dbTraceWriter;

        public DbWriterUpdateCommand(IDatabase db, DbTraceWriter dbTraceWriter, TransformRecordDefinition recDef, string entityName) : base(db, recDef, entityName) 
        {
            _dbTraceWriter = dbTraceWriter;
        }

        public override int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction)
        {
            // Prepare the update command, i.e. finalise the sql command text.
            // sets the current active transaction into the database command (allows ROLLBACK)
            // and attaches the underlying database connection
            PrepareCommand(connnection, _command, transaction, dbTransaction); // The connection to invoke the command on will be determined at runtime
            _dbTraceWriter.WriteTrace(_command, "DB Writer Update Command");
            return _command.ExecuteNonQuery();
        }

        /// <summary>
        /// Builds "update &lt;table&gt; set col = ?, col = &lt;op&gt; ... where &lt;clause&gt;"
        /// from fields that have a map-to attribute, leaving out the auto-identity marker.
        /// </summary>
        protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
        {
            CommandTextSegment cmdSegmentDir = new CommandTextSegment();

            // Get those field definitions which have a map to field identified in them
            IEnumerable<TransformRecordField> colFields = recDef.Where(fldDef => !(string.IsNullOrEmpty(fldDef.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD))) && (fldDef.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD) != DbWriterMetaPresenter.AUTO_INSERT_FLD));

            StringBuilder updateBuilder = new StringBuilder();
            updateBuilder.Append(SQL_UPDATE);
            updateBuilder.Append(namespacedTable.EscapeEntity(db));
            updateBuilder.AppendLine(SQL_SET);

            // For each mapped field.
            bool firstField = true;

            foreach (TransformRecordField colFld in colFields)
            {
                // The comma goes before every field except the first, so the list never ends with
                // a comma.
                if (firstField)
                {
                    firstField = false;
                }
                else 
                {
                    updateBuilder.Append(",");
                }

                updateBuilder.Append(db.QuoteIdentifier(colFld.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD)));
                updateBuilder.Append(SQL_SET_EQUAL);

                // If there is an sql operation then use it.
                if (colFld.HasAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP) && !String.IsNullOrEmpty(colFld.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP)))
                {
                    DbWriterInlineSqlOperationValueSetter inlineSqlSetter = new DbWriterInlineSqlOperationValueSetter();
                    inlineSqlSetter.Initialise(colFld, updateBuilder, _command, db);
                    cmdSegmentDir.ValueSetters.Add(inlineSqlSetter);
                    // An inline operation closes the current segment, so the text and its setters
                    // stay paired; later fields start a new segment.
                    cmdSegmentDir.CommandText = updateBuilder.ToString();
                    _cmdSegment.Add(cmdSegmentDir);
                    updateBuilder = new StringBuilder();
                    cmdSegmentDir = new CommandTextSegment();
                }
                else
                {
                    // Set the field value from the parameter
                    DbWriterParameterValueSetter valueSetter = new DbWriterParameterValueSetter();
                    valueSetter.Initialise(colFld, updateBuilder, _command, db);
                    cmdSegmentDir.ValueSetters.Add(valueSetter);                
                    // Positional placeholder; its parameter was added to the command in Initialise
                    // just before.
                    updateBuilder.Append("?");
                }
            }

            // write the where clause
            updateBuilder.Append(SQL_WHERE);
            DbWriterWhereClauseValueSetter whereClauseSetter = new DbWriterWhereClauseValueSetter();
            whereClauseSetter.Initialise(recDef.FieldById(0), updateBuilder, _command, db);
            cmdSegmentDir.ValueSetters.Add(whereClauseSetter);

            cmdSegmentDir.CommandText = updateBuilder.ToString();
            _cmdSegment.Add(cmdSegmentDir);
        }
    }
}
