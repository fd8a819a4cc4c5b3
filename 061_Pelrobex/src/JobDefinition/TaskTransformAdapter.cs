/*
 * Adapts task transforms to the field map table: rows show only hash, name and type, and there are
 * no parent field lists, import flags, renamable or selectable fields. Names pass through
 * untranslated. Field add, rename, parent change and type change go to the PassThroughTableAdapter
 * base only when the transform already has a record. DeleteField and ChangeFieldHash always go to
 * the base. A new record copies each parent field's name, hash and type.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Pelrobex.Connectors;
using Pelrobex.Resources;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.MetaData.Client;

using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Table adapter for the Task file controller.
    /// </summary>
    class TaskTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public TaskTransformAdapter(TransformDefinition transformDefinition) : base(transformDefinition)
        {
        }

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, Boolean initialisingTransform)
        {
        }

        Boolean ITransformTableAdapter.IsValidAttribute(String attribName, Object value)
        {
            // A sort key is valid only as a nonzero integer; "0" or non-numeric text is invalid,
            // so SaveFieldMapTableToTransform removes the attribute.
            if (attribName == GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY)
            {
                Int32 pVal = 0;
                return ((Int32.TryParse(value.ToString(), out pVal)) && (pVal != 0));
            }
            return true;
        }

        List<String> ITransformTableAdapter.GetDefaultAttributes()
        {
            // These three names are both the attribute template and, through GetFieldMapFields,
            // the table columns GenerateTable builds.
            return new List<String>()
            {
                 "hashcode",
                 GlobalResources.XML_ATTR_FLD_NAME,
                 GlobalResources.XML_ATTR_FLD_TYPE
            };
        }

        List<String> ITransformTableAdapter.GetFieldMapFields()
        {
            return ((ITransformTableAdapter)this).GetDefaultAttributes();
        }

        Object ITransformTableAdapter.CastAttributeToType(String field, Object value)
        {
            return null;
        }

        Object ITransformTableAdapter.GetFieldAttributeValue(String field, Object value, TransformRecordField fld)
        {
            return value;
        }

        /// <summary>
        /// Returns the value unchanged, so names typed in the table are stored as they are.
        /// </summary>
        Object ITransformTableAdapter.TranslateAttributeValue(String attributeName, Object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Because this is always false, GenerateTable lists the record's own fields without an
        /// import column and never calls GetParentRecordFieldList.
        /// </summary>
        Boolean ITransformTableAdapter.RequiresParentRecordFieldList(String recordId)
        {
            return false;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }

        Boolean ITransformTableAdapter.SupportsRenamableFields(String recordId)
        {
            return false;
        }

        Boolean ITransformTableAdapter.SupportsSelectableFields(String recordId)
        {
            return false;
        }

        Boolean ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }

        List<String> ITransformTableAdapter.TranslateInputRecordIdToOutputs(String inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        /// <summary>
        /// The field name is the only key used to match input fields.
        /// </summary>
        List<String> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<String>()
            {
                GlobalResources.XML_ATTR_FLD_NAME,
            };
        }

        Boolean ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            // Skipped while the transform has no records.
            if (HasRecords())
            {
                base.RenameField(revision, revisionPropagateList);
            }
        }

        TransformRecordField ITransformTableAdapter.AddField(String recordId, RecordRevision revision)
        {
            if (HasRecords())
            {
                return base.AddField(recordId, revision);
            }
            // Returns null instead of a field when the transform has no records.
            return null;
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, String newRecordId)
        {
            // Only name, hash and type are copied to the new record's fields; other parent field
            // attributes are not.
            TransformRecordDefinition result = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            foreach(TransformRecordField parentField in parentTfmRecDef)
            {
                TransformRecordField newField = result.CreateField(parentField.Name, parentField.HashCode);
                newField.Type = parentField.Type;

            }
            return result;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            if (HasRecords())
            {
                base.ChangeRecordParentId(revision, revisionPropagateList);
            }
        }

        void ITransformTableAdapter.DeleteField(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            // Unlike the other field edits, deletes reach the base whether or not the transform
            // has records.
            base.DeleteField(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            if (HasRecords())
            {
                base.ChangeFieldType(revision, revisionPropagateList);
            }
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
            base.ChangeFieldHash(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, Revisioning.RevisionList revisionPropagateList)
        {
        }

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Throws NotSupportedException when read, as FieldSort does.
            get { throw new NotSupportedException(); }
        }

        Boolean ITransformTableAdapter.IsSortable { get { return false; } }

        public TransformRecordFieldSort FieldSort { get { throw new NotSupportedException(); } }

        /// <summary>
        /// Checks whether the transform has any records.
        /// </summary>
        private Boolean HasRecords()
        {
            // True once the transform holds at least one record.
            return (TransformDefinition.TransformRecordCount() > 0);
        }
    }
}
