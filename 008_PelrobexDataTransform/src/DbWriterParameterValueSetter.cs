/*
 * Binds one record field to one positional command parameter. Initialise creates the parameter,
 * names it from the field's mapto attribute and adds it to the command. SetValue then copies that
 * field's value from each transaction into the parameter.
 */
using System.Data;
using System.Data.Common;
using System.Text;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform
{
	internal class DbWriterParameterValueSetter : IDbWriterValueSetter
	{
		string _fieldName;
		DbParameter _parameter;
		IntManFieldTypeEnum _fieldType;

		public void Initialise(
		  TransformRecordField fldDefinition,
		  StringBuilder cmdTextBuilder,
		  DbCommand command,
		  IDatabase connection)
		{
			_fieldName = fldDefinition.Name;
			_fieldType = fldDefinition.Type;

			_parameter = connection.GetParameter();

			_parameter.ParameterName = fldDefinition.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD);

			// Parameters are added in Initialise order, and this must match the order in which the
			// "?" placeholders appear in the text.
			command.Parameters.Add(_parameter);
		}

		public void SetValue(Transaction transaction)
		{
			_parameter.Value = ConvertTransactionValue(transaction, _fieldName);
		}

		/// <summary>
		/// Dates go through DateToSQLFormat from their string form, and binary fields use the
		/// binary accessor. Every other type passes through unchanged. The type is read from the
		/// transaction for each call.
		/// </summary>
		object ConvertTransactionValue(Transaction transaction, string fieldName)
		{
			switch (transaction.GetType(fieldName))
			{
				case IntManFieldTypeEnum.eDate:
					return Converter.DateToSQLFormat(transaction.GetValue<string>(fieldName));
				case IntManFieldTypeEnum.eBinary:
					return transaction.GetBinaryValue(fieldName);
				default:
					return transaction.GetValue(fieldName);
			}
		}
	}
}
