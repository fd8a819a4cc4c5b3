/*
 * Reads a database query as the input of a transform: it runs the configured select statement to
 * learn the column names and builds record definitions with one string field per column. For a
 * hierarchical dataset it reads the whole result and builds one record per distinct value of the
 * on-change column, named after that value; otherwise it builds one record with a random id. The
 * field-mapper members state which attributes exist and which can be edited, and
 * RecordDifferenceList compares old and new records by field name. InitialiseTransform must run
 * before the read members, since they all work through _tfmDef, and _loadedDataSet holds whichever
 * query ran last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Xml.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition {
    #region SDataReadTransformAdapter
    public class SDataReadTransformAdapter : IOControllerAdapter, ITransformTableAdapter, IReadInitiator {

        #region Fields

        /// <summary>
        /// Connect timeout given only to the ODBC attempt in OpenConnection.
        /// </summary>
        private const int DATABASE_CONNECT_TIMEOUT = 10; // seconds - default is 15secs

        /// <summary>
        /// Set only by InitialiseTransform and kept apart from the definition handed to the base
        /// constructor; members that read it fail with NullReferenceException until it is set.
        /// </summary>
        private TransformDefinition _tfmDef;
        /// <summary>
        /// Created on the first load, then reset and refilled by each LoadDataset; after FieldNames
        /// it holds at most one row, and after OnChangeFieldValues it holds the full result.
        /// </summary>
        private DataTable _loadedDataSet;

        #endregion Fields

        #region Constructor

        public SDataReadTransformAdapter(TransformDefinition tfmDef, PropertyHelper controller) : base(tfmDef, controller) {
        }

        #endregion

        #region ITransformTableAdapter Members

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform) {
            // Don't do anything thus far, means no record definitions are allowed to have code executed on initialisation
        }

        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefinition) {
            _tfmDef = transformDefinition;
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value) {

            // A hierarchy key id is valid only as a non-zero integer, so 3 passes while 0 or abc
            // fail. An on-change value must be non-empty, the import flag is never editable, and
            // any other attribute is accepted.
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                int key;
                return (int.TryParse(value.ToString(), out key) && key != 0);
            }
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE) {
                return value.ToString() != string.Empty;
            }
            if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD) {
                return false;   //Can not edit - always imported
            }

            return true;
        }

        // These attributes appear in the field mapper
        List<string> ITransformTableAdapter.GetDefaultAttributes() {
            // A new list is built on every call, so GetFieldMapFields can append to it without
            // changing later results.
            return new List<string>(new string[]{
					GlobalResources.XML_GENERIC_HASHCODE_ID, 
					GlobalResources.XML_ATTR_FLD_NAME, 
					GlobalResources.XML_ATTR_FLD_TYPE, 
					GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID
			});
        }

        // These attributes appear in the field map xml
        List<string> ITransformTableAdapter.GetFieldMapFields() {
            // The field map stores the four defaults plus the on-change value and the import flag,
            // six attributes in all.
            List<string> fieldMapFields = (this as ITransformTableAdapter).GetDefaultAttributes();
            fieldMapFields.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
            fieldMapFields.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            return fieldMapFields;
        }

        /// <summary>
        /// Cast an attribute from string to type specific to adapter
        /// </summary>
        /// <param name="field"></param>
        /// <param name="value"></param>
        /// <returns>typed value (null if attribute is not valid)</returns>
        object ITransformTableAdapter.CastAttributeToType(string field, object value) {
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld) {
            // Key ids are coerced to int, with null or non-numeric input giving 0, so 12 stays 12
            // and x becomes 0; every other attribute passes through unchanged.
            if (field == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID) {
                int intValue;
                if ((value != null) && (int.TryParse(value.ToString(), out intValue))) {
                    return intValue;
                }
                else {
                    return 0;
                }
            }
            else {
                return value;
            }
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record) {
            return value;
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId) {
            return true;
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId) {
            // Always one output record hash code for each input with no overlaps
            return new List<string>(new string[] { inputRecordId });
        }

        /// <summary>
        /// Fields keep their column names and cannot be renamed but may be selected for import;
        /// records cannot be renamed either.
        /// </summary>
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId) {
            return false;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId) {
            return true;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords() {
            return false;
        }

        /// <summary>
        /// Draws random 8-character ids until the given definition has no record with that id. It
        /// then returns the fields of a new record built from the current column names, with no
        /// on-change field. FieldNames runs the query to get those names.
        /// </summary>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId) {
            // Create a field for each of our fields
            string newRecordId = string.Empty;
            do {
                newRecordId = RandomUtils.RandomString(8, true);
            } while (transformDefintion.HasRecord(newRecordId));
            return CreateFieldsInRecordDefinition(newRecordId, (this as IReadInitiator).FieldNames(), -1, string.Empty);
        }

        /// <summary>
        /// Input fields are matched on their name attribute alone.
        /// </summary>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes() {
            return new List<string>(new string[] { GlobalResources.XML_ATTR_FLD_NAME });
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId) {
            return true;
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, Revisioning.RevisionList revisionPropagateList) {
            // Not currently supported
            throw new NotSupportedException();
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision) {
            // Not currently supported
            throw new NotSupportedException();
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId) {
            // Not currently supported
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision) {
            // Not currently supported
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, Revisioning.RevisionList revisionPropagateList) {
            // Not currently supported
            throw new NotSupportedException();
        }

        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision) {
            // Need to alter record length to keep in sync

            TransformRecordDefinition recordDef = _tfmDef.RecordDefById(revision.RecordId);

            // Only records that carry a record length attribute are adjusted, one step per deleted
            // field, so 5 becomes 4; the revision's record id must exist in _tfmDef.
            if (recordDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN)) {
                int currentRecordLength = Convert.ToInt32(recordDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN));
                currentRecordLength--;
                recordDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, currentRecordLength);
            }
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, Revisioning.RevisionList revisionPropagateList) {
            // Don't need to do anything at the moment
        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, Revisioning.RevisionList revisionPropagateList) {
            // Not currently supported
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only a database controller can feed this adapter.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers {
            get {
                return new IOControllerType[] { IOControllerType.Database };
            }
        }

        bool ITransformTableAdapter.IsSortable {
            get {
                return false;
            }
        }

        object ITransformTableAdapter.GetSortFieldSortValue(XElement element) {
            throw new NotSupportedException();
        }
        #endregion ITransformTableAdapter Members

        #region IReadInitiator Members

        /// <summary>
        /// Runs the select statement with SingleRow, because only the result's columns are needed,
        /// and returns their names in column order. An empty connection string or statement gives
        /// an empty list without touching the database and leaves _loadedDataSet as it was.
        /// </summary>
        List<string> IReadInitiator.FieldNames() {
            List<string> alFields = new List<string>();
            string connectString = this.ConnectionString();
            string sql = this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

            if (!string.IsNullOrEmpty(connectString) && !string.IsNullOrEmpty(sql)) {
                LoadDataset(connectString, sql, true);
                foreach (DataColumn dc in this._loadedDataSet.Columns) {
                    alFields.Add(dc.ColumnName);
                }
            }
            return alFields;
        }

        bool IReadInitiator.IsValidReadController() {
            string sql = this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);
            // The statement is checked first, so a missing one returns false with no connection
            // attempt. The connection check goes through the adapter attached to the transform's
            // IO controller, which need not be this instance.
            return (!string.IsNullOrEmpty(sql) && this._tfmDef.IOController.Adapter.IsValidController());
        }

        /// <summary>
        /// The hierarchical flag is stored as an integer string, so 1 means true and 0 means false;
        /// a missing value converts to 0, while non-numeric text throws FormatException. The full
        /// result is loaded before the flag is checked, and a flat dataset returns an empty list.
        /// </summary>
        List<string> IReadInitiator.OnChangeFieldValues() {
            string strFieldValue = string.Empty;
            int onChangeFieldPos = this.OnChangeFieldPosition();
            bool heirachicalDataSet = Convert.ToBoolean(Convert.ToInt32(this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)));
            List<string> alOnChangeFieldValues = new List<string>();
            int iTrapRunawayCounter = 0;

            string connectString = this.ConnectionString();
            string sql = this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

            LoadDataset(connectString, sql, false);

            if (heirachicalDataSet) {
                // Iterate through the on-change column looking for non-repeated keys
                for (int i = 0; i < _loadedDataSet.Rows.Count; i++) {
                    // Values are trimmed and each is kept once, in first-seen order, so rows H, D,
                    // D, H, T give H, D, T.
                    strFieldValue = _loadedDataSet.Rows[i][onChangeFieldPos].ToString().Trim();

                    if (!alOnChangeFieldValues.Contains(strFieldValue)) {
                        // Before a new value is added, reaching ITERATOR_MAX_NODE_DEPTH distinct
                        // values or meeting a value over 250 characters counts as failed key
                        // detection and throws. At most ITERATOR_MAX_NODE_DEPTH values are
                        // therefore returned.
                        if ((iTrapRunawayCounter >= GlobalResources.ITERATOR_MAX_NODE_DEPTH) || (strFieldValue.Length > 250)) {
                            throw new JobDefinitionException(JobDefinitionRsrc.TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED);
                        }
                        iTrapRunawayCounter++;
                        alOnChangeFieldValues.Add(strFieldValue);
                    }
                }
            }

            return alOnChangeFieldValues;
        }

        /// <summary>
        /// Each on-change value becomes its own record named after the value, and a flat dataset
        /// gets a single record with a random id. Every GenerateRecordDefinition call reruns
        /// FieldNames against the database, and a value matching an existing record id makes
        /// CreateFieldsInRecordDefinition throw.
        /// </summary>
        void IReadInitiator.InitialiseTransformRecords() {
            TransformRecordDefinition newRecordDef;
            if (Convert.ToBoolean(Convert.ToInt32(this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)))) {
                foreach (string strOnChangeFieldValue in (this as IReadInitiator).OnChangeFieldValues()) {
                    newRecordDef = (this as IReadInitiator).GenerateRecordDefinition(strOnChangeFieldValue, string.Empty);
                    this._tfmDef.InsertTransformRecord(newRecordDef);
                }
            }
            else {
                newRecordDef = (this as IReadInitiator).GenerateRecordDefinition();
                this._tfmDef.InsertTransformRecord(newRecordDef);
            }
        }

        /// <summary>
        /// Generates the structural definition for a flat dataset
        /// </summary>
        /// <returns></returns>
        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition() {

            // The random id is not checked here; a clash is caught by the duplicate check in
            // CreateFieldsInRecordDefinition.
            return this.CreateFieldsInRecordDefinition(RandomUtils.RandomString(8, true), (this as IReadInitiator).FieldNames(), -1, string.Empty);
        }

        /// <summary>
        /// Generates the structural definitions for a heirachical dataset
        /// </summary>
        /// <param name="onChangeFieldValue"></param>
        /// <param name="recordIdOverride">If empty recordId is taken from OnChangeFieldValue</param>
        /// <returns></returns>
        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride) {
            // With no override, the on-change value itself becomes the record id, so value H
            // yields record H.
            if (string.IsNullOrEmpty(recordIdOverride)) {
                recordIdOverride = onChangeFieldValue;
            }

            // OnChangeFieldPosition gives the zero-based column that receives the on-change value.
            return this.CreateFieldsInRecordDefinition(recordIdOverride, (this as IReadInitiator).FieldNames(), OnChangeFieldPosition(), onChangeFieldValue);
        }

        Revisioning.RevisionList IReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType) {
            return ReaderDifferenceDetector.StructuralDifferences(oldHeirarchyType, this, this._tfmDef);
        }

        void IReadInitiator.RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, Revisioning.RevisionList revisionList) {
            // Compares by field name only. With existing A, B, C and new A, C, D it adds a
            // NewField revision for D and a DeleteField revision with a message for B, both under
            // the existing record id, then sets the existing record length to 3. A kept name whose
            // type changed produces no revision.
            List<string> existingFields = new List<string>();
            string fieldName;
            RecordRevision revision;
            // Iterate over each field name, detect any new field names
            foreach (TransformRecordField aField in newDefinition) {
                fieldName = aField.Name;
                existingFields.Add(fieldName);
                if (!existingDefinition.HasField(fieldName)) {
                    revision = new RecordRevision(fieldName, string.Empty, RevisionType.NewField);
                    revision.RecordId = existingDefinition.RecordId;
                    revisionList.Add(revision);
                }
            }

            foreach (TransformRecordField aField in existingDefinition) {
                fieldName = aField.Name;
                if (!existingFields.Contains(fieldName)) {
                    revision = new RecordRevision(fieldName, string.Empty, RevisionType.DeleteField);
                    revision.RecordId = existingDefinition.RecordId;
                    revision.Message = string.Format(JobDefinitionRsrc.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fieldName);
                    revisionList.Add(revision);
                }
            }

            // Update the record length (just incase it is needed)
            existingDefinition.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, newDefinition.FieldCount());
        }
        #endregion IReadInitiator Members

        #region Private Fields

        /// <summary>
        /// Builds a record definition but does not insert it; the caller does. Every field is typed
        /// String, flagged for import and given key id 0, and only the field at index onChangeFld
        /// gets the on-change value. With columns Type, Name, Qty, index 0 and value H, only Type
        /// is tagged, and -1 tags none.
        /// </summary>
        private TransformRecordDefinition CreateFieldsInRecordDefinition(string recordId, List<string> fieldNames, int onChangeFld, string onChangeVal) {
            // Check for duplicate record id
            if (_tfmDef.HasRecord(recordId)) {
                throw new JobDefinitionException(JobDefinitionRsrc.TFM_DEF_DUPLICATE_RECORD_ID);
            }

            TransformRecordDefinition newRecordDef = new TransformRecordDefinition(this._tfmDef.JobDefinition.XmlHelper, this._tfmDef);
            // The record's HashCode is the object's own hash code written as a string.
            newRecordDef.HashCode = newRecordDef.GetHashCode().ToString();
            newRecordDef.SetRecordId(recordId);

            int fieldCount = fieldNames.Count;

            // Add the number of fields for validation purposes
            newRecordDef.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, fieldCount.ToString());

            TransformRecordField newField;
            string strFieldName;
            string strAttrValue;
            for (int i = 0; i < fieldCount; i++) {
                strFieldName = fieldNames[i];
                newField = newRecordDef.CreateField(strFieldName);
                newField.Type = IntManFieldTypeEnum.String;

                strAttrValue = string.Empty;
                if (onChangeFld == i) {
                    strAttrValue = onChangeVal;
                }

                // Initialize values
                newField.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                newField.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0);
                // IsValidAttribute rejects an empty value, so fields other than the on-change one
                // get no on-change attribute at all rather than an empty one.
                if ((this as ITransformTableAdapter).IsValidAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, strAttrValue)) {
                    newField.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, strAttrValue);
                }
            }
            return newRecordDef;
        }

        /// <summary>
        /// Decrypts the connection string held by the transform's IO controller; no
        /// managed-connection resolution is applied here.
        /// </summary>
        private string ConnectionString() {
            return Encryption.DecryptString(_tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR));
        }

        /// <summary>
        /// The stored position is one-based and is turned into a zero-based index: 3 gives 2, while
        /// 0, a negative number, text or a missing value all give 0, the first column.
        /// </summary>
        private int OnChangeFieldPosition() {
            int intOnChangeFieldPos = 0;
            string strOnChangeFldPos = this._tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);

            if (int.TryParse(strOnChangeFldPos, out intOnChangeFieldPos)) {
                intOnChangeFieldPos--;
            }
            if (intOnChangeFieldPos < 0) {
                return 0;
            }
            else {
                return intOnChangeFieldPos;
            }
        }

        /// <summary>
        /// Opens a connection, runs the statement through the command type that matches that
        /// connection, and refills _loadedDataSet from the reader. The finally block disposes
        /// reader, command and connection in that order on every path, including a failed
        /// connection or a rejected column name.
        /// </summary>
        private void LoadDataset(string connectString, string sql, bool readSingleRow) {
            DbDataReader dr = null;
            DbConnection conn = null;
            DbCommand cmd = null;

            try {
                conn = OpenConnection(connectString);
                // Create the dataReader
                if (conn.GetType() == typeof(OleDbConnection)) {
                    cmd = new OleDbCommand(sql, conn as OleDbConnection);
                }
                else {
                    cmd = new OdbcCommand(sql, conn as OdbcConnection);
                }

                if (readSingleRow) {
                    dr = cmd.ExecuteReader(CommandBehavior.SingleRow);
                }
                else {
                    dr = cmd.ExecuteReader();
                }

                if (_loadedDataSet == null) _loadedDataSet = new DataTable();
                // Reset drops the previous columns as well as the rows, so a new statement's
                // schema does not mix with the old one.
                _loadedDataSet.Reset();

                // Test whether each field of the dataset contains a unique name!
                CheckFieldNamesUnique(dr);

                // Load runs only after the name check passes, so a statement with repeated column
                // names leaves the table empty.
                _loadedDataSet.Load(dr);
            }
            finally {
                if (dr != null) {
                    dr.Dispose();
                    dr = null;
                }
                if (cmd != null) {
                    cmd.Dispose();
                    cmd = null;
                }
                if (conn != null) {
                    conn.Dispose();
                    conn = null;
                }
            }
        }

        /// <summary>
        /// Names are compared with exact, case-sensitive string equality, so columns Id, Name, Id
        /// throw naming Id, while id and Id both pass.
        /// </summary>
        private void CheckFieldNamesUnique(DbDataReader dr) {
            List<string> alFieldNames = new List<string>();

            for (int i = 0; i < dr.FieldCount; i++) {
                string fieldName = dr.GetName(i);
                if (!alFieldNames.Contains(fieldName)) {
                    alFieldNames.Add(fieldName);
                }
                else {
                    throw new JobDefinitionException(string.Format(JobDefinitionRsrc.DB_READ_ADAPTER_DUPLICATE_FIELD_NAMES, fieldName));
                }
            }
        }

        /// <summary>
        /// Follows the same OLE DB then ODBC order as the database adapter, but drops both
        /// underlying errors and throws one general JobDefinitionException. The open connection it
        /// returns belongs to the caller.
        /// </summary>
        private DbConnection OpenConnection(string connectionString) {

            DbConnection conn = null;

            // Attempt to use an OLE DB connection first
            try {
                conn = new OleDbConnection(connectionString);
                conn.Open();
                return conn;
            }
            catch (Exception) {
                // Connection failed using OLE DB so attempt to use ODBC
            }
            try {
                // Only the ODBC attempt gets the Connect Timeout, set through the connection
                // string builder.
                conn = new OdbcConnection(new OdbcConnectionStringBuilder(connectionString) { { "Connect Timeout", DATABASE_CONNECT_TIMEOUT } }.ToString());
                conn.Open();
                return conn;
            }
            catch (Exception) {
                throw new JobDefinitionException(JobDefinitionRsrc.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB);
            }
        }
        #endregion

        #region IInputAdapter Members

        internal override bool EOF {
            get {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Decrypts and test-opens the connection string from the base class's properties. An empty
        /// string returns false, while an unreachable database throws from OpenConnection instead.
        /// </summary>
        internal override bool IsValidController() {
            string connectionString = _controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);
            connectionString = Encryption.DecryptString(connectionString);

            if (!string.IsNullOrEmpty(connectionString)) {
                using (DbConnection conn = OpenConnection(connectionString)) {
                    return true;
                }
            }
            return false;
        }

        internal override byte[] FetchNextBinaryData() {
            this.IsValidController();

            return null;
        }

        internal override string FetchNextTextData() {
            throw new NotImplementedException();
        }

        internal override void SetOption(string option, object value) {
        }

        internal override string CurrentSource() {
            return string.Empty;
        }
        #endregion

        #region IWriteTransform Members

        internal override void WriteDataSet(string text) {
            throw new NotImplementedException();
        }

        internal override void WriteDataSet(byte[] data) {
            throw new NotImplementedException();
        }

        #endregion

        internal override void ResetController() {
            throw new NotImplementedException();
        }
    }

    #endregion SDataReadTransformAdapter
}
