/*
 * Builds and runs a row-count query for a record, made of "select count(*) from", the escaped
 * table and the record's where clause, held in one segment. ExecuteCommand uses the same
 * preparation as the update command and returns the scalar count as an int.
 */
using System;
using System.Linq;
using System.Data.Common;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterSelectCommand : DbWriterUpdateCommand
	{
		private const string SQL_SELECT = "select count(*) from {0} where ";

		public DbWriterSelectCommand(
		  IDatabase db,
		  TransformRecordDefinition recDef,
		  string entityName
		  ) : base(db, recDef, entityName) { }

		public override int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction)
		{
			PrepareCommand(connnection, _command, transaction, dbTransaction);

			return Convert.ToInt32(_command.ExecuteScalar());
		}

		protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
		{
			StringBuilder sbCmd = new StringBuilder();
			// Example: for table T the text begins "select count(*) from T where ", and the where
			// setter appends the clause after it.
			sbCmd.Append(String.Format(SQL_SELECT, namespacedTable.EscapeEntity(db)));

			CommandTextSegment textSegment = new CommandTextSegment();

			DbWriterWhereClauseValueSetter valSetter = new DbWriterWhereClauseValueSetter();
			// The first field only supplies the record definition. The clause itself comes from
			// the record's attributes.
			valSetter.Initialise(recDef.FieldById(0), sbCmd, _command, db);

			textSegment.ValueSetters.Add(valSetter);

			textSegment.CommandText = sbCmd.ToString();
			_cmdSegment.Add(textSegment);
		}
	}
}
