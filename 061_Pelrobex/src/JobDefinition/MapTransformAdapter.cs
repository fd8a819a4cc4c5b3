/*
 * Supplies the field and record rules for a map transform on top of
 * RenamableAttributeTableAdapter. Fields can be renamed and may hold an evaluated value instead of
 * an imported one. Field revisions and record parent changes are passed to the base class. A
 * record hash change gives each field with an empty import name a new hash and adds a
 * ChangeFieldHash revision for it to the propagate list. The constructor registers the adapter as
 * the base class's TransformTableAdapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Transform adapter for map (flat field-mapping) transforms.
    /// Supports field renaming, type assignment and evaluated fields – no
    /// hierarchical reshaping.
    /// </summary>
    internal class MapTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        public MapTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
            // The property is set as soon as the adapter exists, so the base class holds this
            // instance from construction onward.
            TransformTableAdapter = this;
        }

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // The eval flag is valid only if its text parses as a bool ("true" or "false",
            // case-insensitive). A null value fails because TryParse returns false for null.
            if (attribName == GlobalResources.XML_ATTR_FLD_IS_EVAL)
            {
                bool result;
                return bool.TryParse(value?.ToString(), out result);
            }
            // An eval value must have non-empty text; null is rejected.
            if (attribName == GlobalResources.XML_ATTR_FLD_EVAL_VALUE)
                return !string.IsNullOrEmpty(value?.ToString());
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<string>
            {
                "hashcode",
                GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_NAME,
                GlobalResources.XML_ATTR_FLD_TYPE
            };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            // The eval flag, eval value and log key columns are added to a newly built default
            // list, so the defaults themselves stay unchanged.
            var list = ((ITransformTableAdapter)this).GetDefaultAttributes();
            list.Add(GlobalResources.XML_ATTR_FLD_IS_EVAL);
            list.Add(GlobalResources.XML_ATTR_FLD_EVAL_VALUE);
            list.Add(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY);
            return list;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
            => null;

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // A missing or unparseable eval flag reads as false, because TryParse leaves result
            // false when parsing fails.
            if (field == GlobalResources.XML_ATTR_FLD_IS_EVAL)
            {
                if (value != null)
                {
                    bool result;
                    bool.TryParse(value.ToString(), out result);
                    return result;
                }
                return false;
            }

            // The log key comes from the field's stored attribute, not from value. A missing or
            // non-numeric attribute gives 0.
            if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
            {
                if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY))
                {
                    var result = 0;
                    int.TryParse(fld.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out result);
                    return result;
                }
                return 0;
            }
            return value;
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
            => value;

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId) => false;

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(
            TransformDefinition transformDefintion, string recordId)
        {
            throw new NotImplementedException();
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId) => true;
        bool ITransformTableAdapter.SupportsSelectableFields(string recordId) => false;
        bool ITransformTableAdapter.SupportsRenamableRecords() => false;

        /// <summary>
        /// Collects every record in this transform whose "id" attribute equals the input record id.
        /// One input record may therefore map to several outputs, or to none, which gives an empty
        /// list.
        /// </summary>
        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            var returnList = new List<string>();
            foreach (TransformRecordDefinition elem in TransformDefinition.RecordsByAttributeValue("id", inputRecordId))
                returnList.Add(elem.RecordId);
            return returnList;
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are matched by their import field name, not by the field name, which
            // map fields allow to be renamed.
            return new List<string> { GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId) => true;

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
            // Each parent field is copied with its name, hash code and type. The copy imports the
            // parent field of the same name, is not evaluated and has an empty eval value.
            TransformRecordDefinition newTfmRecDef =
                TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);

            foreach (TransformRecordField tfmFld in parentTfmRecDef)
            {
                TransformRecordField newFld = newTfmRecDef.CreateField(tfmFld.Name, tfmFld.HashCode);
                newFld.Type = tfmFld.Type;
                newFld.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, tfmFld.Name);
                newFld.SetAttribute(GlobalResources.XML_ATTR_FLD_IS_EVAL, false);
                newFld.SetAttribute(GlobalResources.XML_ATTR_FLD_EVAL_VALUE, string.Empty);
            }
            return newTfmRecDef;
        }

        /// <summary>
        /// Record renames and record deletes are ignored by this adapter, and no revisions are
        /// added for them.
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
            // Only fields whose import name is empty get a new hash. Each one also adds a
            // ChangeFieldHash revision, carrying the record id and the new hash, to
            // revisionPropagateList for the caller to pass on.
            TransformRecordDefinition tfmRecDef = TransformDefinition[revision.RecordId];

            foreach (TransformRecordField tfmFld in tfmRecDef.FieldsByAttributeValue(
                GlobalResources.XML_ATTR_IMPORT_FLD_NAME, string.Empty))
            {
                string newFieldHash = TransformDefinition.JobDefinition.GenerateHash();
                tfmFld.HashCode = newFieldHash;

                var fldRevision = new RecordRevision(tfmFld.Name, string.Empty, RevisionType.ChangeFieldHash)
                {
                    RecordId = tfmRecDef.RecordId,
                    NewFieldHash = newFieldHash
                };
                revisionPropagateList.Add(fldRevision);
            }
        }

        /// <summary>
        /// Reading this property on a map adapter always throws, so callers must not query IO
        /// controllers for map transforms.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
            => throw new NotSupportedException();

        bool ITransformTableAdapter.IsSortable => false;

        public TransformRecordFieldSort FieldSort
            => throw new NotImplementedException();
    }
}
