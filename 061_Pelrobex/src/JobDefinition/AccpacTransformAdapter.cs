/*
 * Adapts transform field tables for an Accpac-side transform by implementing the table-editing
 * interface explicitly, with many members passing straight to the renamable-attribute base class.
 * The field-map grid columns are the five default attributes plus the import flag and three ERP
 * mapping columns. When a grid cell is filled, GetFieldAttributeValue first decides whether the
 * field's record is one of this transform's own records (an Accpac field) or a field of the parent
 * import. When a row is written back, TranslateAttributeValue copies the map-to id into the field
 * name. InitialiseTransform must run first, since the value lookup and AddRecord both read the
 * stored transform definition.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Resources;
using System.Data;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    internal class AccpacTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        #region ITransformTableAdapter Members

        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // A name is valid only if it is one of the five default attributes; the value is never
            // inspected.
            return ((ITransformTableAdapter)this).GetDefaultAttributes().Contains(attribName);
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on every call, so callers such as GetFieldMapFields can append
            // to it without changing later results.
            return new List<string> { "hashcode", GlobalResources.XML_ATTR_IMPORT_FLD_NAME, 
                    GlobalResources.XML_ATTR_FLD_NAME, GlobalResources.XML_ATTR_FLD_TYPE, GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY };
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            List<string> fldMapFlds = ((ITransformTableAdapter)this).GetDefaultAttributes();
            // The finished list holds nine names: the five defaults, then the import flag, then
            // the three ERP mapping columns.
            fldMapFlds.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_DUP_MAP_FLD);

            return fldMapFlds;
        }

        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            // Returns null for every field and value, so no attribute is converted here.
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            TransformRecordDefinition recDef = fld.RecordDefinition;
            // If this transform has a record with the field's record hash, the field belongs to
            // the Accpac side; otherwise it is treated as a field of the parent import. This needs
            // _tfmDef, which InitialiseTransform sets.
            if (this._tfmDef.HasRecordByHash(recDef.HashCode))
            {
                /* If we are selecting an Accpac field, the ERP Map To Id = the actual field name*/
                if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY))
                    {
                        int keyAttrib = 0;
                        // TryParse leaves keyAttrib at zero when it fails, so "3" gives 3 while
                        // "abc" or an empty value gives 0.
                        int.TryParse(fld.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out keyAttrib);
                        return keyAttrib;
                    }
                    else
                    { return 0; }
                }
                else
                {
                    return value;
                }
            }
            else
            {
                /*We are dealing with a an Import field*/
                if (field == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
                {
                    // For an import field, both the import field name and the map-to id show the
                    // field's own name, and the log key is fixed at 0.
                    return fld.Name;
                }
                else if (field == GlobalResources.XML_GENERIC_TYPE_ATTR)
                {
                    return fld.Type;
                }
                else if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.Name;
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    return 0;
                }
                else
                {
                    return value;
                }
            }
        }

        object ITransformTableAdapter.TranslateAttributeValue(string attributeName, object value, DataRow record)
        {
            if (attributeName == GlobalResources.XML_ATTR_FLD_NAME)
            {
                // On write-back, the field name attribute takes the text of the row's ERP map-to
                // id column; every other attribute passes through unchanged.
                return record[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();
            }

            return value;
        }

        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefintion)
        {
            this._tfmDef = transformDefintion;
        }

        Resources.IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Reading this property always throws NotSupportedException, so callers must not query
            // the supported IO controllers for this adapter.
            get { throw new NotSupportedException(); }
        }

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        System.Collections.Generic.IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // The fields offered for a record come from the record with the same id in the parent
            // transform, found through the job definition by this transform's ParentId.
            return transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId).RecordDefById(recordId).GetEnumerator();
        }

        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string> { GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
        }

        bool ITransformTableAdapter.IsSortable
        {
            get { return false; }
        }

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        bool ITransformTableAdapter.SupportsRenamableFields(string recordId)
        {
            return true;
        }

        bool ITransformTableAdapter.SupportsSelectableFields(string recordId)
        {
            return true;
        }

        bool ITransformTableAdapter.SupportsRenamableRecords()
        {
            return true;
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            return true;
        }

        void ITransformTableAdapter.RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            // Field renames, field additions, parent-id changes, and field type and hash changes
            // go to the base class. Record renames, deletions and record hash changes have empty
            // bodies and are ignored.
            base.RenameField(revision, revisionPropagateList);
        }

        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
            return base.AddField(recordId, revision);
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            // The new record is created under the parent record. Its import id attribute is then
            // set to the parent's record id, so the output record points back to its source
            // record.
            TransformRecordDefinition newRecord = this._tfmDef.CreateTransformRecord(newRecordId, parentTfmRecDef);
            newRecord.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, parentTfmRecDef.RecordId);
            return newRecord;
        }

        void ITransformTableAdapter.RenameRecord(RecordRevision revision)
        {
        }

        void ITransformTableAdapter.ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            base.ChangeRecordParentId(revision, revisionPropagateList);
        }

        void ITransformTableAdapter.OnFieldDelete(RecordRevision revision)
        {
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

        #endregion
    }
}
