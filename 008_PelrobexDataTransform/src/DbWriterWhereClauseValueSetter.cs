/*
 * Appends a record's where clause, taken from the record definition's attributes, to the command
 * text. Each field reference becomes a "?" with its own parameter setter. Binary fields are
 * refused with a parameter exception. An empty resulting clause raises the empty-where-clause
 * exception before anything is appended. SetValue fills the collected parameters from a
 * transaction in registration order.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterWhereClauseValueSetter : IDbWriterValueSetter
	{
		List<IDbWriterValueSetter> _inlineValueSetters;

		public void Initialise(
		  TransformRecordField fldDefinition,
		  StringBuilder cmdTextBuilder,
		  DbCommand command,
		  IDatabase connection)
		{
			_inlineValueSetters = new List<IDbWriterValueSetter>();

			var recDef = fldDefinition.RecordDefinition;

			FieldTranslationCallback fieldPrep = (fieldName, fieldType, fieldValue) =>
			{
				// The check is made for each referenced field, using the type passed to the
				// callback.
				ExceptionExtensions.Check<DbWriterParameterException>(
				  fieldType != IntManFieldTypeEnum.eBinary, string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_NOT_ALLOWED, fieldName));

				DbWriterParameterValueSetter valSetter = new DbWriterParameterValueSetter();

				valSetter.Initialise(recDef.FieldByName(fieldName), cmdTextBuilder, command, connection);

				_inlineValueSetters.Add(valSetter);

				return "?";
			};

			string whereClause = TransformTaskListGenerator.TransformString(recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE), recDef, fieldPrep);

			// This runs after substitution, so parameters for fields already referenced are on the
			// command by the time it throws.
			ExceptionExtensions.Check<DbWriterEmptyWhereClauseException>(
				  !string.IsNullOrEmpty(whereClause), string.Format(TransformRsrc.DB_WRITE_BIN_WHERE_CLAUSE_EMPTY, fldDefinition.RecordDefinition.RecordId));

			cmdTextBuilder.Append(whereClause);
		}

		public void SetValue(Transaction transaction)
		{
			_inlineValueSetters.ForEach(setter => setter.SetValue(transaction));
		}
	}
}
