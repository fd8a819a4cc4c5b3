/*
 * Adapts a transform whose records mirror the records of a parent transform, and answers the field
 * map's questions about attributes, record listing and revisions through explicit
 * ITransformTableAdapter members. InitialiseTransform must run first, because it stores the
 * transform in _tfmDef, which GetFieldAttributeValue and AddRecord read. Attribute values depend
 * on which transform owns the field. Fields of records held by this transform report their stored
 * attributes, while fields of parent input records supply defaults taken from their name and type.
 * Rename, add, type and hash revisions of fields, and parent-id changes, go to the base class;
 * field and record deletes, record renames and record-hash changes do nothing.
 */
namespace Pelrobex.JobDefinition
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Pelrobex.Resources;
    using Pelrobex.JobDefinition.Revisioning;
    using System.Data;

    #endregion

    internal class Sage200TransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        #region ITransformTableAdapter Members


        /// <summary>
        /// Fields need no setup when they are created or when the transform is initialised.
        /// </summary>
        void ITransformTableAdapter.InitialiseField(TransformRecordField fld, bool initialisingTransform)
        {
        }

        bool ITransformTableAdapter.IsValidAttribute(string attribName, object value)
        {
            // The value is ignored: a name is valid exactly when it is in the default list, so
            // "maxlength" passes but the map-to-ID column does not.
            return ((ITransformTableAdapter)this).GetDefaultAttributes().Contains(attribName);
        }

        List<string> ITransformTableAdapter.GetDefaultAttributes()
        {
            // A new list is built on every call, so callers such as GetFieldMapFields can add to
            // it without changing what later calls return.
            return new List<string>() { "hashcode",
                                        GlobalResources.XML_ATTR_IMPORT_FLD_NAME,
                                        GlobalResources.XML_ATTR_FLD_NAME,
                                        GlobalResources.XML_ATTR_FLD_TYPE,
                                        GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY,
                                        "maxlength"};
        }

        List<string> ITransformTableAdapter.GetFieldMapFields()
        {
            List<string> fldMapFlds = ((ITransformTableAdapter)this).GetDefaultAttributes();
            // These four extra entries are field-map columns only; IsValidAttribute still rejects
            // them because they are not in the default list.
            fldMapFlds.Add(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_MAP_TO_DESC_FLD);
            fldMapFlds.Add(GlobalResources.TFM_SETUP_ERP_DUP_MAP_FLD);
            return fldMapFlds;
        }

     
        object ITransformTableAdapter.CastAttributeToType(string field, object value)
        {
            return null;
        }

        object ITransformTableAdapter.GetFieldAttributeValue(string field, object value, TransformRecordField fld)
        {
            // A field belongs to this transform's output when its record's hash is found in
            // _tfmDef; any other field is treated as a field of a parent input record.
            TransformRecordDefinition recDef = fld.RecordDefinition;

            // check if it is an erp table definition...

            if (_tfmDef.HasRecordByHash(recDef.HashCode))
            {
                if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.AttributeByName(GlobalResources.XML_ATTR_FLD_NAME);
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY))
                    {
                        int logKey = 0;
                        // TryParse leaves logKey at 0 when the stored text is not an integer, so a
                        // non-numeric value yields 0, the same as a missing attribute.
                        Int32.TryParse(fld.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out logKey);
                        return logKey;
                    }
                    return 0;
                }
                else
                {
                    return value;
                }
            }
            else // otherwise we are looking at the input sage fields
            {

                if (field == GlobalResources.XML_ATTR_IMPORT_FLD_NAME)
                {
                    return fld.Name;
                }
                else if (field == GlobalResources.XML_ATTR_FLD_TYPE || field == GlobalResources.XML_GENERIC_TYPE_ATTR)
                {
                    // Both the field type attribute and the generic type attribute read the input
                    // field's own type.
                    return fld.Type;
                }
                else if (field == GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD)
                {
                    return fld.Name; // initially, we will default the name to the same as the input field.
                }
                else if (field == GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)
                {
                    // Input fields start with no log key.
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
            // The output field name comes from the row's map-to-ID column, not from the value
            // passed in; a row mapping to "CustRef" yields "CustRef" whatever its name column
            // holds.
            if (attributeName == GlobalResources.XML_ATTR_FLD_NAME)
            {
                return record[GlobalResources.TFM_SETUP_ERP_MAP_TO_ID_FLD].ToString();
            }
            return value;
        }

        void ITransformTableAdapter.InitialiseTransform(TransformDefinition transformDefintion)
        {
            // GetFieldAttributeValue and AddRecord read _tfmDef, so this must run before either of
            // them.
            _tfmDef = transformDefintion;
        }

        // We want to display the input record field in the left box.

        bool ITransformTableAdapter.RequiresParentRecordFieldList(string recordId)
        {
            return true;
        }

        IEnumerator<TransformRecordField> ITransformTableAdapter.GetParentRecordFieldList(TransformDefinition transformDefintion, string recordId)
        {
            // ParentId must name a transform in the job definition, and recordId must name a
            // record in that transform; the returned enumerator walks that parent record's fields.
            TransformDefinition parentTfmDef = transformDefintion.JobDefinition.TransformDefinition(transformDefintion.ParentId);
            TransformRecordDefinition tfmRecDef = parentTfmDef.RecordDefById(recordId);

            return tfmRecDef.GetEnumerator();
        }

        // For this class the key attribute is the field name.
        List<string> ITransformTableAdapter.InputFieldKeyAttributes()
        {
            return new List<string>() { GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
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

        List<string> ITransformTableAdapter.TranslateInputRecordIdToOutputs(string inputRecordId)
        {
            return base.TranslateInputRecordIdToOutputs(inputRecordId);
        }

        bool ITransformTableAdapter.AutoAddRecordToTransform(string parentRecordId)
        {
            // Every parent record is accepted for automatic addition.
            return true;
        }


        void ITransformTableAdapter.RenameField(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        {
            base.RenameField(revision, revisionPropagateList);
        }

        /// <summary>
        /// This will add a new field to the transform reflecting the new field in the parent
        /// transform.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="revision"></param>
        /// <returns></returns>
        TransformRecordField ITransformTableAdapter.AddField(string recordId, RecordRevision revision)
        {
           return base.AddField(recordId, revision);
        }

        TransformRecordDefinition ITransformTableAdapter.AddRecord(TransformRecordDefinition parentTfmRecDef, string newRecordId)
        {
            TransformRecordDefinition newRecordDef = _tfmDef.CreateTransformRecord(newRecordId, parentTfmRecDef);
            // The parent record's id is stored as the import id attribute; GenerateRevisionList in
            // the system connector adapter reads it back to find the matching parent record.
            newRecordDef.Attributes.SetAttribute(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, parentTfmRecDef.RecordId);
            return newRecordDef;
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

        IOControllerType[] ITransformTableAdapter.SupportedIOControllers
        {
            // Reading this property throws NotSupportedException.
            get { throw new NotSupportedException(); }
        }
        #region ITransformTableAdapter Members


        bool ITransformTableAdapter.IsSortable
        {
            // IsSortable reports false; FieldSort below throws NotSupportedException if it is
            // read.
            get { return false; }
        }

        public TransformRecordFieldSort FieldSort
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #endregion
    }
}
