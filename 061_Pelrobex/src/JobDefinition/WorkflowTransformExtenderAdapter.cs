/*
 * Table adapter for a workflow extender transform. It gives each field of the records it is handed
 * a dynamic field type and an empty definition. AddRecord does not create a new record: it runs
 * InitialiseField on every field of the record passed in and returns that same record.
 * InitialiseField derives the dynamic type from the field's own type, and does so only when a
 * transform is being initialised and the attribute is still missing. Output records are found by
 * searching for a matching id attribute, and field renames, additions, parent changes and type or
 * hash changes go to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    internal class WorkflowTransformExtenderAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        public WorkflowTransformExtenderAdapter(TransformDefinition transformDefinition) :
            base(transformDefinition)
        {
            TransformTableAdapter = this;
        }

        public void InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // The HasAttribute check keeps an existing workflow field type, so calling this again
            // on the same field, or with initialisingTransform false, changes nothing.
            if (initialisingTransform && !fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE))
            {
                
                // Newly created fields which are added to a new workflow transform 
                // default to DynamicFieldType of the matching FldType off the
                // parent transform
                DynamicFieldType dynamicFieldType;
                // Example: an eDecimal field gets eNumericFld, an eDate field gets eDateTime, and
                // a field of any type not listed gets eStringFld.
                switch (fld.Type)
                {
                    case IntManFieldTypeEnum.eLongInt:
                    case IntManFieldTypeEnum.eDecimal:
                        dynamicFieldType = DynamicFieldType.eNumericFld;
                        break;

                    case IntManFieldTypeEnum.eDate:
                        dynamicFieldType = DynamicFieldType.eDateTime;
                        break;

                    default:
                        dynamicFieldType = DynamicFieldType.eStringFld;
                        break;
                }
                // The enum is stored as its integer value, and the definition attribute starts
                // empty.
                fld.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE, (int)dynamicFieldType);
                fld.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN, String.Empty);
            }
        }

        public bool IsValidAttribute(string attribName, object value)
        {
            return true;
        }

        public List<string> GetDefaultAttributes()
        {
            // The workflow field type and definition are the only default attributes, and
            // GetFieldMapFields returns this same list.
            return new List<String>() { GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE, GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN };
        }

        public List<string>  GetFieldMapFields()
        {
            return ((ITransformTableAdapter)this).GetDefaultAttributes();
        }

        public object CastAttributeToType(string field, object value)
        {
            return null;
        }

        public object GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            return value;
        }

        public object TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        public bool RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }

        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This transform allows no renaming or selecting of fields or records.
        /// </summary>
        public bool SupportsRenamableFields(string recordId)
        {
            return false;
        }

        public bool SupportsSelectableFields(string recordId)
        {
            return false;
        }

        public bool SupportsRenamableRecords()
        {
            return false;
        }

        public List<string>  TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            List<string> recordList = new List<string>();

            // Every record whose id attribute equals the input record id counts as an output. No
            // match gives an empty list, and several matches give several ids.
            foreach (var recordDef in TransformDefinition.RecordsByAttributeValue("id",
                                              inputRecordId))
            {
                recordList.Add(recordDef.RecordId);
            }

            return recordList;
        }

        public List<string> InputFieldKeyAttributes()
        {
            // Input fields are matched on the import field name attribute.
            return new List<string>() {GlobalResources.XML_ATTR_IMPORT_FLD_NAME};
        }

        public bool AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        public void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        public void AddField(string recordId, RecordRevision revision)
        {
            base.AddField(recordId, revision);
        }

        public TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            // The given record's fields are initialised in place and the same record object is
            // returned, so the record keeps its own id.
            foreach (TransformRecordField parentElement in parentTfmRecDef)
            {
                InitialiseField(parentElement, true);
            }
            return parentTfmRecDef;
        }

        public void RenameRecord(RecordRevision revision)
        {
            
        }

        public void ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        public void DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {

        }

        public void OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {

        }

        public void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldType(revision, revisionPropagateList);
        }

        /// <summary>
        /// Only ChangeFieldHash, ChangeRecordHash and IsSortable are implemented explicitly; the
        /// other members are public and can be called on the class itself.
        /// </summary>
        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldHash(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        public IOControllerType[] SupportedIOControllers
        {
            // Reading this throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }

        #region Implementation of ITransformTableAdapter

        public TransformRecordFieldSort FieldSort
        {
            get { throw new NotImplementedException();  }
        }


        #endregion
    }
}
