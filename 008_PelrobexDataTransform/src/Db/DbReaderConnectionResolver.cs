using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform.Db
{
    // Resolves a parameterised connection string against the record that was just
    // read, at runtime.
    public static class DbReaderConnectionResolver
    {
        // Whether the connection string carries parameters the Reader must
        // resolve: it needs a field map and at least one parameter.
        public static Boolean IsParameterised(String connectionString, String fieldMap)
        {
            // Both conditions must hold; a connection string with tokens but no field map is not
            // resolved at runtime.
            return !String.IsNullOrEmpty(fieldMap) &&
                   DbConnectionParameters.Detect(connectionString).Count > 0;
        }

        // Names the failing parameter and the input field in the error.
        public static String Resolve(String connectionString, String fieldMap,
                                     TransformRecordDefinition topRecord, Transaction transaction)
        {
            // The empty sample map leaves every SampleValue empty, since runtime values come only
            // from the record.
            List<DbConnectionParameter> parameters = DbConnectionParameters.Load(connectionString, fieldMap, String.Empty);

            if (parameters.Count == 0)
            {
                return connectionString;
            }

            // Without a transaction there is no input to bind the parameters from.
            if (transaction == null)
            {
                throw new DbParameterException(TransformRsrc.DB_READ_CONNECT_PARAM_NO_INPUT);
            }

            // Case-insensitive so lookups match Detect's case-insensitive names.
            Dictionary<String, String> values = new Dictionary<String, String>(StringComparer.InvariantCultureIgnoreCase);

            foreach (DbConnectionParameter parameter in parameters)
            {
                values[parameter.Name] = BoundValue(parameter, topRecord, transaction);
            }

            return DbConnectionParameters.Resolve(connectionString, values);
        }

        private static String BoundValue(DbConnectionParameter parameter,
                                         TransformRecordDefinition topRecord, Transaction transaction)
        {
            // The record id only feeds error messages; a null record is rejected below.
            String recordId = topRecord != null ? topRecord.RecordId : String.Empty;

            // A parameter that feeds on no input field has nothing to bind.
            if (String.IsNullOrEmpty(parameter.FieldName))
            {
                throw new DbParameterException(String.Format(
                    TransformRsrc.DB_READ_CONNECT_PARAM_UNBOUND,
                    parameter.Name, recordId));
            }

            if (topRecord == null || !topRecord.HasField(parameter.FieldName))
            {
                throw new DbParameterException(String.Format(
                    TransformRsrc.DB_READ_CONNECT_PARAM_FIELD_NOT_FOUND,
                    parameter.FieldName, parameter.Name, recordId));
            }

            // The field is looked up by its hash in the transaction's definition, which may hold a
            // different set of fields than topRecord.
            TransformRecordField definition = transaction.Definition.FieldByHash(
                topRecord.FieldByName(parameter.FieldName).HashCode);

            // A field outside the transaction's field set has no value in it.
            if (definition == null)
            {
                throw new DbParameterException(String.Format(
                    TransformRsrc.DB_READ_CONNECT_PARAM_FIELD_NOT_ON_INPUT,
                    parameter.FieldName, parameter.Name));
            }

            String value = transaction.GetValue<String>(definition.Name);

            // An empty field value is rejected here, although the shared Resolve would accept one.
            if (String.IsNullOrEmpty(value))
            {
                throw new DbParameterException(String.Format(
                    TransformRsrc.DB_READ_CONNECT_PARAM_MISSING_VALUE,
                    parameter.Name, definition.Name));
            }

            return value;
        }
    }
}
