/*
 * Writes a field's inline SQL operation attribute into the command text and turns each field named
 * in it into a positional "?" placeholder with its own parameter setter. SetValue later fills
 * those parameters from a transaction, in the order they were registered.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterInlineSqlOperationValueSetter : IDbWriterValueSetter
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

			// Each field named in the expression creates its own parameter, which is added to the
			// command here. Returning "?" puts a placeholder where the field stood, so parameter
			// order follows text order.
			FieldTranslationCallback fieldPrep = (fieldName, fieldType, fieldValue) =>
			{
				DbWriterParameterValueSetter valSetter = new DbWriterParameterValueSetter();

				valSetter.Initialise(recDef.FieldByName(fieldName), cmdTextBuilder, command, connection);

				_inlineValueSetters.Add(valSetter);

				return "?";
			};

			cmdTextBuilder.Append(TransformTaskListGenerator.TransformString(
			  fldDefinition.AttributeByName(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP), recDef, fieldPrep));
		}

		public void SetValue(Transaction transaction)
		{
			_inlineValueSetters.ForEach(setter => setter.SetValue(transaction));
		}
	}
}
