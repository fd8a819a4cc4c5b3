/*
 * Field and record rules for an XML write transform, exposed mostly through explicit
 * ITransformTableAdapter implementations. New fields receive a fixed set of writer attributes.
 * Revision changes to fields, field hashes and parent ids are delegated to
 * PassThroughTableAdapter, while record renames, record deletes and record hash changes do nothing
 * here. A record added under a parent copies the parent's field names, hashes and types, but every
 * field attribute starts from the writer defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    internal class XMLWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public XMLWriterTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // Booleans are stored as text ("True"/"False" from bool.ToString), while the two
            // length limits are stored as the integer 0.
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, true.ToString());
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, false.ToString());
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME, string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA, false.ToString());
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME, string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH, 0);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH, 0);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_REQUIRED, false.ToString());
        }
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            return true;
        }
        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // This attribute list also serves as the field map list. It extends the reader's list
            // with the export flag and the write settings.
            return new List<string>{ "hashcode",
                    GlobalResources.XML_ATTR_FLD_NAME,
                    GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
                    GlobalResources.XML_ATTR_FLD_TYPE,
                    GlobalResources.XML_ATTR_XML_READ_REL_PATH,
                    GlobalResources.XML_ATTR_XML_READ_XPATH,
                    GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME,
                    GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE,
                    GlobalResources.XML_ATTR_XML_WRITE_ATTRIB_NAME,
                    GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE,
                    GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA,
                    GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH,
                    GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH,
                    GlobalResources.XML_ATTR_XML_WRITE_REQUIRED};
        }
        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            return ((ITransformTableAdapter)this).GetDefaultAttributes();
        }
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // Values pass through unchanged; the reader's boolean conversion of the relative-path
            // attribute is not applied here.
            return value;
        }
        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            return value;
        }
        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }
        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            throw new NotSupportedException();
        }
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
        /// <summary>
        /// Each input record maps to one output record with the same id.
        /// </summary>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return new List<string> { inputRecordId };
        }
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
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
            // The new record's xpath and namespace start blank. Its fields take name, hash and
            // type from the parent record, then InitialiseField resets every writer attribute, so
            // the parent's field attributes are not carried over.
            TransformRecordDefinition definition = this.TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            definition.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
            definition.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, string.Empty);
            foreach (TransformRecordField fld in parentTfmRecDef)
            {
                TransformRecordField newFld = definition.CreateField(fld.Name, fld.HashCode);
                newFld.Type = fld.Type;
                ((ITransformTableAdapter)this).InitialiseField(newFld, true);
            }
            return definition;
        }
        /// <summary>
        /// Record renames, record deletes and record hash changes need no work in this adapter.
        /// </summary>
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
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
        /// <summary>
        /// Only file and HTTP controllers are offered for writing.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers { get; } = { IOControllerType.eFileController, IOControllerType.eHttpController };
        bool ITransformTableAdapter.IsSortable { get { return false; } }
        public TransformRecordFieldSort FieldSort
        {
            get
            {
                throw new NotImplementedException();
            }
        }
    }

  
}
