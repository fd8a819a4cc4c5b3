/*
 * Sets up a CSV writer transform: when a transform definition is still untyped it gets the base
 * writer setup, the CSV writer subtype, default CSV options and a file IO controller. Field and
 * record edits go through CSVWriterTransformAdapter, which hands field rename, add, delete, type
 * and hash changes to PassThroughTableAdapter and ignores record-level renames, parent changes,
 * deletes and hash changes. New records copy every field of their parent record, and each copied
 * field is marked for export and mapped to its own name. Each call to GetTransformTableAdapter
 * builds a fresh adapter for the given definition.
 */
using System.Collections.Generic;
using System;

using Pelrobex.Resources;
using Pelrobex.JobDefinition.Revisioning;
using System.Data;

namespace Pelrobex.JobDefinition
{
    class CSVWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public CSVWriterTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }

        /// <summary>
        /// Stores the flag as text, so a field added while the transform is being built gets "True"
        /// and any other gets "False"; the mapto target starts as the field's own name, so an
        /// unrenamed field "Amount" writes to "Amount".
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            fld.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, initialisingTransform.ToString());
            fld.SetAttribute("mapto", fld.Name);
        }
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // Any attribute name and value is accepted, with no checks.
            return true;
        }
        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // These are the per-field attribute names the adapter works with; GetFieldMapFields
            // returns the same list.
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE, GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, "mapto" };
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
            // Looks up the parent transform by ParentId through the job definition, then
            // enumerates the fields of that transform's record with the given id.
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
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are matched to this transform's fields by name alone, so two input
            // fields with the same name collide.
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
            // The new record is created from the parent record definition, and its fields are then
            // copied one by one.
            TransformRecordDefinition tfmRecDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);

            foreach (TransformRecordField parentFld in parentTfmRecDef)
            {
                // Name and hash come straight from the parent field, so revisions that target the
                // parent field by hash still find this copy.
                TransformRecordField fld = tfmRecDef.CreateField(parentFld.Name, parentFld.HashCode);

                // The type is copied separately because CreateField only takes the name and hash.
                fld.Type = parentFld.Type;

                ((ITransformTableAdapter)this).InitialiseField(fld, true);
            }

            // For example, a parent record with fields Id and Amount yields a record with Id and
            // Amount of the same types, both exported and both mapped to their own names.
            return tfmRecDef;
        }
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        { }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionList)
        { }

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
        { }

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get;
        }

        /// <summary>
        /// Reading FieldSort throws NotSupportedException; IsSortable is false, so callers should
        /// check it before asking for a sort.
        /// </summary>
        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable => false;
    }

    public class CSVWriterTransformSetup : WriterTransformSetup
    {
        const string DEFAULT_DELIMITER = ",";
        const WriterQuoteString DEFAULT_QUOTE_STRING_DATA = WriterQuoteString.QuoteAndEscape;
        const eCSVWriterLineDelimiterType DEFAULT_LINE_DELIMITER = eCSVWriterLineDelimiterType.eCRLF;
        const bool DEFAULT_WRITE_HDR = false;

        const string DEFAULT_COMMIT_TRAN = "";

        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Only a definition whose TransformType is still the zero enum value is set up, so an
            // already typed definition keeps its current options.
            if( transformDef.TransformType == (TransformTypes)0 )
            {
                // The base writer setup runs first, and the CSV subtype and options below are
                // applied on top of it.
                base.InitialiseTransform(transformDef);

                transformDef.TransformSubType = (int)eOutputWriterType.eCSVWriter;

                // Defaults are a comma delimiter, quote-and-escape for strings, CRLF line endings,
                // no header row and an empty commit option, all stored as strings through
                // ToString.
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_DELIMITER, CSVWriterTransformSetup.DEFAULT_DELIMITER, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS, CSVWriterTransformSetup.DEFAULT_QUOTE_STRING_DATA.ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_WRITE_LINE_DELIM_OPT, CSVWriterTransformSetup.DEFAULT_LINE_DELIMITER.ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_OUTPUT_HDR, CSVWriterTransformSetup.DEFAULT_WRITE_HDR.ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, CSVWriterTransformSetup.DEFAULT_COMMIT_TRAN, false);

                // CSV output is always written through the file IO controller.
                transformDef.IOController.Type = IOControllerType.eFileController;
            }
        }

        override protected ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new CSVWriterTransformAdapter(tfmDef);
        }
    }
}
