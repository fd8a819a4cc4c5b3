/*
 * Supplies design-time metadata for a database connector: the tables that can be imported and, for
 * a chosen import, its columns or procedure parameters. Setting ConnectorSettings with a new
 * connection string clears the metadata document, opens the database, reads the dialect's default
 * schema and lists the tables as imports. Setting ImportType afterwards fills that import with a
 * record whose fields come from the table's columns or the procedure's parameters. Schema read
 * failures go to trace output and leave the document partly filled rather than throwing.
 */
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Data.Dialect;
using Pelrobex.Utils.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Linq;

namespace Pelrobex.Data.Transform.Db
{
    /// <summary>
    /// Informs the UI infrastructure that the selected database connector
    /// has the custom presentation layer meta data provider.
    /// </summary>
    public class DbWriterMetaPresenter : ICustomMetaExtender
    {
        /// <summary>
        /// Pseudo-field added to table records when a dialect is found; the update command skips
        /// fields mapped to it.
        /// </summary>
        public const string AUTO_INSERT_FLD = "SYS.AUTOIDENTITY";
        /// <summary>
        /// Field attribute naming the target column; the parameter setter uses it as the parameter
        /// name and the update builder as the column name.
        /// </summary>
        public const string MAP_TO_FLD = "mapto";
        public const string COLUMN_GROUP = "Columns";
        public const string AUTO_INSERT_GROUP = "Auto-Insert";
        /// <summary>
        /// Stored as the string form of true and read back with Convert.ToBoolean to choose between
        /// columns and procedure parameters.
        /// </summary>
        private const string IS_TABLE_ATTRIB = "IsTable";
        private SystemConnectorDTO _system;
        private IDatabase _db;
        private MetaDataDocument _metaDataDocument;
        private DbConnection _connection;
        private string _importType;
        private string _defaultSchema;
        private IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;

