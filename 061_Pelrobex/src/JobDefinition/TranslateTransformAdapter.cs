/*
 * Table adapter for translate transforms that builds and maintains the translate side's records
 * and fields from a parent transform's records. AddRecord copies each parent field's name, hash
 * and type, and stores the parent field name as the import field name. InputFieldKeyAttributes
 * then names that import field name as the key for matching input fields. Field renames,
 * additions, deletions, parent changes and type or hash changes are passed to the
 * RenamableAttributeTableAdapter base, while record renames, record deletions and record hash
 * changes do nothing. The interface members are implemented explicitly, so they can be reached
 * only through an ITransformTableAdapter reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    internal class TranslateTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        public TranslateTransformAdapter(TransformDefinition transformDefinition) :
            base(transformDefinition)
        {
            TransformTableAdapter = this;
        }

        #region Implementation of ITransformTableAdapter

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // Accepts every attribute name and value, so no attribute is rejected at this level.
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // The literal hashcode sits alongside the import name, field name and field type.
            // GetFieldMapFields returns this same list, so both carry these four attributes.
            return new List<String>() {
                "hashcode",
                GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE
            };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            // The cast is needed because GetDefaultAttributes is an explicit interface member and
            // cannot be called on this directly. As a result, the field map list is the default
            // attribute list.
            return  ((ITransformTableAdapter) this).GetDefaultAttributes();
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            // Returns null for every field and value, so this adapter converts no attribute.
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            return value;
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            // Always false, so a caller that checks this first never needs
            // GetParentRecordFieldList, which throws here.
            return false;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return true;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return false;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Record id mapping is whatever the base class computes; this adapter adds nothing to
            // it.
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are matched by the import field name. AddRecord and InitField set that
            // name from the original field name, so matching uses a value kept apart from the
            // field's own name.
            return new List<string>() {GlobalResources.XML_ATTR_IMPORT_FLD_NAME};
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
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
            // The new record is created inside this adapter's transform definition under the
            // caller's record id and is linked to the parent record definition.
            var recordXmlTransform = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);

            // SPECIAL CONDITION - We set an extra attribute on newly created records; w/ the ID of the (actual) input record
            // this can be used specifically in the core transformEngine, to add values to our transform table
            // namely; we can ADD import data which as no alignment (field name or hash) in our input table.
            recordXmlTransform.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR,
                                                       parentTfmRecDef.RecordId);

            // Example: a parent field Qty with hash H and type eDecimal yields a field Qty with
            // hash H, type eDecimal and import field name Qty.
            foreach (TransformRecordField parentElement in parentTfmRecDef)
            {
                var element = recordXmlTransform.CreateField(parentElement.Name, parentElement.HashCode);

                element.Type = parentElement.Type;
                element.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, parentElement.Name);
            }
            return recordXmlTransform;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            // not supported. N/A
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.DeleteField(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {

        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldType(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeFieldHash(revision, revisionPropagateList);
        }

        /// <summary>
        /// Record hash changes are ignored here; only field hash changes are passed on to the base.
        /// </summary>
        void ITransformTableAdapter.ChangeRecordHash(
            RecordRevision revision, RevisionList revisionPropagateList)
        {
        }


        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Reading this throws NotSupportedException, so no IO controller list can be obtained
            // from a translate adapter.
            get { throw new NotSupportedException(); }
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }
        #endregion

        public TransformRecordFieldSort FieldSort
        {
            get { throw new NotImplementedException();  }
        }

        /// <summary>
        /// Sets the import field name attribute from the field's name
        /// </summary>
        /// <param name="field"></param>
        public void InitField(TransformRecordField field)
        {
            // Writes the same value AddRecord sets, so a field initialised this way is matched on
            // its current name attribute.
            field.Attributes.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, 
                                          field.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME));
        }
    }
}
