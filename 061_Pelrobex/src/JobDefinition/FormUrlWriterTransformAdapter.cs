/*
 * Maps each parent record one-to-one into a form-URL writer transform and keeps the writer commit
 * option pointing at the top record's id. Records are added by copying every parent field and
 * flagging it for export. Only the top record's id is written to the commit option when records
 * are added or renamed. Field renames, adds, deletes, type and hash changes, and parent changes go
 * to PassThroughTableAdapter. Record deletes and record hash changes do nothing here. The form
 * field type attribute is only valid when the post type option is multipart form data.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    class FormUrlWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public FormUrlWriterTransformAdapter(TransformDefinition transformDefinition) : base(transformDefinition)
        {
        }

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // The export flag becomes "True" when the field is set up during transform
            // initialisation, and "False" otherwise.
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, initialisingTransform.ToString());
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // Return path is valid only for a non-empty string; a non-string value becomes null
            // under the cast and is rejected.
            if (attribName == "returnpath")
            {
                return (!string.IsNullOrEmpty(value as string));
            }
            if (attribName == FormURLWriterTransformSetup.FORM_FIELD_TYPE_ATTRIB)
            {
                // Reads the post type option on each call, so changing the option later changes
                // which field types are valid.
                return (TransformDefinition.Options.GetProperty<PostURLType>(FormURLWriterTransformSetup.POST_TYPE_OPT) == PostURLType.MultipartFormData);
            }
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on each call, so GetFieldMapFields can append to it without
            // touching the defaults.
            var attributes = new List<string>();
            attributes.Add("hashcode");
            attributes.Add(GlobalResources.XML_ATTR_FLD_NAME);
            attributes.Add(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD);
            attributes.Add(GlobalResources.XML_ATTR_FLD_TYPE);
            attributes.Add(GlobalResources.XML_ATTR_XML_READ_XPATH);
            attributes.Add("returnpath");
            return attributes;
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            var attributes = (this as ITransformTableAdapter).GetDefaultAttributes();
            // The field map shows the defaults plus the form field type column.
            attributes.Add(FormURLWriterTransformSetup.FORM_FIELD_TYPE_ATTRIB);
            return attributes;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            return value;
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, System.Data.DataRow record)
        {
            return value;
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return false;
        }

        /// <summary>
        /// Throws NotSupportedException on every call; RequiresParentRecordFieldList returns false
        /// for every record.
        /// </summary>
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

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            // Each input record maps to one output with the same id, for example "orders" gives
            // ["orders"].
            List<string> outputRecordIds = new List<string>();
            outputRecordIds.Add(inputRecordId);
            return outputRecordIds;
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            List<string> keyAttributes = new List<string>();
            // Input fields are matched to this transform's fields by field name.
            keyAttributes.Add(GlobalResources.XML_ATTR_FLD_NAME);
            return keyAttributes;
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
            // A parent record with an empty parent id counts as the top record, and the new
            // record's id becomes the commit option; for example, a parent "orders" with no
            // parent, added as "orders", sets the commit option to "orders".
            if (parentTfmRecDef.ParentRecordId == string.Empty)
            {
                TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, newRecordId);
            }
            TransformRecordDefinition recordDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            recordDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
            // Each parent field is copied with its name, hash and type, then initialised as during
            // transform setup, so its export flag is "True".
            foreach (TransformRecordField fld in parentTfmRecDef)
            {
                TransformRecordField tfmFld = recordDef.CreateField(fld.Name, fld.HashCode);
                tfmFld.Type = fld.Type;
                (this as ITransformTableAdapter).InitialiseField(tfmFld, true);
            }
            return recordDef;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
            // Only a rename of the top record moves the commit option; renames of other records
            // change nothing here.
            if (revision.RecordId == TransformDefinition.TopRecordDefinition.RecordId)
            {
                TransformDefinition.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, revision.NewRecordId);
            }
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
            get
            {
                // A new array is returned on each read: HTTP and HTTP listener controllers.
                IOControllerType[] ioctrlTypes ={ IOControllerType.eHttpController, IOControllerType.eHttpListenerController };
                return ioctrlTypes;
            }
        }

        /// <summary>
        /// Field sorting is not supported: this property throws, and IsSortable reports false.
        /// </summary>
        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }
    }
}
