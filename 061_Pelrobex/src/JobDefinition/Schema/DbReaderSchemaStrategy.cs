/*
 * Builds a DbSchemaReader for the database reader type. CreateReader first looks up the named
 * connection and swaps it for a resolved one when the connectparamfields property applies. It then
 * opens the database, reads a schema table for the select option text, rejects duplicate column
 * names and maps each column's .NET type to a schema type. For non-flat hierarchies it also runs
 * the select and keeps the on-change column's values as key values. The sample's input transaction
 * and one ObjectLoaderProvider are shared by connection resolution, the schema table and the key
 * query.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Database schema detection: a sample query reads field names and database types; an optional on-change field
    /// column populates key records. The sample is read under the *input* transaction so the query can be parameterised
    /// by job options and fields at runtime. Field names must be unique.
    /// </summary>
    public class DbReaderSchemaStrategy : ReaderSchemaStrategyBase
    {
        /// <summary>
        /// May be null; then HasParameterisedConnection reports false and CreateReader throws
        /// InvalidOperationException before touching any connection.
        /// </summary>
        private readonly IManagedDatabaseConnectionFactory _databaseConnectionFactory;
        /// <summary>
        /// Optional and possibly null; handed to every ObjectLoaderProvider created here.
        /// </summary>
        private readonly ConfigurationServices _configurationServices;

        public DbReaderSchemaStrategy( IManagedDatabaseConnectionFactory databaseConnectionFactory, ConfigurationServices configurationServices = null )
        {
            _databaseConnectionFactory = databaseConnectionFactory;
            _configurationServices = configurationServices;
        }

        public override eInputReaderType ReaderType => eInputReaderType.eDBReader;

        public override bool IsValidSource( TransformDefinition tfmDef )
        {
            return ! string.IsNullOrEmpty( tfmDef.Options.GetProperty( GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT ) );
        }

        /// <summary>
        /// A parameterised connection passes without asking the adapter, because the connection
        /// actually used is only produced later by Resolve from the top record and input
        /// transaction.
        /// </summary>
        public override bool ValidateController( TransformDefinition tfmDef, IOControllerAdapter ioAdapter )
        {
            return HasParameterisedConnection( tfmDef ) || base.ValidateController( tfmDef, ioAdapter );
        }

        private bool HasParameterisedConnection( TransformDefinition tfmDef )
        {
            // An absent or empty property means the connection is not parameterised.
            string connectParamFields = tfmDef.IOController.GetProperty( "connectparamfields" );
            if ( string.IsNullOrEmpty( connectParamFields ) || _databaseConnectionFactory == null )
            {
                return false;
            }

            // Only Pelrobex.Utils.DataException is turned into false here; any other exception
            // from the lookup or the check propagates to the caller.
            try
            {
                string connectionName = tfmDef.IOController.GetProperty( GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR );
                ManagedDatabaseConnection connection = _databaseConnectionFactory.GetDatabaseConnection( connectionName );
                ObjectLoaderProvider loaderProvider = new ObjectLoaderProvider( _configurationServices );
                return DbReaderConnectionResolverProxy.IsParameterised( connection.GetUnwrappedConnectionString(), connectParamFields, loaderProvider );
            }
            catch ( Pelrobex.Utils.DataException )
            {
                return false;
            }
        }

        public override ISchemaReader CreateReader( TransformDefinition tfmDef, SchemaSampleSource sample )
        {
            if ( _databaseConnectionFactory == null )
            {
                throw new InvalidOperationException( "DB schema detection requires a database connection factory: construct the registry via CreateDefault(...)." );
            }

            string connectionName = tfmDef.IOController.GetProperty( GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR );
            ManagedDatabaseConnection connection = _databaseConnectionFactory.GetDatabaseConnection( connectionName );
            ObjectLoaderProvider objectLoaderProvider = new ObjectLoaderProvider( _configurationServices );

            // Null when the sample source was built without a transaction function; it is passed
            // on as null to resolution and both queries.
            Pelrobex.Data.Transform.Transaction inputTransaction = sample.Transaction();
            // Must run before OpenDatabase so the database opened is the resolved connection, not
            // the configured one.
            connection = ResolveParameterisedConnection( tfmDef, connection, inputTransaction, objectLoaderProvider );

            IDatabase database = OpenDatabase( connection );

            string selectSql = tfmDef.Options.GetProperty( GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT );
            // Supplies HierarchyType and OnChangeFieldPosition for the key query below and is also
            // handed to the reader.
            DbReadOptions options = SchemaReadOptionsMapper.DbFromTransform( tfmDef );

            DataTable schemaTable = DbReaderSelectProxy.GetSchemaTable( database, tfmDef.TopRecordDefinition, selectSql, inputTransaction, objectLoaderProvider );
            // Runs before the columns are mapped, so duplicate names stop detection instead of
            // yielding ambiguous fields.
            CheckFieldNamesUnique( schemaTable );

            // Columns keep schema table row order; for example a DataType of "System.Int32" is
            // lowercased to "system.int32" and becomes "integer".
            List<DbColumnSchema> columns = schemaTable.Rows
                .Cast<DataRow>()
                .Select( row => new DbColumnSchema
                {
                    Name = row[ SchemaTableColumn.ColumnName ].ToString(),
                    DataType = TranslateColumnType( row[ SchemaTableColumn.DataType ].ToString().ToLowerInvariant() )
                } )
                .ToList();

            // Stays null for flat hierarchies, and DbSchemaReader then receives null key values.
            List<string> keyValues = null;
            if ( options.HierarchyType != eInputReaderHeirarchyType.eInputReaderHeirarchyFlat )
            {
                // The key query resolves the select text under the same input transaction as the
                // schema table.
                DataTable keyTable = new DataTable();
                // The top record is passed only when an input transaction exists, otherwise null;
                // the data reader is disposed once its rows are loaded into keyTable.
                using ( DbDataReader reader = DbReaderSelectProxy.ExecuteQuery( database, inputTransaction == null ? null : tfmDef.TopRecordDefinition, selectSql, inputTransaction, objectLoaderProvider ) )
                {
                    keyTable.Load( reader );
                }
                // Rows too short for the on-change position are skipped rather than throwing, e.g.
                // position 2 on a row of two items is dropped; DBNull values become empty strings
                // through ToString.
                keyValues = keyTable
                    .Rows
                    .Cast<DataRow>()
                    .Where( row => options.OnChangeFieldPosition < row.ItemArray.Length )
                    .Select( row => row[ options.OnChangeFieldPosition ].ToString() )
                    .ToList();
            }

            return new DbSchemaReader( columns, keyValues, options );
        }

        /// <summary>
        /// Returns the given connection unchanged unless connectparamfields is set and the
        /// unwrapped connection string is parameterised; otherwise Resolve builds a connection name
        /// from the top record and input transaction, and the factory looks that name up.
        /// </summary>
        private ManagedDatabaseConnection ResolveParameterisedConnection( TransformDefinition tfmDef, ManagedDatabaseConnection connection, Pelrobex.Data.Transform.Transaction inputTransaction, ObjectLoaderProvider objectLoaderProvider )
        {
            string connectParamFields = tfmDef.IOController.GetProperty( "connectparamfields" );
            if ( string.IsNullOrEmpty( connectParamFields ) || !DbReaderConnectionResolverProxy.IsParameterised( connection.GetUnwrappedConnectionString(), connectParamFields, objectLoaderProvider ) )
            {
                return connection;
            }

            string resolvedConnectionName = DbReaderConnectionResolverProxy.Resolve( connection.GetUnwrappedConnectionString(), connectParamFields, tfmDef.TopRecordDefinition, inputTransaction, objectLoaderProvider );
            return _databaseConnectionFactory.GetDatabaseConnection( resolvedConnectionName );
        }

        public override void StampRecordAttributes( TransformRecordDefinition recDef, SchemaRecord snapshotRecord )
        {
            // Pins the record length attribute to the detected column count, e.g. five fields
            // write "5".
            recDef.SetAttribute( GlobalResources.XML_ATTR_CSV_READ_RECLEN, snapshotRecord.Fields.Count.ToString() ); // pins the required column count
        }

        public override void StampFieldAttributes( TransformRecordField field, SchemaField snapshotField, SchemaRecord snapshotRecord )
        {
            // Every field gets key id 0; the on-change attribute is written only for a non-empty
            // snapshot value, so otherwise any existing one is left as it was.
            field.SetAttribute( GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0 );
            if ( ! string.IsNullOrEmpty( snapshotField.OnChangeValue ) )
            {
                field.SetAttribute( GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, snapshotField.OnChangeValue );
            }
        }

        /// <summary>
        /// Any failure to open is rethrown as JobDefinitionException whose message is formatted
        /// with a newline and the original exception message.
        /// </summary>
        private static IDatabase OpenDatabase( ManagedDatabaseConnection connection )
        {
            try
            {
                return DatabaseFactory.OpenDatabase( connection );
            }
            catch ( Exception exception )
            {
                throw new JobDefinitionException( string.Format( GlobalResources.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB, Environment.NewLine, exception.Message ) );
            }
        }

        /// <summary>
        /// Collects the names NonDistinctFlatten yields over the rows' ColumnName values; the check
        /// passes only when that list is empty, and the names are joined with commas for the
        /// message.
        /// </summary>
        private static void CheckFieldNamesUnique( DataTable schemaTable )
        {
            List<string> nonUnique = schemaTable.Rows
                .Cast<DataRow>()
                .NonDistinctFlatten( row => row[ SchemaTableColumn.ColumnName ].ToString() )
                .Select( row => row[ SchemaTableColumn.ColumnName ].ToString() )
                .ToList();

            ExceptionExtensions.Check<JobDefinitionException>( nonUnique.Count == 0, GlobalResources.DB_READ_ADAPTER_DUPLICATE_FIELD_NAMES, nonUnique.Join( "," ) );
        }

        /// <summary>
        /// Translates a .NET-reported column type into the Transform schema system types.
        /// </summary>
        private static string TranslateColumnType( string columnType )
        {
            // Expects lowercase input, which CreateReader supplies; anything unmatched, such as
            // "system.string" or "system.guid", falls through to "string".
            switch ( columnType )
            {
                case "system.byte":
                case "system.long":
                case "system.uint":
                case "system.int":
                case "system.int16":
                case "system.int32":
                case "system.int64":
                case "system.uint16":
                case "system.uint32":
                case "system.uint64":
                    return "integer";

                case "system.float":
                case "system.single":
                case "system.double":
                case "system.decimal":
                    return "decimal";

                case "system.datetime":
                    return "date";

                case "system.bool":
                case "system.boolean":
                    return "boolean";

                default:
                    return "string";
            }
        }
    }
}
