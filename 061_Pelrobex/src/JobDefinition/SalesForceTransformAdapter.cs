using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.Utils;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// SalesForce transform table adapter implementation
    /// </summary>
    internal class SalesForceTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        #region Member data declarations
        /// <summary>
        /// The transform definition that this adater represents
        /// </summary>
        private TransformDefinition _tranDef;
        #endregion

        #region ITransformTableAdapter Members

        /// <summary>
        /// Initialise a transform field
        /// </summary>
        /// <param name="fld">The field to initialise</param>
        /// <param name="initialisingTransform">Determines whether a transform is initialising
        /// if true, facilitates a workaround for the undefined transform problem. Since a transform is being
        /// initialised, there is no guarantee that is it accessible yet. This flag indicates that any attempts
        /// to query the tranform DO NOT happen, else they will throw an error</param>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        /// <summary>
        /// Determines whether a named attribute is valid for a transform
        /// </summary>
        /// <param name="attribName">Attribute name to test</param>
        /// <param name="value">Attribute value</param>
        /// <returns>true if attribute is valid, false otherwise</returns>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // Validity depends only on the attribute name; the value is never examined, so any
            // value passes for one of the default attribute names.
            return ((ITransformTableAdapter)this).GetDefaultAttributes().Contains(attribName);
        }

        /// <summary>
        /// Retrieve the the names of the default output fields for the connector
        /// </summary>
        /// <returns>List of default attribute names</returns>
        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on every call, so callers such as GetFieldMapFields may append
            // to it without changing the defaults seen by later calls.
            return new List<string> { 
                "hashcode",
                GlobalResources.XML_ATTR_IMPORT_FLD_NAME, 
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE
            };
        }

        /// <summary>
        /// Retrieve a list of fields which contain field map information
        /// This method is first listed in the database open utility when
        /// creating a field map, then followed by GetDefaultAttributes
        /// </summary>
        /// <returns>List of attribute names which contain field map information</returns>
        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            // The field map list is the four default attributes followed by the import flag, the
            // map-to id and the map-to description, seven names in all, in that order.
            List<string> fmFields = ((ITransformTableAdapter)this).GetDefaultAttributes();
            fmFields.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            fmFields.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD);
            fmFields.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD);
            return fmFields;
        }

        /// <summary>
        /// No attribute is cast by this adapter; every field and value yields null.
        /// </summary>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        /// <summary>
        /// Retrive the field attribute value for a field when the records it represents is selected as child
        /// relationship. This is used in the Transform tree as relationships are selected and de-selected
        /// </summary>
        /// <param name="field">Field name for which value is required</param>
        /// <param name="value">Default value if one exists, else pass null</param>
        /// <param name="fld">TransformRecordField</param>
        /// <returns>Default attribute value. Null if attribute is not supported</returns>
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // The record's hash decides which branch applies: records already present in the
            // associated transform keep their existing values, and new ones are seeded from the
            // field.
            TransformRecordDefinition recDef = fld.RecordDefinition;

            // Requires InitialiseTransform to have been called first, because _tranDef is null
            // until then.
            if (_tranDef.HasRecordByHash(recDef.HashCode))
            {
                if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    // For a record already in the transform, the map-to id follows the field's
                    // current output name rather than its connector name.
                    return fld.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
                }

                return value;
            }

            // A newly selected record defaults its import name and map-to id to the connector
            // field name and its generic type to the field type, so the mapping starts out one to
            // one.
            if (field == GlobalResources.XML_ATTR_IMPORT_FLD_NAME) return fld.Name;
            if (field == GlobalResources.XML_GENERIC_TYPE_ATTR) return fld.Type;
            if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD) return fld.Name;

            return value;
        }

        /// <summary>
        /// Translate a value into the corresponding value required by a target system
        /// Used when executing a transform that requires foreign references to be translated
        /// to local references. Example a foeign key reference, could be internally referenced to
        /// a text description of that foreign id
        /// The value is returned unchanged for transforms not requiring value translation
        /// The table adapter should store a stack of record rows, which can be access if necessary
        /// It is reccomended that value translation would take place during the fetch of the record
        /// and the values stored in the row temporarily, so no expensive lookups are required. Should 
        /// value translation not occur during the fetch, connectors can access the record and perform
        /// lookups required to perform the translation, if necessary.
        /// </summary>
        /// <param name="attributeName">Attribute name for value which is being translated</param>
        /// <param name="value">Value to translate</param>
        /// <param name="record">The record from which the value was read</param>
        /// <returns>The translated value</returns>
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            // The output field name is read from the row's map-to id column, so the row must
            // contain that column; a DBNull there becomes an empty string through ToString.
            if (attributeName == GlobalResources.XML_ATTR_FLD_NAME) return record[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();
            return value;
        }

        /// <summary>
        /// Provides a list of connector attributes which are used as a search key to perform a
        /// reverse transform, to find a recordId for any transformed views that are associated
        /// </summary>
        /// <returns>List of connector based field names</returns>
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Reverse lookups match on the import field name alone.
            return new List<string>() { GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
        }

        /// <summary>
        /// Allows the connector to save the transform it is currently associated with
        /// </summary>
        /// <param name="transformDefintion">The transform to associate with connector</param>
        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefintion)
        {
            // Must run before GetFieldAttributeValue, which dereferences this reference.
            _tranDef = transformDefintion;
        }

        /// <summary>
        /// Determins whether the transform table adapter requires a parent view
        /// in order to retrieve the record field list
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            // Field lists for this connector always come from the parent transform, whatever the
            // record id.
            return true;
        }

        /// <summary>
        /// Retrieve a list of fields for a provided record belonging to a provided parent transform. 
        /// </summary>
        /// <param name="transformDefintion">Parent transform <see cref="RequiresParentRecordFieldList"/></param>
        /// <param name="recordId">emote recordId for which to get field list</param>
        /// <returns></returns>
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // Reads the record from the parent of the given transform, looked up through the job
            // definition by ParentId, so ParentId must be set before this is called.
            return transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId).RecordDefById(recordId).GetEnumerator();
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return true;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return true;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        /// <summary>
        /// This method allows mapping of input recordIds to a list of one or more output recordIds
        /// For connectors, this is typically a 1 to 1 mapping, but this can be a useful mechanism
        /// to exclude or include replication of sub records, for a specific target database design.
        /// For field maps that are fundamentally different in terms of structure.
        /// </summary>
        /// <param name="inputRecordId">Connector record id</param>
        /// <returns>List of imported record id's the faux record gets replicated to</returns>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Record id translation is left to the base adapter unchanged.
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return false;
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            return base.AddField(recordId, revision);
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            // The new record is created under the given parent record and tagged with the parent's
            // record id as its import id, which ties the copy back to its source record.
            TransformRecordDefinition newTfmRecord = _tfmDef.CreateTransformRecord(newRecordId, parentTfmRecDef);
            newTfmRecord.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, parentTfmRecDef.RecordId);
            return newTfmRecord;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// Field type changes arrive with a connector record id and are applied to the transform
        /// record mapped from it.
        /// </summary>
        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // must translate a conector record id to a transform record id
            List<string> tfmRecords = TranslateInputRecordIdToOutputs(revision.RecordId);
            // When the record id maps to no transform record, the change is dropped without any
            // error.
            if (tfmRecords.Count > 0)
            {
                // A copy carries the translated id so the caller's revision keeps its connector
                // record id; only the first mapped output record is changed.
                RecordRevision tfmRevision = revision.MemberwiseClone();
                tfmRevision.RecordId = tfmRecords[0];
                base.ChangeFieldType(tfmRevision, revisionPropagateList);
            }
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldHash(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        /// <summary>
        /// Retrieves an list of IOControllers which are currently supported by the table adapter
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Any read of this property throws, so callers must not query it for this adapter.
            get { throw new System.NotSupportedException(); }
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Creates a new instance of the transform adapter
        /// </summary>
        public SalesForceTransformAdapter()
        {
        }
    }
}
