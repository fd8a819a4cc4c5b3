/*
 * Runs database select queries through a reader type loaded by name from another assembly via
 * reflection, so this code needs no compile-time reference to that type. The constructor and the
 * two methods are looked up once and kept in static fields. Each public call constructs a fresh
 * instance with the database, the sql and an optional record definition, then invokes
 * GetSchemaTable or ExecuteQuery with the transaction. Exceptions thrown inside the invoked method
 * are rethrown unwrapped, while failures during construction become an InvalidOperationException.
 */
using System;
using System.Data.Common;
using System.Data;
using Pelrobex.Utils.Data;
using Pelrobex.Log;
using Pelrobex.Utils.Reflection;
using System.Reflection;

namespace Pelrobex.JobDefinition
{
    internal class DbReaderSelectProxy
    {
        private const string RDR_SELECT_TYPE_NAME = "Pelrobex.Data.Transform.Db.DbReaderSelectCommand";
        private const string RDR_SELECT_ASSEM_NAME = "Pelrobex.Data.Transform";

        private const string RDR_SELECT_GET_SCHEMA_METHOD_NAME = "GetSchemaTable";
        private const string RDR_SELECT_EXECUTE_QUERY_METHOD_NAME = "ExecuteQuery";

        /// <summary>
        /// These are set together by CacheMethods; a null constructor means nothing has been looked
        /// up yet.
        /// </summary>
        private static ConstructorInfo _constructorInfoObj;
        private static MethodInfo _getSchemaMethod;
        private static MethodInfo _executeQueryMethod;

        public static DataTable GetSchemaTable(IDatabase db, TransformRecordDefinition recDef, string sql, Pelrobex.Data.Transform.Transaction transaction, ObjectLoaderProvider objectLoaderProvider)
        {
            CacheMethods(objectLoaderProvider);
            try
            {
                // The record definition is passed for parameterising only when a transaction is
                // given; without one, the reader gets null.
                TransformRecordDefinition parmRecDef = transaction == null ? null : recDef;
                object rdrSelect = ConstructDbSelectReader(db, sql, parmRecDef);
                return (DataTable)_getSchemaMethod.Invoke(rdrSelect, new object[] { transaction });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
        public static DbDataReader ExecuteQuery(IDatabase db, TransformRecordDefinition recDef, string sql, Pelrobex.Data.Transform.Transaction transaction, ObjectLoaderProvider objectLoaderProvider)
        {
            CacheMethods(objectLoaderProvider);
            try
            {
                // Unlike GetSchemaTable, this always passes the record definition.
                object rdrSelect = ConstructDbSelectReader(db, sql, recDef);
                return (DbDataReader)_executeQueryMethod.Invoke(rdrSelect, new object[] { transaction });
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
        private static object ConstructDbSelectReader(IDatabase db, string sql, TransformRecordDefinition parameteriseRecordDefinition)
        {
            try
            {
                DbTraceWriter dbTraceWriter = new DbTraceWriter(new NullTracerSlim());
                // The argument order must match paramTypes in CacheMethods: database, trace
                // writer, record definition, sql, then an integer.
                return _constructorInfoObj.Invoke(new object[] { db, dbTraceWriter, parameteriseRecordDefinition, sql, 10 });
            }
            catch (System.Exception exc)
            {
                // Any construction failure is reported with the type name, this class name and the
                // original message.
                throw new System.InvalidOperationException(
                    string.Format
                    (
                        JobDefinitionRsrc.DB_SELECT_PROXY_READ_SELECT_EX,
                        RDR_SELECT_TYPE_NAME,
                        $"{nameof(DbReaderSelectProxy)}",
                        System.Environment.NewLine,
                        exc.Message
                    ));
            }
        }
        private static void CacheMethods(ObjectLoaderProvider objectLoaderProvider)
        {
            // The lookup happens only on the first call; later calls reuse the cached members
            // whatever loader provider they pass.
            if (_constructorInfoObj == null)
            {
                // The assembly is loaded into the default load context before the type is resolved
                // by its full name.
                var type = objectLoaderProvider.LoadAssemblyDefaultContext(RDR_SELECT_ASSEM_NAME).GetType(RDR_SELECT_TYPE_NAME);
                Type[] paramTypes = new Type[] { typeof(IDatabase), typeof(DbTraceWriter), typeof(TransformRecordDefinition), typeof(string), typeof(int) };
                _constructorInfoObj = type.GetConstructor(paramTypes);
                _getSchemaMethod = type.GetMethod(RDR_SELECT_GET_SCHEMA_METHOD_NAME, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                _executeQueryMethod = type.GetMethod(RDR_SELECT_EXECUTE_QUERY_METHOD_NAME, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
            }
        }
    }
}
