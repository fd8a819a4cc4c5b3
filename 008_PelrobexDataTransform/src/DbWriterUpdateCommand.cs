/*
 * Builds an update statement for a record. It sets each field that has a mapto attribute other
 * than the auto-identity pseudo-column, then ends with the record's where clause. The text is
 * split into segments: a field with an inline SQL operation closes the current segment right after
 * its expression. Each segment therefore holds its own text and the setters that fill its
 * parameters. ExecuteCommand prepares the command from these segments and returns the affected row
 * count.
 */
using System.Linq;
using System.Data.Common;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterUpdateCommand : DbWriterCommand
	{
		protected const string SQL_UPDATE = "update ";
		protected const string SQL_SET = " set ";
		protected const string SQL_SET_EQUAL = " = ";
		protected const string SQL_WHERE = " where ";

		public DbWriterUpdateCommand(
		  IDatabase db,
		  TransformRecordDefinition recDef,
		  string entityName
		  ) : base(db, recDef, entityName) { }

		public override int ExecuteCommand(DbConnection connnection, Transaction transaction, DbTransaction dbTransaction)
		{
			PrepareCommand(connnection, _command, transaction, dbTransaction);

			return _command.ExecuteNonQuery();
		}

		protected override void BuildStatement(IDatabase db, TransformRecordDefinition recDef, NamespacedTable namespacedTable)
		{
			CommandTextSegment textSegment = new CommandTextSegment();

			// Fields with an empty mapto, or mapped to the auto-identity pseudo-column, are left
			// out of the set list. If no field qualifies, the text goes straight from set to the
			// where clause.
			var fields = recDef.Where(
				fldDef => !string.IsNullOrEmpty(fldDef.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD)) && fldDef.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD) != DbWriterMetaPresenter.AUTO_INSERT_FLD);

			StringBuilder sbCmd = new StringBuilder();
			sbCmd.Append(SQL_UPDATE);
			sbCmd.Append(namespacedTable.EscapeEntity(db));
			sbCmd.AppendLine(SQL_SET);

			bool first = true;

			foreach (TransformRecordField fld in fields)
			{
				// A comma goes before every field after the first.
				if (first)
					first = false;
				else
					sbCmd.Append(",");

				sbCmd.Append(db.QuoteIdentifier(fld.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD)));
				sbCmd.Append(SQL_SET_EQUAL);

				// An operation attribute that is present but empty falls back to a plain
				// parameter.
				if (fld.HasAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP) 
					 && !string.IsNullOrEmpty(fld.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP)))
				{
					DbWriterInlineSqlOperationValueSetter valSetter = new DbWriterInlineSqlOperationValueSetter();
					valSetter.Initialise(fld, sbCmd, _command, db);

					textSegment.ValueSetters.Add(valSetter);

					// The segment closes after the inline expression, and the text that follows,
					// starting with the next field's comma, goes into a new segment.
					textSegment.CommandText = sbCmd.ToString();
					_cmdSegment.Add(textSegment);

					textSegment = new CommandTextSegment();
					sbCmd = new StringBuilder();
				}
				else
				{
					DbWriterParameterValueSetter valSetter = new DbWriterParameterValueSetter();
					valSetter.Initialise(fld, sbCmd, _command, db);

					textSegment.ValueSetters.Add(valSetter);

					// Example: plain fields a and b on table T give "update T set", a line break,
					// then a = ?,b = ?, with identifiers quoted by the database.
					sbCmd.Append("?");
				}
			}

			sbCmd.Append(SQL_WHERE);

			DbWriterWhereClauseValueSetter whereClauseValSetter = new DbWriterWhereClauseValueSetter();
			// The where setter throws when the clause is empty, so an update is never built
			// without a where clause.
			whereClauseValSetter.Initialise(recDef.FieldById(0), sbCmd, _command, db);

			textSegment.ValueSetters.Add(whereClauseValSetter);

			textSegment.CommandText = sbCmd.ToString();
			_cmdSegment.Add(textSegment);
		}
	}
}
