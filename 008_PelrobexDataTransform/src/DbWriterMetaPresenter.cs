/*
 * Builds import metadata from a database's schema. Assigning ConnectorSettings with a new
 * connection string clears the document, opens the database and adds each base table as an import
 * flagged as a table. Setting ImportType afterwards fills that import with one string field per
 * column, or per procedure parameter when the flag is false. When the driver has a dialect, tables
 * also get an auto-identity field. Schema errors are written to trace output and can leave the
 * document partly filled.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;

using Pelrobex.Connectors;
using Pelrobex.Utils.Data.Dialect;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.DTO;
using Pelrobex.Resources;
    
namespace Pelrobex.Data.Transform
{
	public class DbWriterMetaPresenter: ICustomMetaExtender
	{
		/// <summary>
		/// Pseudo-column added to table records when the driver has a dialect. The update command
		/// leaves out fields mapped to it.
		/// </summary>
		public const string AUTO_INSERT_FLD = "SYS.AUTOIDENTITY";
		public const string MAP_TO_FLD = "mapto";
		/// <summary>
		/// Serves both as the GetSchema collection name and as the group given to column fields.
		/// </summary>
		public const string COLUMN_GROUP = "Columns";
		public const string AUTO_INSERT_GROUP = "Auto-Insert";

		/// <summary>
		/// Option key that TryGetImports sets to the text of true on each import it creates.
		/// TryGetColumnsParams reads it to choose between columns and procedure parameters.
		/// </summary>
		const string IS_TABLE_ATTRIB = "IsTable";

		SystemConnectorDTO _system;
		IDatabase _db;
		MetaDataDocument _metaDataDocument;
		DbConnection _connection;
		String _importType;
		string _defaultSchema;

		public DbWriterMetaPresenter()
		{
			_metaDataDocument = new MetaDataDocument();
		}

		public Bitmap ConnectorBitmap
		{
			get
			{
				return new Bitmap(48, 48);
			}
		}

		public SystemConnectorDTO ConnectorSettings
		{
			get { return _system; }

			set
			{
				// Only the first assignment or a changed connection string rebuilds the imports.
				// Assigning the same string again keeps the loaded metadata.
				if(_system == null || _system.ConnectionString != value.ConnectionString)
				{
					// Clear out the imports collection
					_metaDataDocument.Select(imp => imp.Id).ToList().ForEach(impId => _metaDataDocument.Remove(impId));

					_db = DatabaseFactory.OpenDatabase(value.ConnectionString);
					IDialect dialect = DialectFactory.GetDialect(_db.GetDriver);
					// Tables in the dialect's default schema are later listed without a schema.
					// With no dialect, the default schema is empty.
					_defaultSchema = (dialect == null) ? string.Empty : dialect.DefaultSchema;
					
					_connection = _db.Connection as DbConnection;

					TryGetImports();
				
					// _system is stored only after loading. If opening the database throws, the
					// next assignment compares against the old value and tries again.
					_system = value;
				}
			}
		}

		public List<string> CustomFieldAttributes
		{
			// We are not currently permitting custom attributes
			get { return new List<string>(); }
		}

		public List<string> CustomRecordAttributes
		{
			// We are not currently permitting custom attributes
			get { return new List<string>(); }
		}

		public string ImportType
		{
			get { return _importType; }
			set
			{
				// With no open connection the value is dropped, and ImportType keeps its old
				// value.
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
			// A new list holding the document's imports, so changes to the list itself leave the
			// document untouched.
			get { return new List<SystemImport>(_metaDataDocument); }
		}

		public string PrettifiedConnectorName(string language)
		{
			return string.Empty;
		}

		/// <summary>
		/// Decides whether table records get the auto-insert pseudo-field.
		/// </summary>
		bool SupportsDialog
		{
			get { return DialectFactory.GetDialect(_db.GetDriver) != null; }
		}

		/// <summary>
		/// Adds one import per schema row whose TABLE_TYPE is exactly "TABLE". An exception is
		/// traced and stops the scan, but imports already added stay.
		/// </summary>
		void TryGetImports()
		{
			try
			{
				DataTable tables = _connection.GetSchema("Tables");

				string schemaId = _db.TableSchemaIdentifier;
				// When the provider's Tables collection lacks the schema column, every table gets
				// a null schema.
				bool schemaSupported = tables.Columns.Contains(schemaId);

				foreach (DataRow tableInfo in tables.Rows)
				{
					if (tableInfo["TABLE_TYPE"].ToString() != "TABLE") continue;
					string schema = (schemaSupported && !String.IsNullOrEmpty(tableInfo[schemaId].ToString()))
					  ? tableInfo[schemaId].ToString() : null;

					// Example: with default schema "dbo", a table in dbo passes a null schema, the
					// same as an unqualified table.
					schema = (_defaultSchema == schema) ? null : schema;
					string name = new NamespacedTable(schema, tableInfo["TABLE_NAME"].ToString(), _db).DisplayName;
						
					// Id and name are both the display name, and TryGetColumnsParams later looks
					// the import up by that string.
					SystemImport imp = new SystemImport(name, name, eERPUpdateOperation.eUpdateInsert);
					imp.Options.Add(IS_TABLE_ATTRIB, true.ToString());
						
					_metaDataDocument.AddImport(imp);
				}
			}
			catch (Exception ex)
			{ 
				System.Diagnostics.Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// An unknown import name or a schema error is traced rather than thrown, so the ImportType
		/// setter still stores the value afterwards.
		/// </summary>
		void TryGetColumnsParams(string tableProcedure)
		{
			try
			{
				_metaDataDocument[tableProcedure].Remove(tableProcedure, true);
				SystemImport import = _metaDataDocument[tableProcedure];

				if (Convert.ToBoolean(import.Options[IS_TABLE_ATTRIB]))
				{
					AddColumnsFromTable(import, tableProcedure);
				}
				else
				{
					AddParametersFromProcedure(import, tableProcedure);
				}
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex);
			}
		}

		void AddColumnsFromTable(SystemImport import, string tableName)
		{
			// The two null restriction slots are left unfiltered, and the table's namespace and
			// name fill the middle two.
			NamespacedTable table = NamespacedTable.Parse(tableName, _db);
			String[] restrictions = new String[] { null, table.Namespace, table.Table, null };

			DataTable columns = _connection.GetSchema(COLUMN_GROUP, restrictions);
			// The record's id and name are both the table name exactly as passed.
			RecordAttributes record = new RecordAttributes(tableName, string.Empty, tableName);

			foreach (DataRow column in columns.Rows)
			{
				AddFieldToRecord(record, column["COLUMN_NAME"].ToString(), COLUMN_GROUP);
			}

			// The auto-insert field is added last, after every real column.
			if(SupportsDialog)
			{
				AddFieldToRecord(record, AUTO_INSERT_FLD, AUTO_INSERT_GROUP);
			}

			import.Add(record);
		}

		void AddParametersFromProcedure(SystemImport import, string procedure)
		{
			// The procedure name is the only restriction and fills the first slot.
			DataTable parameters = _connection.GetSchema("ProcedureParameters", new string[] { procedure });

			RecordAttributes record = new RecordAttributes(procedure, string.Empty, procedure);

			foreach (DataRow param in parameters.Rows)
			{
				// Parameters get an empty group, unlike table columns.
				AddFieldToRecord(record, param["PARAMETER_NAME"].ToString(), string.Empty);
			}

			import.Add(record);
		}

		void AddFieldToRecord(RecordAttributes recAttrib, string name, string group)
		{
			// Every field is typed as a string, whatever its database type, and uses its name as
			// both id and display text.
			recAttrib.Add(new FieldAttributes(name, name, IntManFieldTypeEnum.eString, group));
		}
	}
}
