/*
 * Table adapter for Excel writer transforms, built on PassThroughTableAdapter. AddRecord mirrors a
 * parent record into a new writer record with the same field names, hashes and types, and gives
 * that record empty XML read path and write namespace attributes. It also marks each field for
 * export through InitialiseField. Record ids map one to one from input to output, and input fields
 * are matched by field name. Field renames, additions, deletions, parent changes and type or hash
 * changes go to the base class, while record renames, record deletions and record hash changes do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    internal class XLWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public XLWriterTransformAdapter(TransformDefinition transformDefinition) :
            base(transformDefinition)
        {
        }

        #region Implementation of ITransformTableAdapter

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // Overwrites the export flag with the argument as text, True or False, whether or not
            // the field already had one. AddRecord passes true, so new writer fields start marked
            // for export.
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, initialisingTransform.ToString());
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // The field map fields are this same list: hashcode, field name, export flag and field
            // type.
            return new List<String>() {
                                          "hashcode", GlobalResources.XML_ATTR_FLD_NAME,
                                          GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, GlobalResources.XML_ATTR_FLD_TYPE
                                      };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            return  ((ITransformTableAdapter) this).GetDefaultAttributes();
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            // Returns null for every field, so this adapter casts no attribute.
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
            // Always false, so GetParentRecordFieldList, which throws, has no case in which it is
            // required.
            return false;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This writer allows no renaming or selecting of fields or records.
        /// </summary>
        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return false;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return false;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return false;
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Identity mapping: input record Orders produces the single output Orders.
            return new List<string> { inputRecordId };
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Unlike the translate and workflow extender adapters, this one keys input fields on
            // the plain field name rather than the import field name.
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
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
            // Writer transform, create matching records/fields as per the provided input reader transform 
            var recordXmlTransform = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);

            // Add a default XML read path
            recordXmlTransform.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, String.Empty);
            // Both attributes start empty for every new record.
            recordXmlTransform.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, String.Empty);

            foreach (TransformRecordField parentElement in parentTfmRecDef)
            {
                // Example: a parent field Amount with hash H and type eDecimal becomes writer
                // field Amount with hash H, type eDecimal and export flag True.
                var element = recordXmlTransform.CreateField(parentElement.Name, parentElement.HashCode);

                element.Type = parentElement.Type;
                ((ITransformTableAdapter)this).InitialiseField(element, true);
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

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }


        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Excel output is offered only through the file and HTTP controllers.
            get { return new IOControllerType[] { IOControllerType.eFileController, IOControllerType.eHttpController }; }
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
    }
}