        public DbWriterMetaPresenter(IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
        {
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _metaDataDocument = new MetaDataDocument();
        }

        public Bitmap ConnectorBitmap
        {
            // Returns a new blank 48 x 48 bitmap on every read.
            get { return new Bitmap(48, 48); }
        }

        public SystemConnectorDTO ConnectorSettings
        {
            get { return _system; }
            set
            {
                // if we are reconnecting to the same system then nothing to do, otherwise reset
                // everything and reconnect to database
                if (_system == null || _system.ConnectionString != value.ConnectionString)
                {
                    // when we are reconnecting to a database remove the database tables from the meta data document,
                    // just leave the permitted web service methods and standard imports
                    _metaDataDocument.Select(imp => imp.Id).ToList().ForEach(impId => _metaDataDocument.Remove(impId));
                    
                    // Decrypt the connection string, if we did encrypt it.
                    var decryptedConStr = Encryption.DecryptString(value.ConnectionString, string.Empty);

                    _db = DatabaseFactory.OpenDatabase(_managedDatabaseConnectionFactory.GetDatabaseConnection(decryptedConStr));

                    // Supports Dialog? Then get Schema.
                    var dialect = DialectFactory.GetDialect(_db.GetDriver);
                    // With no dialect the default schema is empty, so no table name has its schema
                    // dropped in TryGetImports.
                    _defaultSchema = dialect == null ? string.Empty : dialect.DefaultSchema;

                    _connection = _db.Connection as DbConnection;
                    TryGetImports();
                    // Settings are stored only after connecting and reading tables, so if opening
                    // throws the old settings stay and the next assignment with the new string
                    // tries again.
                    _system = value;
                }
            }
        }

        public List<string> CustomFieldAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        public List<string> CustomRecordAttributes
        {
            get
            {
                return new List<string>();
            }
        }

        public string ImportType
        {
            get
            {
                return _importType;
            }
            set
            {
                // Before any connection exists, the assigned value is discarded and ImportType
                // keeps its old value.
                if (_connection != null)
                {
                    TryGetColumnsParams(value);
                    _importType = value;
                }
            }
        }

        public MetaDataDocument MetaDataDocument
        {
            get { return _metaDataDocument; }
        }

        public List<SystemImport> PermittedImports
        {
            // A new list is copied from the document on each read.
            get { return new List<SystemImport>(_metaDataDocument); }
        }

        public string PrettifiedConnectorName(string language)
        {
            return string.Empty;
        }

        private bool SupportsDialog => DialectFactory.GetDialect(_db.GetDriver) != null;

        private void TryGetImports()
        {
            try
            {
                DataTable tables = _connection.GetSchema("Tables");
                string schemaIdentifier = _db.TableSchemaIdentifier;
                bool hasSchemaIdentifier = tables.Columns.Contains(schemaIdentifier);

                foreach (DataRow row in tables.Rows)
                {
                    // Only base tables become imports; views and other table types are skipped.
                    if (row["TABLE_TYPE"].ToString() != "TABLE")
                    {
                        continue;
                    }

                    // The schema is null when the provider returns no schema column or the row's
                    // value is empty.
                    string schema = hasSchemaIdentifier && !string.IsNullOrEmpty(row[schemaIdentifier].ToString()) ? row[schemaIdentifier].ToString() : null;
                   
                    // Example: default schema "dbo" and row schema "dbo" give null, so the display
                    // name is just the table; a row schema "sales" keeps its prefix.
                    schema = _defaultSchema == schema ? null : schema;
                   
                    string t = new NamespacedTable(schema, row["TABLE_NAME"].ToString(), _db).DisplayName;
                    
                    // The display name serves as both id and name, with update-insert as the
                    // import's operation.
                    var impOption = new SystemImport(t, t, eERPUpdateOperation.eUpdateInsert);
                    impOption.Options.Add(IS_TABLE_ATTRIB, true.ToString());
                    _metaDataDocument.AddImport(impOption);
                }
                return;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return;
            }
        }

        private void TryGetColumnsParams(string tableProcedure)
        {
            try
            {
                // The record named after the selected import is removed from it before a new one
                // is built below.
                _metaDataDocument[tableProcedure].Remove(tableProcedure, true);
                SystemImport impOption = _metaDataDocument[tableProcedure];
                // Any failure in this lookup or the schema reads below is caught and written to
                // trace.
                if (Convert.ToBoolean(impOption.Options[IS_TABLE_ATTRIB]))
                {
                    AddColumnsFromTable(impOption, tableProcedure);
                }
                else
                {
                    AddParametersFromProcedure(impOption, tableProcedure);
                }
                return;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                return;
            }
        }

        private void AddColumnsFromTable(SystemImport import, string tableName)
        {
            // The display name is parsed back into namespace and table so they can serve as schema
            // restrictions.
            NamespacedTable namespacedTable = NamespacedTable.Parse(tableName, _db);
            int delimIndex = tableName.IndexOf(_db.SchemaSeparator);
            // Four restriction values: the first and last are left null, the second is the
            // namespace and the third the table, in the provider's restriction order.
            DataTable columns = _connection.GetSchema(COLUMN_GROUP, new[] { null, namespacedTable.Namespace, namespacedTable.Table, null });
            RecordAttributes recAttrib = new RecordAttributes(tableName, string.Empty, tableName);

            foreach (DataRow row in columns.Rows)
            {
                AddFieldToRecord(recAttrib, row["COLUMN_NAME"].ToString(), COLUMN_GROUP);
            }

            if (SupportsDialog)
            {
                // The auto-insert pseudo-field is added in its own group after the real columns.
                AddFieldToRecord(recAttrib, AUTO_INSERT_FLD, AUTO_INSERT_GROUP);
            }

            import.Add(recAttrib);
        }

        private void AddParametersFromProcedure(SystemImport import, string procedure)
        {
            // Only the first restriction is set, to the procedure name as selected.
            DataTable parameters = _connection.GetSchema("ProcedureParameters", new[] { procedure, });
            RecordAttributes recAttrib = new RecordAttributes(procedure, string.Empty, procedure);

            foreach (DataRow row in parameters.Rows)
            {
                AddFieldToRecord(recAttrib, row["PARAMETER_NAME"].ToString(), string.Empty);
            }

            import.Add(recAttrib);
        }

        private void AddFieldToRecord(RecordAttributes recAttrib, string name, string group)
        {
            // Every field is typed as string and uses its name as both id and display name.
            recAttrib.Add(new FieldAttributes(name, name, IntManFieldTypeEnum.eString, group));
        }
    }
}
