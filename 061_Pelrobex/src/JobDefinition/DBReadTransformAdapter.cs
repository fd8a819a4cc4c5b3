/*
 * Builds the record definitions of a database-read transform from the columns of a configured
 * select statement, and answers the attribute and field-map questions asked of a table adapter.
 * The constructor decrypts the IO controller's connection string once and keeps the resulting
 * managed connection, which every schema read, dataset load and connection test then uses.
 * GetSchema turns the query's result schema into column names and types for
 * CreateFieldsInRecordDefinition. That method builds either one flat record or one record per
 * distinct on-change value found by LoadDataset. In a sub-transform it also appends the parent's
 * fields to each record, prefixed with the parent transform id when WillParentCauseFieldNameClash
 * reports a clash.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.TransactionProvider;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Serves two roles: the table-adapter contract used when editing field maps, and the
    /// read-initiator contract used to create or refresh record definitions from the live query.
    /// </summary>
    internal class DBReadTransformAdapter : ReaderTransformAdapter, ITransformTableAdapter, IReadInitiator
    {
        public IOControllerType[] SupportedIOControllers { get; } = {IOControllerType.eDBController};

        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles { get; } = new List<eInputReaderHeirarchyType>
            {
                eInputReaderHeirarchyType.eInputReaderHeirarchyFlat,
                eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit,
            };

        /// <summary>
        /// Added as the Connect Timeout entry, but only when ConnectionString() sees an ODBC
        /// connection string.
        /// </summary>
        private const int DATABASE_CONNECT_TIMEOUT = 10;

        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly IInputTransactionProvider _transactionProvider;
        /// <summary>
        /// OpenConnection and IsValidReadController both use this instance rather than re-reading
        /// the controller property.
        /// </summary>
        private readonly ManagedDatabaseConnection _managedDatabaseConnection;

        /// <summary>
        /// One column of the query's result schema: its name and the field type chosen by
        /// TranslateColumnType.
        /// </summary>
        private class ColumnModel
        {
            public string ColumnName { get; set; }
            public IntManFieldTypeEnum ColumnType { get; set; }
        }

        public DBReadTransformAdapter(TransformDefinition transformDefinition, TableAdapterFactory tableAdapterFactory, IInputTransactionProvider transactionProvider, LoadIOControllerAdapter loadControllerAdapter, IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory, ConfigurationServices configurationServices)
            : base(transformDefinition, loadControllerAdapter)
        {
            _tableAdapterFactory = tableAdapterFactory;
            _transactionProvider = transactionProvider;

            _configurationServices = configurationServices;
            // Get connection string directly from ioController
            var connStr = Encryption.DecryptString(TransformDefinition.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);
            // The factory maps the decrypted string to the connection shared by schema reads,
            // dataset loads and validity checks.
            _managedDatabaseConnection = managedDatabaseConnectionFactory.GetDatabaseConnection(connStr);
        }

        private ConfigurationServices _configurationServices;

        /// <summary>
        /// No per-field setup is done here; fields receive their attributes in
        /// CreateFieldsInRecordDefinition instead.
        /// </summary>
        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {

        }

        /// <summary>
        /// Decides which attribute values are stored. A key id must parse as a non-zero int, so "0"
        /// or "abc" fail. An on-change value must be non-empty. The import flag is always rejected,
        /// and anything else passes. value must not be null, since ToString is called on it.
        /// </summary>
        public bool IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                var result = int.TryParse(value.ToString(), out int intVal);
                return result && intVal != 0;
            }

            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)
            {
                return value.ToString() != string.Empty;
            }
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                // The import flag is reported invalid here, although
                // CreateFieldsInRecordDefinition sets it directly without asking.
                return false;
            }

            return true;
        }

        public List<string> GetDefaultAttributes()
        {
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE, GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID };
        }

        public List<string> GetFieldMapFields()
        {
            // GetDefaultAttributes returns a new list on every call, so adding to it here leaves
            // later default lists unchanged.
            var attribs = GetDefaultAttributes();
            attribs.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
            attribs.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            return attribs;
        }

        public object CastAttributeToType(string field, object value)
        {
            return null;
        }

        /// <summary>
        /// Turns the hierarchy key id into an int: "12" becomes 12, and null or unparseable values
        /// become 0. All other attributes pass through unchanged.
        /// </summary>
        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            if (field == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                if (value != null && int.TryParse(value.ToString(), out int intVal))
                {
                    return intVal;
                }
                return 0;
            }
            return value;
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        public bool RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        public bool SupportsRenamableFields(string recordId)
        {
            return false;
        }

        public bool SupportsSelectableFields(string recordId)
        {
            return true;
        }

        public bool SupportsRenamableRecords()
        {
            return false;
        }

        /// <summary>
        /// Ignores both arguments. It builds a disconnected flat record from the current query
        /// schema, not one created through CreateTransformRecord, and returns it for callers to
        /// iterate.
        /// </summary>
        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            return CreateFlatRecordDefinition(true);
        }

        public List<string> InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        /// <summary>
        /// After the base deletion, the record's stored column count is lowered by one to match the
        /// remaining fields, so a count of 5 becomes 4. Records without that attribute are left
        /// alone.
        /// </summary>
        public override void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.DeleteField(revision, revisionPropagateList);

            var recDef = TransformDefinition.RecordDefById(revision.RecordId);
            if (recDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN))
            {
                var recordLen = Convert.ToInt32(recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN)) - 1;
                recDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, recordLen);
            }
        }

        #region IReadInitiator

        public TransformRecordFieldSort FieldSort => throw new NotSupportedException();
        public bool IsSortable { get; }

        /// <summary>
        /// Names are returned only when both a connection string and select text exist. They are
        /// the query's columns followed by the parent transform's field names, and Union removes
        /// any repeats.
        /// </summary>
        List<string> IReadInitiator.FieldNames()
        {
            var connectionString = ConnectionString();
            var sql = TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);
            if (!string.IsNullOrEmpty(connectionString) && !string.IsNullOrEmpty(sql))
            {
                return GetSchema().Select(column => column.ColumnName).Union(ParentFields.Select(fldDef => fldDef.Name)).ToList();
            }
            return new List<string>();
        }

        /// <summary>
        /// Three conditions must all hold: select text is configured, the IO controller adapter
        /// accepts the controller, and a trial connection succeeds. Because &amp;&amp; stops at the
        /// first failure, the connection is tried only after the other two checks pass.
        /// </summary>
        bool IReadInitiator.IsValidReadController()
        {
            return
                !string.IsNullOrEmpty(TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT)) &&
                GetIOControllerAdapter().IsValidController() &&
                (DatabaseFactory.GetDatabase(_managedDatabaseConnection).TryConnectDatabase(_managedDatabaseConnection.GetUnwrappedConnectionString()));
        }

        /// <summary>
        /// For hierarchical datasets only, it runs the full query and returns the distinct, trimmed
        /// values of the on-change column in first-seen order. Flat datasets get an empty list and
        /// no query is run.
        /// </summary>
        List<string> IReadInitiator.OnChangeFieldValues()
        {
            var onChangeFldPos = OnChangeFieldPosition;
            // The option holds an integer, and any non-zero value counts as hierarchical.
            var isHierarchical = Convert.ToBoolean(Convert.ToInt32(TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)));

            if (!isHierarchical)
            {
                return new List<string>();
            }

            // Each distinct value later becomes its own record. More than 250 of them raises
            // JobDefinitionException with the key-detection message.
            var onChangeVals = LoadDataset()
                .Rows
                .Cast<DataRow>()
                .Select(row => row[onChangeFldPos].ToString().Trim())
                .Distinct()
                .ToList();

            (onChangeVals.Count <= 250).Check<JobDefinitionException>(GlobalResources.TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED);

            return onChangeVals;
        }

        /// <summary>
        /// The flat style creates a single record. Otherwise one record is created per on-change
        /// value, and only the first is marked top. isTop decides whether a sub-transform's
        /// existing top record is reused, so the order of the values matters.
        /// </summary>
        void IReadInitiator.InitialiseTransformRecords()
        {
            if (IsFlatDataset)
            {
                CreateFlatRecordDefinition(false);
            }
            else
            {
                var isTop = true;
                foreach (var onChangeVal in ((IReadInitiator)this).OnChangeFieldValues())
                {
                    CreateHierarchicalRecordDefinition(onChangeVal, onChangeVal, false, isTop);
                    isTop = false;
                }
            }
        }

        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(bool createDisconnected)
        {
            return CreateFlatRecordDefinition(createDisconnected);
        }

        /// <summary>
        /// An empty override makes the on-change value the record id. The record is top when its
        /// value equals the first value from a fresh run of the query: with values ["H","D"], "H"
        /// is top and "D" is not.
        /// </summary>
        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride, bool createDisconnected)
        {
            recordIdOverride = String.IsNullOrEmpty(recordIdOverride) ? onChangeFieldValue : recordIdOverride;

            var firstOnChange = ((IReadInitiator)this).OnChangeFieldValues().FirstOrDefault();

            var isTop = firstOnChange == onChangeFieldValue;

            return CreateHierarchicalRecordDefinition(recordIdOverride, onChangeFieldValue, createDisconnected, isTop);
        }

        RevisionList IReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            return ReaderDifferenceDetector.StructuralDifferences(oldHeirarchyType, _tableAdapterFactory, this, TransformDefinition);
        }

        /// <summary>
        /// Compares a newly generated definition with the stored one by field name. Fields only in
        /// the new one become NewField revisions, and fields only in the old one become DeleteField
        /// revisions with a not-found message. Finally the stored column count is set to the new
        /// definition's field count.
        /// </summary>
        void IReadInitiator.RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            var addDiffs = newDefinition
                .Where(fldDef => !existingDefinition.HasField(fldDef.Name))
                .Select(fldDef => new RecordRevision(fldDef.Name, String.Empty, RevisionType.NewField) { RecordId = existingDefinition.RecordId });
            revisionList.AddRange(addDiffs);

            // In a sub-transform, fields present in the parent's top record are not marked for
            // deletion just because the query no longer returns them.
            var isSubTransform = TransformDefinition?.ParentTransform?.TopRecordDefinition != null;
            if (isSubTransform)
            {
                var parentTopRecDef = TransformDefinition.ParentTransform.TopRecordDefinition;

                var deleteDiffs = existingDefinition
                    .Where(fldDef => !parentTopRecDef.HasField(fldDef.Name))
                    .Where(fldDef => !newDefinition.HasField(fldDef.Name))
                    .Select(fldDef => new RecordRevision(fldDef.Name, String.Empty, RevisionType.DeleteField)
                    {
                        RecordId = existingDefinition.RecordId,
                        Message = String.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldDef.Name)
                    });
                revisionList.AddRange(deleteDiffs);
            }
            else
            {
                var deleteDiffs = existingDefinition
                        .Where(fldDef => !newDefinition.HasField(fldDef.Name))
                        .Select(fldDef => new RecordRevision(fldDef.Name, String.Empty, RevisionType.DeleteField)
                        {
                            RecordId = existingDefinition.RecordId,
                            Message = String.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldDef.Name)
                        });
                revisionList.AddRange(deleteDiffs);
            }

            existingDefinition.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, newDefinition.FieldCount());
        }

        #endregion IReadInitiator

        #region Private

        /// <summary>
        /// The id is made unique from the default flat record id. -1 means no column is the
        /// on-change field, and a flat record is always top.
        /// </summary>
        private TransformRecordDefinition CreateFlatRecordDefinition(bool createDisconnected)
        {
            var recordId = TransformDefinition.GenerateUniqueRecordId(DEFAULT_FLAT_DS_RECORD_ID);
            return CreateFieldsInRecordDefinition(recordId, GetSchema(), -1, string.Empty, createDisconnected, true);
        }

        /// <summary>
        /// Passes the configured on-change column, so only that field receives onChangeVal.
        /// </summary>
        private TransformRecordDefinition CreateHierarchicalRecordDefinition(string recordId, string onChangeVal, bool createDisconnected, bool isTop)
        {
            return CreateFieldsInRecordDefinition(recordId, GetSchema(), OnChangeFieldPosition, onChangeVal, createDisconnected, isTop);
        }

        /// <summary>
        /// Builds one field per schema column and then, in a sub-transform, adds the parent fields
        /// the record lacks. A duplicate recordId throws before anything is created. With
        /// createDisconnected a standalone record is built. Otherwise a sub-transform reuses its
        /// top record when the parent already has records and isTop is set, and in every other case
        /// a new record is created.
        /// </summary>
        private TransformRecordDefinition CreateFieldsInRecordDefinition(string recordId, List<ColumnModel> fields, int onChangeFld, string onChangeVal, bool createDisconnected, bool isTop)
        {
            if (TransformDefinition.HasRecord(recordId))
            {
                throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
            }

            TransformRecordDefinition tfmRecordDef = null;

            var isSubTransform = (TransformDefinition.ParentTransform != null);

            // Clash detection looks only at the column names, before any field exists. A clash
            // triggers both the rename in the top record and the prefix on the parent fields added
            // below.
            var willCauseClash = isSubTransform && WillParentCauseFieldNameClash(fields.Select(i => i.ColumnName).ToList());

            if (createDisconnected)
            {
                tfmRecordDef = new TransformRecordDefinition(TransformDefinition.JobDefinition.XmlHelper, TransformDefinition);
                tfmRecordDef.HashCode = TransformDefinition.JobDefinition.GenerateHash();
                tfmRecordDef.SetRecordId(recordId);
            }
            else if (TransformDefinition.ParentTransform != null && (TransformDefinition.ParentTransform.TransformRecordCount() > 0) && isTop)
            {
                tfmRecordDef = TransformDefinition.TopRecordDefinition;
            }
            else
            {
                tfmRecordDef = TransformDefinition.CreateTransformRecord(recordId);
            }

            if (isSubTransform && willCauseClash)
            {
                // The rename always targets the top record, whichever record is being built.
                RenameFieldsFromParent(_tableAdapterFactory, this, TransformDefinition.TopRecordDefinition);
            }

            var colCount = fields.Count;

            // The record length counts the query columns only; parent fields added later are not
            // included.
            tfmRecordDef.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, colCount.ToString());
            for (var i = 0; i < colCount; ++i)
            {
                var flddef = fields[i];
                var fld = tfmRecordDef.CreateField(flddef.ColumnName);
                fld.Type = flddef.ColumnType;
                var onChangeFldVal = string.Empty;
                // onChangeFld is -1 for flat records, so no field matches. Each field then gets an
                // empty value, which IsValidAttribute rejects, and the attribute stays unset. At
                // position 2, only the third column is tagged.
                if (onChangeFld == i)
                {
                    onChangeFldVal = onChangeVal;
                }
                fld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                // Key id 0 would fail IsValidAttribute, so it is set directly on every column.
                fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0);
                if (((ITransformTableAdapter)this).IsValidAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, onChangeFldVal))
                {
                    fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, onChangeFldVal);
                }
            }

            if (isSubTransform)
            {
                // For example, parent transform id P and parent field Code give P_Code when a
                // clash was detected, and plain Code otherwise.
                var parentPrefix = willCauseClash ? TransformDefinition.ParentTransform?.TransformId + "_" : string.Empty;

                foreach (var parentFld in ParentFields)
                {
                    // Parent fields are matched by hash, so a parent field already present under
                    // another name is not added twice.
                    if (tfmRecordDef.FieldByHash(parentFld.HashCode) == null)
                    {
                        var fldName = parentPrefix + parentFld.Name;

                        // Disconnected records skip unique-name generation and use the name
                        // unaltered.
                        if (!createDisconnected)
                        {
                            fldName = tfmRecordDef.GenerateUniqueFieldName(fldName);
                        }

                        var newFld = tfmRecordDef.CreateField(fldName, parentFld.HashCode);
                        // The unprefixed parent name is stored as the import name. The type is set
                        // to string whatever the parent field's type is.
                        newFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, parentFld.Name);
                        newFld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                        newFld.Type = IntManFieldTypeEnum.eString;
                    }
                }
            }

            return tfmRecordDef;
        }

        /// <summary>
        /// Converts the 1-based option to a 0-based column index: "3" gives 2. Missing,
        /// unparseable, "0" or negative values all give 0, the first column.
        /// </summary>
        private int OnChangeFieldPosition
        {
            get
            {
                var val = TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);
                int resultInt = 0;
                if (int.TryParse(val, out resultInt))
                {
                    resultInt -= 1;
                }

                if (resultInt < 0)
                {
                    return 0;
                }
                return resultInt;
            }
        }

        protected bool IsFlatDataset => HierarchyStyle == eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

        protected eInputReaderHeirarchyType HierarchyStyle => TransformDefinition.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);

        /// <summary>
        /// Runs the full select, buffers every row in memory and then rejects duplicate column
        /// names. OnChangeFieldValues reads columns from this table by index.
        /// </summary>
        private DataTable LoadDataset()
        {
            // The query resolves the select text under the input transaction, as GetSchema does.
            var dt = new DataTable();
            var tran = _transactionProvider.GetTransaction();
            // The top record definition is passed only when an input transaction exists; otherwise
            // null is passed.
            using (var reader = DbReaderSelectProxy.ExecuteQuery(OpenConnection(), tran == null ? null : TransformDefinition.TopRecordDefinition, Sql, tran, new ObjectLoaderProvider(_configurationServices)))
            {
                dt.Load(reader);
            }
            // The schema is taken from the loaded table because the reader has already been
            // disposed.
            CheckFieldNamesUnique(dt.CreateDataReader().GetSchemaTable());
            return dt;
        }

        /// <summary>
        /// Returns no columns when the connection string or select text is missing, so records
        /// built from it get no query fields. Otherwise only the result schema is read, and each
        /// column's .NET type name is lower-cased before TranslateColumnType maps it.
        /// </summary>
        private List<ColumnModel> GetSchema()
        {
            if (!IsInitialised())
            {
                return new List<ColumnModel>();
            }
            var db = OpenConnection();
            var tran = _transactionProvider.GetTransaction();
            var schema = DbReaderSelectProxy.GetSchemaTable(db, TransformDefinition.TopRecordDefinition, Sql, tran, new ObjectLoaderProvider(_configurationServices));
            CheckFieldNamesUnique(schema);
            return schema.Rows.Cast<DataRow>()
                .Select(row => new ColumnModel()
                {
                    ColumnName = row[SchemaTableColumn.ColumnName].ToString(),
                    ColumnType = TranslateColumnType(row[SchemaTableColumn.DataType].ToString().ToLowerInvariant())
                })
                .ToList();
        }

        /// <summary>
        /// Gathers the repeated column names and throws JobDefinitionException listing them joined
        /// by commas; unique names pass silently.
        /// </summary>
        private void CheckFieldNamesUnique(DataTable dt)
        {
            var duplicateFieldNames = dt.Rows.Cast<DataRow>()
                .NonDistinctFlatten(row => row[SchemaTableColumn.ColumnName].ToString())
                .Select(row => row[SchemaTableColumn.ColumnName].ToString())
                .ToList();

            (duplicateFieldNames.Count == 0).Check<JobDefinitionException>(GlobalResources.DB_READ_ADAPTER_DUPLICATE_FIELD_NAMES, duplicateFieldNames.Join(","));
        }

        /// <summary>
        /// Any failure to open the database is rethrown as JobDefinitionException carrying only the
        /// original message text, not the inner exception.
        /// </summary>
        private IDatabase OpenConnection()
        {
            try
            {
                return DatabaseFactory.OpenDatabase(_managedDatabaseConnection);
            }
            catch (Exception e)
            {
                throw new JobDefinitionException(String.Format(GlobalResources.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB, Environment.NewLine, e.Message));
            }
        }

        /// <summary>
        /// Matches lower-cased type names such as "system.int32". Integer types map to long int,
        /// floating and decimal types to decimal, and anything unrecognised, such as "system.guid",
        /// falls back to string.
        /// </summary>
        private IntManFieldTypeEnum TranslateColumnType(string columnType)
        {
            switch (columnType)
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
                    return IntManFieldTypeEnum.eLongInt;
                case "system.float":
                case "system.single":
                case "system.double":
                case "system.decimal":
                    return IntManFieldTypeEnum.eDecimal;
                case "system.datetime":
                    return IntManFieldTypeEnum.eDate;
                case "system.bool":
                case "system.boolean":
                    return IntManFieldTypeEnum.eBoolean;
                default:
                    return IntManFieldTypeEnum.eString;
            }
        }

        /// <summary>
        /// Ready only when both a connection string and select text are present.
        /// </summary>
        private bool IsInitialised()
        {
            return (!string.IsNullOrEmpty(ConnectionString()) && !string.IsNullOrEmpty(Sql));
        }

        private string Sql => TransformDefinition.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

        /// <summary>
        /// Returns the managed connection's unwrapped string. For ODBC strings the builder adds a
        /// Connect Timeout entry and rebuilds the string.
        /// </summary>
        private string ConnectionString()
        {
            var connStr = Encryption.DecryptString(TransformDefinition.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR), string.Empty);
            connStr = _managedDatabaseConnection.GetUnwrappedConnectionString();
            if (PelrobexDatabaseUtilities.DetermineConnectionStringType(connStr) == ConnectionStringType.ODBC)
            {
                var builder = new System.Data.Odbc.OdbcConnectionStringBuilder(connStr)
                {
                    {"Connect Timeout", DATABASE_CONNECT_TIMEOUT}
                };
                return builder.ToString();
            }
            return connStr;
        }

        #endregion Private
    }
}
