using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Collections;
using System.Data.Odbc;

using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;

using System.Xml.Linq;



namespace Pelrobex.Data.Transform
{
    public class SDataReadTransformAdapter : IOControllerAdapter, ITransformTableAdapter, IReadInitiator
    {

        private const int DATABASE_CONNECT_TIMEOUT = 10;

        private TransformDefinition _tfmDef;
        private DataTable _loadedDataSet;
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tfmDef"></param>
        /// <param name="controller"></param>
        public SDataReadTransformAdapter(TransformDefinition tfmDef, PropertyHelper controller)
            : base(tfmDef, controller)
        {
        }
        #endregion

        #region ITransformTableAdapter

        /// <summary>
        /// Initialises the specified field.
        /// </summary>
        /// <param name="fld">The fld.</param>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            //
            // No field initialisation required
            //
        }

        /// <summary>
        /// Initialises the transform.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefinition)
        {
            _tfmDef = transformDefinition;
        }

        /// <summary>
        /// Indicates whether valid attribute names/values are associated with this component. Auto checks
        /// </summary>
        /// <param name="attrib">The attrib.</param>
        /// <returns></returns>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // The key id must parse as a non-zero integer. For example, "0" and "abc" are both
            // rejected. A null value throws here because ToString is called on it.
            if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                int id;

                return int.TryParse(value.ToString(), out id) && id != 0;
            }
            else if (attribName == GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE)
            {
                return value.ToString() != string.Empty;
            }
            //----------------------------------------------------
            // Mandatory attribute for field selection management
            //----------------------------------------------------
            else if (attribName == GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD)
            {
                // The import flag is always reported as not valid here, even though
                // CreateFieldsInRecordDefinition sets it on every field.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the default attributes.
        /// </summary>
        /// <returns></returns>
        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<string>() 
            { 
                GlobalResources.XML_GENERIC_HASHCODE_ID, 
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE,
                GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID
            };
        }

        /// <summary>
        /// Gets the field map fields.
        /// </summary>
        /// <returns></returns>
        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            // The field map contains the default attributes plus the on-change and import flag
            // attributes, in that order.
            List<string> fields = ((ITransformTableAdapter)this).GetDefaultAttributes();

            fields.Add(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE);
            fields.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            return fields;
        }

        /// <summary>
        /// Allows the specification of the type for an attribute. By default the attribute is returned as a string
        /// </summary>
        /// <returns>
        /// Type parsed
        /// </returns>
        /// <param name="field"></param>
        /// <param name="value"></param>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }
        /// <summary>
        /// Allows the specification of an attribute's parsed value. By default the value will be returned using <see cref="Pelrobex.Globalisation.GlobalizedValue.Parse(Pelrobex.Globalisation.CultureCode,Pelrobex.Globalisation.CultureCode,string)"/>.
        /// </summary>
        /// <param name="field">Attribute name</param>
        /// <param name="value">Value to parse</param>
        /// <returns></returns>
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            if(field ==  GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID)
            {
                int id;
                // A null or non-integer key id is read as 0, which is the same value newly created
                // fields are given.
                if( value !=null && int.TryParse(value.ToString(), out id) )
                {
                    return id;
                }
                return 0;
            }
            return value;
        }

        /// <summary>
        /// Translates the attribute value. Attribute name can be used to assist in a custom format (i.e., it is not 
        /// necessary to only use the value).
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Requires the parent record field list.
        /// </summary>
