/*
 * Table adapter for redirect writer transforms. It implements ITransformTableAdapter explicitly,
 * mostly by forwarding field revisions to the PassThroughTableAdapter base. It reports fixed
 * capabilities: no renamable or selectable fields, no renamable records, not sortable, only the
 * HTTP listener controller, and records always auto-added. New records copy every parent field
 * with its name, hash and type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    partial class RedirectWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public RedirectWriterTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            // The export flag is stored as bool.ToString(), giving "True" or "False", and each
            // field maps to its own name.
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, initialisingTransform.ToString());
            fld.SetAttribute("mapto", fld.Name);
        }

        /// <summary>
        /// Log key values are formatted to a string and must parse as a decimal: "12.5" passes,
        /// "abc" fails, and null becomes "" and fails. Any other attribute is accepted.
        /// </summary>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            if (attribName == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
            {
                decimal lDummy;
                return decimal.TryParse($"{value}", out lDummy);
            }
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        }

        /// <summary>
        /// Returns the default attributes plus the log key. GetDefaultAttributes builds a new list
        /// on each call, so this addition does not change later defaults.
        /// </summary>
        List<string> ITransformTableAdapter.GetFieldMapFields()
        {

            var fldAtts = ((ITransformTableAdapter)this).GetDefaultAttributes();
            fldAtts.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY);
            return fldAtts;
        }

        /// <summary>
        /// Returns null for every field and value.
        /// </summary>
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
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
            return false;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // Finds the parent transform by ParentId in the job definition, then its record with
            // the same id. Both must exist.
            return transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId).RecordDefById(recordId).GetEnumerator();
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
            return TranslateInputRecordIdToOutputs(inputRecordId);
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
            RenameField(revision,revisionPropagateList);
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            return AddField(recordId, revision);
        }

        /// <summary>
        /// Creates the record and copies each parent field with the same name, hash and type. Each
        /// copy is initialised with initialisingTransform true, so its export flag is "True".
        /// </summary>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            var recordDefinition = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            foreach (var fldDef in parentTfmRecDef)
            {
                var newFieldDef = recordDefinition.CreateField(fldDef.Name,fldDef.HashCode);
                newFieldDef.Type = fldDef.Type;
                ((ITransformTableAdapter)this).InitialiseField(newFieldDef, true);
            }
            return recordDefinition;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionList)
        {

        }

        void ITransformTableAdapter.DeleteField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            DeleteField(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        void ITransformTableAdapter.ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            ChangeFieldType(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            ChangeFieldHash(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
        }

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers { get; } = { IOControllerType.eHttpListenerController };
        /// <summary>
        /// Throws NotSupportedException; callers should check IsSortable, which is false, before
        /// reading it.
        /// </summary>
        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable => false;
    }
}
