/*
 * Lets a sort transform handle its records and fields as a pass-through of its parent. Records are
 * copied field by field from the parent, and most revisions are forwarded to the base adapter.
 * Each field carries a sort key and a sort direction as integers. Parent field lists, IO
 * controllers and field sorting are not supported and throw or return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Connectors;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    internal class SortTransformAdapter : PassThroughTableAdapter, ITransformTableAdapter
    {
        #region Construction
        public SortTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
        }
        #endregion
        #region Properties
        #endregion

        #region Methods
        #region Public methods
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            int intVal;
            // Only the sort key and sort direction are checked, and they must parse as non-zero
            // integers. For example, "2" passes, while "0" or "abc" fails; any other attribute
            // always passes.
            return ((attribName != GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY && attribName != GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR) || (int.TryParse(value.ToString(), out intVal) && intVal != 0));
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on each call, so GetFieldMapFields can append to it without
            // affecting later callers.
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            List<string> list = ((ITransformTableAdapter)this).GetDefaultAttributes();
            list.Add(GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY);
            list.Add(GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR);
            return list;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null; // all values for our attributes are string
        }

        /// <summary>
        /// Sort key and direction come back as integers, and a null value gives 0. All other
        /// attributes are returned unchanged.
        /// </summary>
        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            if (field == GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY)
            {
                if (value != null)
                {
                    int intVal;
                    // A value that does not parse leaves intVal at 0, so for example "x" reads as
                    // 0, the same as not set.
                    int.TryParse(value.ToString(), out intVal);
                    return intVal;
                }
                else return 0;
            }
            else if (field == GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR)
            {
                if (value != null)
                {
                    int intVal;
                    int.TryParse(value.ToString(), out intVal);
                    return intVal;
                }
                else
                    return 0;
            }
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
        /// Only to be called where RequiresParentRecordFieldList is true, and for this adapter it
        /// never is.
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
            return false; // record mapping will be made based on record ids.
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            // Input fields are matched to these fields by field name alone.
            return new List<string> { GlobalResources.XML_ATTR_FLD_NAME };
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true; // will be added when attempt to change the addrectotfm attribute in AddRecordPropagator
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
        /// The new record is created from the parent record definition, and every parent field is
        /// copied with the same name, hash code and type. This keeps the sort transform a
        /// field-for-field pass-through.
        /// </summary>
        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            TransformRecordDefinition recDef = TransformDefinition.CreateTransformRecord(newRecordId, parentTfmRecDef);
            foreach (TransformRecordField fld in parentTfmRecDef)
                recDef.CreateField(fld.Name, fld.HashCode).Type = fld.Type;
            return recDef;
        }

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
        /// Calling SupportedIOControllers or FieldSort throws; IsSortable returns false.
        /// </summary>
        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            get { throw new NotSupportedException(); }
        }

        TransformRecordFieldSort ITransformTableAdapter.FieldSort => throw new NotSupportedException();
        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }
        #endregion

        #region INTERNAL
        #region AddRecordTransformHandler Methods

        #endregion
        #endregion
        #endregion
    }
}
