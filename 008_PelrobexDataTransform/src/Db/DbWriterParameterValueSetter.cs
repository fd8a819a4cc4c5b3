/*
 * Binds one field to a command parameter. Initialise creates the parameter, names it from the
 * field's mapto attribute and adds it to the command. SetValue copies the field's current value
 * from the transaction into it.
 */
using System;
using System.Data.Common;
using System.Text;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;

namespace Pelrobex.Data.Transform.Db
{
    internal class DbWriterParameterValueSetter : IDbWriterValueSetter
    {
        private string _fieldName;
        private DbParameter _parameter;
        private IntManFieldTypeEnum _fieldType;

        public void Initialise(TransformRecordField fldDefinition, StringBuilder cmdTextBuilder, DbCommand command, IDatabase connection)
        {
            _fieldName = fldDefinition.Name;
            _fieldType = fldDefinition.Type;
            _parameter = connection.GetParameter();

            // set the parameter name to the mapped name
            _parameter.ParameterName = fldDefinition.AttributeByName(DbWriterMetaPresenter.MAP_TO_FLD);


            // Parameters are added in Initialise order, which matches the order of the "?"
            // placeholders the statement builders write alongside.
            command.Parameters.Add(_parameter);
        }

        public void SetValue(Transaction transaction) 
        {
            // A null transaction throws, with the field name in the message.
            ExceptionExtensions.CheckArgumentNotNull(transaction, "transaction", TransformRsrc.DB_WRITE_VAL_SETTER_NULL_TRANSACTION, _fieldName);
            _parameter.Value = ConvertTransactionValue(transaction, _fieldName);          
        }

        private object ConvertTransactionValue(Transaction transaction, string fieldName)
        {
            // The type is read from the transaction, not from the stored field type; dates are
            // passed through DateToSQLFormat and binary values are read with GetBinaryValue.
            switch (transaction.GetType(fieldName))
            {
                case IntManFieldTypeEnum.eDate: return Converter.DateToSQLFormat(transaction.GetValue<string>(fieldName));
                case IntManFieldTypeEnum.eBinary: return transaction.GetBinaryValue(fieldName);
                default:
                    return transaction.GetValue(fieldName);
            }
        }
    }
}