// <param name="recordId">The record id.</param>
// <returns></returns>
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        /// <summary>
        /// Translates the input record id to outputs.
        /// </summary>
        /// <param name="inputRecordId">The input record id.</param>
        /// <returns></returns>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Each input record maps to exactly one output record with the same id.
            return new List<string>() { inputRecordId };
        }
        /// <summary>
        /// Supportses the renamable fields.
        /// </summary>
        /// <param name="recordId">The record id.</param>
        /// <returns>
        /// Indication whether the specified field supports renaming actions
        /// </returns>
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }

        /// <summary>
        /// Supportses the selectable fields.
        /// </summary>
        /// <param name="recordId">The record id.</param>
        /// <returns></returns>
        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return true;
        }
        /// <summary>
        /// Supportses the renamable records.
        /// </summary>
        /// <returns></returns>
        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }
        /// <summary>
        /// Gets the parent record field list.
        /// </summary>
        /// <param name="transformDefintion">The transform defintion.</param>
        /// <param name="recordId">The record id.</param>
        /// <returns></returns>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            string fldName = string.Empty;
            //
            // Get a unique record id not contained in the transform definition
            //
            do
            {
                fldName = RandomUtils.RandomString(8, true);
            } while (transformDefintion.HasRecord(fldName));

            return CreateFieldsInRecordDefinition(fldName, ((IReadInitiator)this).FieldNames(), -1, string.Empty);

        }

        /// <summary>
        /// Inputs the field key attributes.
        /// </summary>
        /// <returns></returns>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_FLD_NAME };
        }
        /// <summary>
        /// Automatics the add child record.
        /// </summary>
        /// <param name="parentRecordId">The parent record id.</param>
        /// <returns></returns>
        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }
        /// <summary>
        /// Renames the field.
        /// </summary>
        /// <param name="revision">The revision.</param>
        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Adds the field.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <param name="revision">The revision.</param>
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Adds the record.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="newRecordId">The new record id.</param>
        /// <returns></returns>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Renames the record.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="revision">The revision.</param>
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Changes the parent id.
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="revision">The revision.</param>
        /// <param name="revisionPropagateList">The revision propagate list.</param>
        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Called when [record delete].
        /// </summary>
        /// <param name="transformDefinition">The transform definition.</param>
        /// <param name="revision">The revision.</param>
        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
            TransformRecordDefinition definition = _tfmDef.RecordDefById(revision.RecordId);

            // Records without a record length attribute are left unchanged. The record id must
            // exist, otherwise the definition is null.
            if (!definition.Attributes.HasAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN))
            {
                return;
            }
            //
            //  Reduce the inferred field count that is stored in reclen attribute for definition
            //
            int attribValue = Convert.ToInt32(definition.Attributes.AttributeByName(GlobalResources.XML_ATTR_CSV_READ_RECLEN)) - 1;
            definition.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, attribValue);
        }

        /// <summary>
        /// Handles the deletion of a record. In some circumstances, additional structural changes may be 
        /// required, such as reductions in field count.
        /// </summary>
        /// <param name="revision">The revision.</param>
        /// <param name="revisionPropagateList">The revision propagate list.</param>
        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
            //
            // No additional behavior required on record deletion
            //

            return;
        }
        /// <summary>
        /// Changes the type of the field.
        /// </summary>
        /// <param name="revision">The revision.</param>
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Supportseds the io controllers.
        /// </summary>
        /// <returns></returns>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get
            {
                // This adapter only works with the DBRead controller type.
                return new IOControllerType[] { IOControllerType.eDBController };
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is sortable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is sortable; otherwise, <c>false</c>.
        /// </value>
        bool ITransformTableAdapter.IsSortable
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Sorts the specified record def.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        object ITransformTableAdapter.GetSortFieldSortValue(XElement element)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IReadInitiator Members

        /// <summary>
        /// Gets the list of supported hierarchical styles for the transform.
        /// </summary>
        /// <value>The supported hierarchical styles.</value>
        public List<eInputReaderHeirarchyType> SupportedHierarchicalStyles
        {
            get { return new List<eInputReaderHeirarchyType>() { eInputReaderHeirarchyType.ByDependency }; }
        }

        /// <summary>
        /// Retrieves the records (structure) contained in the source data.
        /// </summary>
        /// <returns></returns>
        List<string> IReadInitiator.FieldNames()
        {
            List<string> fieldNames = new List<string>();

            string connectionStr = ConnectionString();

            string sqlCommand = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

            // Without both a connection string and a query, no database call is made and an empty
            // list is returned.
            if (!string.IsNullOrEmpty(connectionStr)
                &&
                !string.IsNullOrEmpty(sqlCommand))
            {
                // Only one row is read, because only the column names are needed here.
                LoadDataset(connectionStr, sqlCommand, true);

                foreach (DataColumn dc in _loadedDataSet.Columns)
                {
                    fieldNames.Add(dc.ColumnName);
                }
            }
            return fieldNames;
        }

        /// <summary>
        /// Determines whether the Read Initiator has valid connectivity and is ready to go (can read the structure).
        /// </summary>
        /// <returns></returns>
        bool IReadInitiator.IsValidReadController()
        {
            string fields = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

            if(string.IsNullOrEmpty(fields))
            {
                return false;
            }
             
            // The query option is checked first, so no connection is attempted when no query is
            // set.
            return _tfmDef.IOController.Adapter.IsValidController();
        }

        /// <summary>
        /// returns a list of values associated with the on-change field.
        /// </summary>
        /// <returns></returns>
        List<string> IReadInitiator.OnChangeFieldValues()
        {
            string value = string.Empty;
            string oldValue = string.Empty;

            int onChangeFieldPosition = OnChangeFieldPosition();

            // The option is stored as a number, and any non-zero value means hierarchical. A
            // missing value converts to 0, which means not hierarchical. A non-numeric value makes
            // Convert.ToInt32 throw.
            bool bHeirarchical = Convert.ToBoolean(Convert.ToInt32(_tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS)));

            List<string> valueList = new List<string>();
            int valueCount = 0;

            string connectionStr = ConnectionString();

            string sqlCommand = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT);

            // The full result set is loaded even when the data is not hierarchical. In that case
            // the method returns an empty list.
            LoadDataset(connectionStr, sqlCommand, false);

            if (bHeirarchical)
            {
                for (int i = 0; i < _loadedDataSet.Rows.Count; i++)
                {
                    // The values are trimmed before comparison, so "A" and "A " count as one value
                    // and produce one record.
                    value = _loadedDataSet.Rows[i][onChangeFieldPosition].ToString().Trim();

                    if (!valueList.Contains(value))
                    {
                        // Each distinct value later becomes a record id. Detection stops with an
                        // exception once the number of distinct values reaches
                        // ITERATOR_MAX_NODE_DEPTH, or when a single value is longer than 250
                        // characters.
                        if (valueCount >= GlobalResources.ITERATOR_MAX_NODE_DEPTH || value.Length > 250)
                        {
                            throw new JobDefinitionException(GlobalResources.TFM_DEF_CSV_READ_INIT_KEY_DETECT_FAILED);
                        }

                        valueCount++;
                        valueList.Add(value);
                    }
                }
            }
            return valueList;
        }

        /// <summary>
        /// Initialises the transform records based on the input structure and properties already available
        /// on the machine (heirarchical properties observed for example.
        /// </summary>
        void IReadInitiator.InitialiseTransformRecords()
        {
            if (Convert.ToBoolean(Convert.ToInt32(_tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS))))
            {
                // One record is created for each distinct value of the on-change column. Each
                // value is used as that record's id.
                foreach (string value in ((IReadInitiator)this).OnChangeFieldValues())
                {
                    // Each GenerateRecordDefinition call runs the query again through FieldNames,
                    // so the database is queried once per distinct value in addition to the
                    // initial full load.
                    TransformRecordDefinition tfmRecDef = ((IReadInitiator)this).GenerateRecordDefinition(value, string.Empty);
                    _tfmDef.InsertTransformRecord(tfmRecDef);
                }
            }
            else
            {
                TransformRecordDefinition tfmRecDef = ((IReadInitiator)this).GenerateRecordDefinition();
                _tfmDef.InsertTransformRecord(tfmRecDef);
            }
        }

        /// <summary>
        /// Generates a record definition object from the supplied params
        /// </summary>
        /// <returns></returns>
        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition()
        {
            // The random id is not checked against existing records here, so a collision surfaces
            // as the duplicate record exception.
            return CreateFieldsInRecordDefinition(RandomUtils.RandomString(8, true), ((IReadInitiator)this).FieldNames(), -1, string.Empty);
        }

        /// <summary>
        /// Overloaded method to building a record definition from the adapter with an OnChange activated.
        /// </summary>
        /// <param name="onChangeFieldValue"></param>
        /// <param name="recordIdOverride"></param>
        /// <returns></returns>
        TransformRecordDefinition IReadInitiator.GenerateRecordDefinition(string onChangeFieldValue, string recordIdOverride)
        {
            // When no override is given, the on-change value itself becomes the record id. A
            // duplicate id makes CreateFieldsInRecordDefinition throw.
            if (string.IsNullOrEmpty(recordIdOverride))
            {
                recordIdOverride = onChangeFieldValue;
            }
            return CreateFieldsInRecordDefinition(recordIdOverride, ((IReadInitiator)this).FieldNames(), OnChangeFieldPosition(), onChangeFieldValue);
        }

        /// <summary>
        /// Generates the difference list.
        /// </summary>
        /// <param name="oldHeirarchyType">Type of the old heirarchy.</param>
        /// <returns></returns>
        RevisionList IReadInitiator.GenerateDifferenceList(eInputReaderHeirarchyType oldHeirarchyType)
        {
            return ReaderDifferenceDetector.StructuralDifferences(oldHeirarchyType, (IReadInitiator)this, _tfmDef);
        }

        /// <summary>
        /// Records the difference list.
        /// </summary>
        /// <param name="existingDefinition">The existing definition.</param>
        /// <param name="newDefinition">The new definition.</param>
        /// <param name="revisionList">The revision list.</param>
        void IReadInitiator.RecordDifferenceList(TransformRecordDefinition existingDefinition, TransformRecordDefinition newDefinition, RevisionList revisionList)
        {
            List<string> existingFields = new List<string>();
            string fldName;
            RecordRevision revision;

            foreach (TransformRecordField fld in newDefinition)
            {
                fldName = fld.Name;
                // All the new field names are collected first so that the second loop can find the
                // fields that are no longer present.
                existingFields.Add(fldName);
                //
                // If a new field is detected
                //
                if (!existingDefinition.HasField(fldName))
                {
                    revision = new RecordRevision(fldName, string.Empty, RevisionType.FieldAdded);
                    revision.RecordId = existingDefinition.RecordId;
                    revisionList.Add(revision);
                }
            }
            //
            // Handle removal of fields
            //
            foreach (TransformRecordField fld in existingDefinition)
            {
                fldName = fld.Name;
                if (!existingFields.Contains(fldName))
                {
                    // Fields no longer returned by the query are reported as removed, with a
                    // message naming the field.
                    revision = new RecordRevision(fldName, string.Empty, RevisionType.FieldRemoveNoMappingReference);
                    revision.RecordId = existingDefinition.RecordId;
                    revision.Message = string.Format(GlobalResources.READ_DIFF_DETECT_FLD_NOT_FOUND_MSG, fldName);
                    revisionList.Add(revision);
                }
            }
            // After the comparison, the existing record's length is set to the new field count,
            // whether or not any fields were added or removed.
            existingDefinition.Attributes.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, newDefinition.FieldCount());
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Builds a transform record from a supplied set of field names.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="fieldNames"></param>
        /// <param name="onChangeFld"></param>
        /// <param name="onChangeVal"></param>
        /// <returns></returns>
        private TransformRecordDefinition CreateFieldsInRecordDefinition(string recordId, List<string> fieldNames, int onChangeFld, string onChangeVal)
        {
            // Record ids must be unique within the transform definition. This check is what
            // enforces that.
            if (_tfmDef.HasRecord(recordId))
            {
                throw new JobDefinitionException(GlobalResources.TFM_DEF_DUPLICATE_RECORD_ID);
            }

            TransformRecordDefinition tfmRecDef = new TransformRecordDefinition(_tfmDef.JobDefinition.XmlHelper, _tfmDef);

            tfmRecDef.HashCode = tfmRecDef.GetHashCode().ToString();

            tfmRecDef.SetRecordId(recordId);

            int len = fieldNames.Count;

            // The record length attribute holds the number of fields. OnFieldDelete decrements it
            // and RecordDifferenceList resets it.
            tfmRecDef.SetAttribute(GlobalResources.XML_ATTR_CSV_READ_RECLEN, len.ToString());

            for (int i = 0; i < len; i++)
            {
                string fieldName = fieldNames[i];

                TransformRecordField fld = tfmRecDef.CreateField(fieldName);

                // Every database column is typed as a string, whatever the source column type is.
                fld.Type = IntManFieldTypeEnum.String;

                string oldValue = string.Empty;

                // Only the field at the on-change index carries the value. An index of -1 matches
                // no field.
                if (onChangeFld == i)
                {
                    oldValue = onChangeVal;
                }
                //
                // Flag all fields as importable (Important for the field selection commands to work correctly)
                //
                fld.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true);
                //
                // Non-mandatory attributes
                //
                fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_KEY_ID, 0);
                // IsValidAttribute rejects an empty string, so every field other than the
                // on-change field is left without the attribute.
                if (((ITransformTableAdapter)this).IsValidAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, oldValue))
                {
                    fld.SetAttribute(GlobalResources.XML_ATTR_HEIRARCHY_FLD_ONCHANGE, oldValue);
                }
            }

            return tfmRecDef;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Connections the string.
        /// </summary>
        /// <returns></returns>
        private string ConnectionString()
        {
            // The connection string is stored encrypted on the IO controller and is decrypted on
            // every call.
            return Encryption.DecryptString(_tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR),string.Empty);
        }

        /// <summary>
        /// Onchanges the field position.
        /// </summary>
        /// <returns></returns>
        private int OnChangeFieldPosition()
        {

            // The option holds a one-based column number. For example, "3" becomes index 2.
            string oldValue = _tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS);

            int onChangeFieldPosition = 0;
            //
            // Field number is base 1 for external reference, but base 0 internally
            //
            if (int.TryParse(oldValue, out onChangeFieldPosition))
            {
                onChangeFieldPosition--;
            }

            // A value of "0", a negative value or a value that does not parse all fall back to the
            // first column. For example, "0" gives -1 after the decrement, which becomes 0.
            if (onChangeFieldPosition < 0)
            {
                return 0;
            }
            return onChangeFieldPosition;
        }
        /// <summary>
        /// Loads the dataset.
        /// </summary>
        /// <param name="connectString">The connect string.</param>
        /// <param name="sql">The SQL.</param>
        /// <param name="readSingleRow">if set to <c>true</c> [read single row].</param>
        private void LoadDataset(string connectString, string sql, bool readSingleRow)
        {
            DbConnection cn = null;
            DbDataReader dr = null;
            DbCommand cmd = null;
            try
            {
                cn = OpenConnection(connectString);

                // OpenConnection returns an OleDbConnection when the OLE DB attempt succeeds and
                // an OdbcConnection otherwise, so the command type has to match the connection
                // type that was actually opened.
                if (cn.GetType() == typeof(OleDbConnection))
                {
                    cmd = new OleDbCommand(sql, cn as OleDbConnection);
                }
                else
                {
                    cmd = new OdbcCommand(sql, cn as OdbcConnection);
                }

                // When only the column layout is needed, SingleRow limits the read to one row. The
                // column names are still available even if the query returns no rows.
                if (readSingleRow)
                {
                    dr = cmd.ExecuteReader(CommandBehavior.SingleRow);
                }
                else
                {
                    dr = cmd.ExecuteReader();
                }

                //
                // Load the dataset with the connection
                //
                if (_loadedDataSet == null)
                {
                    _loadedDataSet = new DataTable();
                }

                // Reset clears both the columns and the rows. The table is reused across calls, so
                // without it the columns from an earlier query would remain alongside the new
                // ones.
                _loadedDataSet.Reset();

                // This runs before Load so that a query returning two columns with the same name
                // is rejected before any column is built. Column names become record field names,
                // and those must be unique within a record.
                CheckFieldNamesUnique(dr);

                _loadedDataSet.Load(dr);
            }
            finally //clean up
            {
                // The reader is disposed first, then the command, then the connection. This also
                // happens when the query or the uniqueness check throws.
                if (dr != null)
                {
                    dr.Dispose();
                    dr = null;
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                    cmd = null;
                }
                if (cn != null)
                {
                    cn.Dispose();
                    cn = null;
                }
            }
        }
        /// <summary>
        /// Checks the field names unique.
        /// </summary>
        /// <param name="dr">The dr.</param>
        private void CheckFieldNamesUnique(DbDataReader dr)
        {
            List<string> fieldNames = new List<string>();

            // The names are compared case-sensitively, so "Id" and "ID" count as two different
            // fields here.
            for (int i = 0; i < dr.FieldCount; i++)
            {
                string name = dr.GetName(i);

                if (!fieldNames.Contains(name))
                {
                    fieldNames.Add(name);
                }
                else
                {
                    throw new JobDefinitionException(
                        string.Format(GlobalResources.DB_READ_ADAPTER_DUPLICATE_FIELD_NAMES,name));
                }
            }
        }
        /// <summary>
        /// Opens the connection.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        private DbConnection OpenConnection(string connectionString)
        {
            DbConnection cn = null;
            try
            {
                // OLE DB is tried first with the connection string exactly as stored. Any failure
                // here is swallowed so that the same string can be retried through ODBC.
                cn = new OleDbConnection(connectionString);
                cn.Open();
                return cn;
            }
            catch (Exception)
            {
            }
            try
            {
                // Only the ODBC attempt gets the ten second "Connect Timeout" added. The OLE DB
                // attempt above uses whatever the connection string itself specifies.
                OdbcConnectionStringBuilder builder = new OdbcConnectionStringBuilder(connectionString);
                builder.Add("Connect Timeout", DATABASE_CONNECT_TIMEOUT);
                cn = new OdbcConnection(builder.ToString());
                cn.Open();
                return cn;
            }
            catch (Exception)
            {
                // Whatever the ODBC failure was, callers only ever see this single
                // JobDefinitionException.
                throw new JobDefinitionException(GlobalResources.DB_READ_ADAPTER_CANNOT_CONNECT_TO_DB);
            }
        }
        #endregion


        #region IOControllerAdapter Members

        /// <summary>
        /// Indicates whether the controller is a valid controller by decrypting the connection string
        /// and opening a connection to the database.
        /// </summary>
        /// <returns></returns>
        public override bool IsValidController()
        {
            string connectionStr = _controller.GetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR);

            connectionStr = Encryption.DecryptString(connectionStr, string.Empty);

            // This returns false only when the connection string is empty. When a connection
            // cannot be opened, OpenConnection throws instead of returning false.
            if (!string.IsNullOrEmpty(connectionStr))
            {
                // The connection is opened only to prove it can be opened, and it is disposed
                // straight away.
                using (DbConnection cn = OpenConnection(connectionStr))
                {
                    //
                    // Make sure the database connection is open
                    //
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Validates the controller; no binary data is returned.
        /// </summary>
        /// <returns></returns>
        public override byte[] FetchNextBinaryData()
        {
            // This is called for its side effect only: a connection failure throws from here. The
            // boolean result is ignored and the method always returns null.
            this.IsValidController();

            return null;
        }

        /// <summary>
        /// Sets the option. This method can be overridden within adapter contexts to allow manipulation
        /// of blocks of options.
        /// </summary>
        /// <param name="option">Option name</param>
        /// <param name="value">Value of option</param>
        public override void SetOption(string option, object value)
        {
        }

        /// <summary>
        /// Supportses the monitor.
        /// </summary>
        public override bool SupportsMonitor
        {
            get { return false; }
        }

        #endregion
    }
}
