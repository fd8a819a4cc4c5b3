/*
 * Supplies the field and record rules for a JSON write transform, built on top of
 * PassThroughTableAdapter. Every member except the constructor and FieldSort is an explicit
 * interface implementation, so callers reach them only through ITransformTableAdapter. Field
 * revisions (rename, add, delete, type and hash changes) and record parent changes go to the base
 * class, while record rename, record delete and record hash changes do nothing. New fields,
 * including those copied into a new child record, get their writer defaults through
 * InitialiseField.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Transform adapter for the native JSON output writer.
    /// </summary>
    internal class JSONWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public JSONWriterTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }

        // ------------------------------------------------------------------ //
        // Field management
        // ------------------------------------------------------------------ //

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // Every new field starts with the relative-path flag on, the export flag off and an
            // empty XPath. The flags are stored as the strings from bool.TrueString and
            // bool.FalseString.
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, bool.TrueString);
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.FalseString);
            fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // Attribute names are compared exactly and are case-sensitive. A returnpath value is
            // valid only when it is a non-empty string; a non-string value fails because the
            // as-cast gives null.
            if (attribName == "returnpath")
                return !String.IsNullOrEmpty(value as String);
            
            // rewritekey must be a non-empty string that Converter.ConvertTo<bool> turns into
            // true. A non-empty string that converts to false is still rejected.
            if (attribName == "rewritekey")
                return !String.IsNullOrEmpty(value as String) &&
                       Converter.ConvertTo<bool>(value);

            // A default value is valid only as a non-empty string.
            if (attribName == GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE)
                return (!string.IsNullOrEmpty(value as string));

            // Any other attribute name is accepted without checking.
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes() => new List<string>
        {
            "hashcode",
            GlobalResources.XML_ATTR_FLD_NAME,
            GlobalResources.XML_ATTR_WRITER_EXPORT_FLD,
            GlobalResources.XML_ATTR_FLD_TYPE,
            GlobalResources.XML_ATTR_XML_READ_REL_PATH,
            GlobalResources.XML_ATTR_XML_READ_XPATH,
            "returnpath"
        };

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            // GetDefaultAttributes builds a new list on each call, so adding the default-value
            // column here does not change what GetDefaultAttributes returns later.
            var list = ((ITransformTableAdapter)this).GetDefaultAttributes();
            list.Add(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE);
            return list;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value) => null;

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
            => value;

        object ITransformTableAdapter.TranslateAttributeValue(
            string attributeName, object value, DataRow record)
            => value;

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId) => false;

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(
            TransformDefinition transformDefintion, string recordId)
            => throw new NotSupportedException();

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId) => false;
        bool ITransformTableAdapter.SupportsSelectableFields(string recordId) => false;
        bool ITransformTableAdapter.SupportsRenamableRecords() => false;
        /// <summary>
        /// Each input record maps to exactly one output record with the same id, so record ids pass
        /// through unchanged.
        /// </summary>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
            => new List<string> { inputRecordId };

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
            => new List<string> { GlobalResources.XML_ATTR_FLD_NAME };

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId) => true;

        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            return base.AddField(recordId, revision);
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(
            TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            // The new record sits under the parent record and gets an empty XPath. From each
            // parent field only the name, hash code and type are taken here; the copy then
            // receives the writer defaults from InitialiseField.
            var newRecordDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            newRecordDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, string.Empty);

            foreach (TransformRecordField tfmFld in parentTfmRecDef)
            {
                var fld = newRecordDef.CreateField(tfmFld.Name, tfmFld.HashCode);
                fld.Type = tfmFld.Type;
                ((ITransformTableAdapter)this).InitialiseField(fld, initialisingTransform: true);
            }
            return newRecordDef;
        }

        /// <summary>
        /// Record renames, record deletes and record hash changes are ignored by this adapter, and
        /// no revisions are added to the propagate list for them.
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
        /// Only the file controller is offered for JSON output.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers { get; } =
        {
            IOControllerType.eFileController
        };

        bool ITransformTableAdapter.IsSortable => false;

        public TransformRecordFieldSort FieldSort
            => throw new NotImplementedException();
    }
}
