/*
 * Acts as the table adapter for database-writer transforms. Every field gets empty mapto and
 * SQL-operation attributes, and every new record gets an empty table name and where clause.
 * AddRecord copies each field of the parent record by name, hash and type. Field renames,
 * additions, deletions, type changes and hash changes are forwarded to the pass-through base.
 * Record renames, parent changes, record deletes and record hash changes do nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Every adapter member is an explicit interface implementation, so callers reach it only
    /// through ITransformTableAdapter.
    /// </summary>
    internal class DBWriterTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        public DBWriterTransformAdapter(TransformDefinition transformDefinition) : base(transformDefinition)
        {
        }

        #region ITransformTableAdapter Members

        /// <summary>
        /// AddRecord calls this for each copied field, and GetFieldMapFields lists both attributes
        /// so they appear in the field map.
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
            fld.SetAttribute("mapto", string.Empty);
            fld.SetAttribute(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP, string.Empty);
        }

        /// <summary>
        /// Accepts every attribute value, empty or not.
        /// </summary>
        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            return true;
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            var attribs = ((ITransformTableAdapter)this).GetDefaultAttributes();
            attribs.Add(GlobalResources.XML_ATTR_DB_WRITE_SQL_FLD_OP);
            attribs.Add("mapto");
            return attribs;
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

        /// <summary>
        /// Finds the parent transform through ParentId and returns the fields of its record with
        /// the same id, so that record must exist in the parent.
        /// </summary>
        System.Collections.Generic.IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            var tfmDefId = transformDefintion.ParentId;
            var parentTransformDef = transformDefintion.JobDefinition.TransformDefinition(tfmDefId);
            var recordDef = parentTransformDef.RecordDefById(recordId);
            return recordDef.GetEnumerator();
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

        /// <summary>
        /// Creates the record under parentTfmRecDef and sets its table name and where clause empty.
        /// Each parent field is then copied with the same name, hash and type and initialised with
        /// empty mapto and operation attributes.
        /// </summary>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            var recDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            recDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_DB_WRITE_TABLE, string.Empty);
            recDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_DB_WHERE_CLAUSE, string.Empty);
            foreach (var fldDef in parentTfmRecDef)
            {
                var recFld = recDef.CreateField(fldDef.Name, fldDef.HashCode);
                recFld.Type = fldDef.Type;
                ((ITransformTableAdapter)this).InitialiseField(recFld, true);
            }
            return recDef;
        }

        /// <summary>
        /// This method and ChangeParentId, OnRecordDelete and ChangeRecordHash accept their
        /// revision and change nothing.
        /// </summary>
        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionList)
        {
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
        /// Writers accept only the database IO controller.
        /// </summary>
        Pelrobex.Resources.IOControllerType[] ITransformTableAdapter.SupportedIOControllers => new[] {IOControllerType.eDBController};

        /// <summary>
        /// Field sorting is not supported: IsSortable is false and reading FieldSort throws.
        /// </summary>
        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable => false;

        #endregion ITransformTableAdapter Members
    }
}
