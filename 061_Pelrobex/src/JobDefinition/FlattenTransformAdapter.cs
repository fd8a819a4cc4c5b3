/*
 * Merges the parent transform's chosen flatten-to record and every record nested below it into one
 * record, while records outside that subtree are copied one to one. The target record id is kept
 * in the transform options and read through FlattenToOption. Each merged field is tagged with its
 * source record id and original field name, which is how GetInputField and GetFieldsByImportRecId
 * find it again. Revision handlers first ask RequiresParentRecordFieldList whether the record lies
 * in the flattened subtree. If it does, they edit the merged field and emit a new revision under
 * the flattened name; if not, they edit the same-named record and forward the revision.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.JobDefinition
{
    class FlattenTransformAdapter : RenamableAttributeTableAdapter, ITransformTableAdapter
    {
        public FlattenTransformAdapter(TransformDefinition transformDefinition)
            : base(transformDefinition)
        {
            // Points TransformTableAdapter at this instance, so the calls made through it below,
            // such as GetDefaultAttributes and RequiresParentRecordFieldList, land on this class's
            // own implementations.
            this.TransformTableAdapter = this;
        }

        /// <summary>
        /// An empty string means there is no target: GetParentRecordFieldList then merges nothing,
        /// and OnRecordDelete sets this value when the target record is deleted.
        /// </summary>
        private String FlattenToOption {
            get {
                return this.TransformDefinition.Options.GetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
            }
            set {
                this.TransformDefinition.Options.SetProperty(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT, value);
            }
        }

        public void InitialiseField(TransformRecordField fld, Boolean initialisingTransform)
        { }

        /// <summary>
        /// Only the import flag field name is rejected; every other name, with any value, is
        /// accepted.
        /// </summary>
        public Boolean IsValidAttribute(String attribName, Object value)
        {
            return attribName != Pelrobex.Resources.GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD;
        }

        /// <summary>
        /// Builds a new list on each call, so GetFieldMapFields can append to it without affecting
        /// later callers; the import id and import field name are the tags that merged fields
        /// carry.
        /// </summary>
        public List<String> GetDefaultAttributes()
        {
            return new List<String>() { 
                "hashcode", 
                Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, 
                Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME, 
                Pelrobex.Resources.GlobalResources.XML_ATTR_FLD_TYPE, 
                Pelrobex.Resources.GlobalResources.XML_ATTR_FLD_NAME };
        }

        public List<String> GetFieldMapFields()
        {
            List<String> pbFields = this.TransformTableAdapter.GetDefaultAttributes();

            pbFields.Add(Pelrobex.Resources.GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD);

            return pbFields;
        }

        public Object CastAttributeToType(String field, Object value)
        {
            return null;
        }

        public Object GetFieldAttributeValue(String field, Object value, TransformRecordField fld)
        {
            return value;
        }

        public Object TranslateAttributeValue(String attributeName, Object value, DataRow record)
        {
            return value;
        }

        /// <summary>
        /// Builds a new record definition and, when a flatten-to record is set, fills it with the
        /// merged fields of that record and all its descendants, taken from the transform named by
        /// the given definition's ParentId.
        /// </summary>
        public IEnumerator<TransformRecordField> GetParentRecordFieldList(TransformDefinition transformDefintion, String recordId)
        {
            JobDefinition jobDef = this.TransformDefinition.JobDefinition;

            TransformRecordDefinition tfmRecDef = new TransformRecordDefinition(jobDef.XmlHelper, this.TransformDefinition);

            String flattenToRecord = this.FlattenToOption;
            TransformDefinition tfmDefParent = jobDef.TransformDefinition(transformDefintion.ParentId);
            if (flattenToRecord != String.Empty)
            {
                TransformRecordDefinition flattenRecDef = tfmDefParent.RecordDefById(flattenToRecord);
                SetFlattenFieldsRecursive(tfmRecDef, tfmDefParent, flattenRecDef);
            }

            return tfmRecDef.GetEnumerator();
        }

        /// <summary>
        /// True when recordId is the flatten-to record itself, or a record that the parent's
        /// flatten-to record reports as a nested sibling, meaning its fields live inside the merged
        /// record here rather than in a record of their own.
        /// </summary>
        public Boolean RequiresParentRecordFieldList(String recordId)
        {
            String flattenToRecord = this.FlattenToOption;
            return flattenToRecord == recordId || this.TransformDefinition.ParentTransform[flattenToRecord].IsRecordNestedSibling(recordId);
        }

        public Boolean SupportsRenamableFields(String recordId)
        {
            return true;
        }

        public Boolean SupportsSelectableFields(String recordId)
        {
            return this.TransformTableAdapter.RequiresParentRecordFieldList(recordId);
        }

        public Boolean SupportsRenamableRecords()
        {
            return false;
        }
        /// <summary>
        /// Maps an upstream record id to the records here that hold its fields. A record copied one
        /// to one keeps its id. Otherwise the id maps to the flatten-to record if any field there
        /// carries it as import id, and to nothing if none does. Example: with target Order and
        /// Line merged into it, Line gives [Order], and an unknown id gives an empty list.
        /// </summary>
        public override List<String> TranslateInputRecordIdToOutputs(String inputRecordId)
        {
            List<String> recordIdList = new List<String>();

            if (this.TransformDefinition.HasRecord(inputRecordId))
            {
                recordIdList.Add(inputRecordId);
            }
            else
            {
                String flattenToRecord = this.FlattenToOption;

                if (this.TransformDefinition.RecordDefById(flattenToRecord)
                        .FieldsByAttributeValue(Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, inputRecordId).Count > 0)
                    recordIdList.Add(flattenToRecord);
            }

            return recordIdList;
        }

        /// <summary>
        /// A merged field is identified by source record id plus original name, because its
        /// flattened name may carry a prefix.
        /// </summary>
        public List<String> InputFieldKeyAttributes()
        {
            return new List<String>() { Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME };
        }

        /// <summary>
        /// The inverse test for the parent record id: an upstream record is added as a record of
        /// its own only when it falls outside the flattened subtree.
        /// </summary>
        public Boolean AutoAddRecordToTransform(String parentRecordId)
        {
            String flattenToRecord = this.FlattenToOption;
            return flattenToRecord != parentRecordId 
                && !this.TransformDefinition.ParentTransform[flattenToRecord].IsRecordNestedSibling(parentRecordId);
        }

        /// <summary>
        /// For flattened records the field keeps its generated name, so a rename upstream changes
        /// only its type and recorded import name, and sends a type-change revision under the
        /// flattened name and record.
        /// </summary>
        public override void RenameField(RecordRevision revision, RevisionList revisionPropagateList)
        {
            if (this.TransformTableAdapter.RequiresParentRecordFieldList(revision.RecordId))
            {
                TransformRecordField flattenFld = this.GetInputField(revision.RecordId, revision.FieldName);
                // GetInputField gives null when zero or several fields match; the rename is then
                // dropped, and nothing changes or is propagated.
                if (flattenFld != null)
                {
                    flattenFld.Type = revision.FieldType;
                    flattenFld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME, revision.NewFieldName);

                    // The new name argument is empty because the name seen downstream stays the
                    // same.
                    RecordRevision propRevision = new RecordRevision(flattenFld.Name, String.Empty, RevisionType.ChangeFldType);
                    propRevision.RecordId = flattenFld.RecordDefinition.RecordId;
                    propRevision.FieldType = revision.FieldType;

                    revisionPropagateList.Add(propRevision);
                }
            }
            else
            {
                // Outside the subtree the same-named field is renamed in place and the incoming
                // revision is forwarded; FieldByName is dereferenced directly, so the field must
                // exist.
                this.TransformDefinition.RecordDefById(revision.RecordId).FieldByName(revision.FieldName).Name = revision.NewFieldName;
                revisionPropagateList.Add(revision);
            }
        }

        public override TransformRecordField AddField(String recordId, RecordRevision revision)
        {
            // The check uses the revision's record id; a flattened record gets its fields only
            // from the parent's records.
            if (this.TransformTableAdapter.RequiresParentRecordFieldList(revision.RecordId))
                throw new JobDefinitionException(String.Format(JobDefinitionRsrc.TFM_DEF_FLAT_CANNOT_ADD_FLDS, this.TransformDefinition.TransformId, revision.RecordId));

            return base.AddField(recordId, revision);
        }

        /// <summary>
        /// Refuses ids in the flattened subtree. Otherwise it creates a record under
        /// parentTfmRecDef with an empty filter condition, and copies each field's name, hash code
        /// and type from parentTfmRecDef. ChangeParentId passes in the parent transform's record
        /// with the same id, so the new record mirrors it.
        /// </summary>
        public TransformRecordDefinition AddRecord(TransformRecordDefinition parentTfmRecDef, String newRecordId)
        {
            if (this.TransformTableAdapter.RequiresParentRecordFieldList(newRecordId))
                throw new JobDefinitionException(String.Format(JobDefinitionRsrc.TFM_DEF_FLAT_CANNOT_ADD_REC, this.TransformDefinition.TransformId));

            TransformRecordDefinition newTfmRecDef = this.TransformDefinition
                .CreateTransformRecord(newRecordId, parentTfmRecDef );

            newTfmRecDef.SetAttribute(Pelrobex.Resources.GlobalResources.XML_ATTR_TFM_FLTR_CONDITION, String.Empty);

            foreach (TransformRecordField fld in parentTfmRecDef)
            {
                TransformRecordField newFld = newTfmRecDef.CreateField(fld.Name, fld.HashCode);
                newFld.Type = fld.Type;
            }

            return newTfmRecDef;
        }

        /// <summary>
        /// Retags merged fields from the old source id to the new one, and moves the flatten-to
        /// option along when the target itself is renamed; no revision is added.
        /// </summary>
        public override void RenameRecord(RecordRevision revision)
        {
            String newId = revision.NewRecordId;
            String oldId = revision.RecordId;

            foreach (TransformRecordField fld in this.GetFieldsByImportRecId(oldId))
                fld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, newId);

            // Update 'flatten to' setting
            if (this.FlattenToOption == oldId)
                this.FlattenToOption = newId;
        }

        public void ChangeParentId(RecordRevision revision, RevisionList revisionPropagateList)
        {
            String flattenToRecordId = this.FlattenToOption;
            TransformDefinition parentTransDef = this.TransformDefinition.ParentTransform;

            // FlattenToFlatten matches no case, so a move within the subtree changes nothing and
            // propagates nothing.
            switch (this.ParentIdRecordChangeType(revision))
            {
                case RecordParentIdChangeType.FromOuterToFlatten:
                    {
                        // The record moved into the flattened subtree, so its separate copy here
                        // is removed and downstream is told to delete it.
                        this.TransformDefinition.DeleteRecord(revision.RecordId, true);

                        RecordRevision delRecRevision = new RecordRevision(RevisionType.DeleteRecord);
                        delRecRevision.RecordId = revision.RecordId;
                        revisionPropagateList.Add(delRecRevision);
                        break;
                    }
                case RecordParentIdChangeType.FromFlattenToOuter:
                    {
                        // The record moved out of the subtree. It gets its own copied record, and
                        // downstream is told about it under its new parent. The fields it had
                        // added to the merged record are then deleted, each with a DeleteField
                        // revision on the flatten-to record.
                        String recordId = revision.RecordId;
                        this.TransformTableAdapter.AddRecord(this.TransformDefinition.ParentTransform[recordId], recordId);

                        RecordRevision newRecRevision = new RecordRevision(RevisionType.NewRecord);
                        newRecRevision.RecordId = recordId;
                        newRecRevision.ParentId = revision.NewParentId;
                        revisionPropagateList.Add(newRecRevision);

                        TransformRecordDefinition flattenToRecDef = this.TransformDefinition[this.FlattenToOption];
                        foreach (TransformRecordField fld in this.GetFieldsByImportRecId(recordId))
                        {
                            flattenToRecDef.DeleteFieldByName(fld.Name);

                            RecordRevision delRevision = new RecordRevision(fld.Name, String.Empty, RevisionType.DeleteField);
                            delRevision.RecordId = this.FlattenToOption;
                            revisionPropagateList.Add(delRevision);
                        }
                        break;
                    }
                case RecordParentIdChangeType.OuterToOuter:
                    base.ChangeRecordParentId(revision, revisionPropagateList);
                    break;
            }
        }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 is none of the named cases.
        /// </summary>
        enum RecordParentIdChangeType { FromFlattenToOuter = 1, FromOuterToFlatten, OuterToOuter, FlattenToFlatten };

        /// <summary>
        /// Uses two facts: whether the parent transform now places the record under the flatten-to
        /// record, and whether this transform holds a record with that id. Both true gives
        /// FromOuterToFlatten, and neither gives FromFlattenToOuter. Parent only gives
        /// FlattenToFlatten, and here only gives OuterToOuter.
        /// </summary>
        RecordParentIdChangeType ParentIdRecordChangeType(RecordRevision revision)
        {
            String flattenToRecordId = this.FlattenToOption;
            String recordId = revision.RecordId;
            Boolean isInParent = this.IsRecordSiblingInParentTransform(recordId);
            Boolean isInChildTrans = this.TransformDefinition.HasRecord(recordId);

            if (isInParent && isInChildTrans)
                return RecordParentIdChangeType.FromOuterToFlatten;
            else if (!isInParent && !isInChildTrans)
                return RecordParentIdChangeType.FromFlattenToOuter;
            else if (isInParent && !isInChildTrans)
                return RecordParentIdChangeType.FlattenToFlatten;
            else
                return RecordParentIdChangeType.OuterToOuter;
        }

        Boolean IsRecordSiblingInParentTransform(String recordId)
        {
            return this.TransformDefinition.ParentTransform[this.FlattenToOption].IsRecordNestedSibling(recordId);
        }

        /// <summary>
        /// In the flatten-to record, fields match on their import field name, and each match gets
        /// its own cloned revision carrying the flattened name and record id. Elsewhere fields
        /// match on their name, and the incoming revision is forwarded once per match.
        /// </summary>
        public override void DeleteField( RecordRevision revision, RevisionList revisionPropagateList)
        {
            List<String> recordIdList = this.TranslateInputRecordIdToOutputs(revision.RecordId);
            foreach (String recId in recordIdList)
            {
                TransformRecordDefinition tfmRecDef = this.TransformDefinition.RecordDefById(recId);

                String attrName = Pelrobex.Resources.GlobalResources.XML_ATTR_FLD_NAME;
                Boolean isFlattenRec = false;
                if (this.TransformTableAdapter.RequiresParentRecordFieldList(recId))
                {
                    attrName = Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME;
                    isFlattenRec = true;
                }

                List<TransformRecordField> fldList = tfmRecDef.FieldsByAttributeValue(attrName, revision.FieldName);
                foreach (TransformRecordField fld in fldList)
                {
                    if (isFlattenRec)
                    {
                        RecordRevision newRevision = revision.MemberwiseClone();
                        newRevision.FieldName = fld.Name;
                        newRevision.RecordId = recId;
                        revisionPropagateList.Add(newRevision);
                    }
                    else
                    {
                        revisionPropagateList.Add(revision);
                    }

                    tfmRecDef.DeleteFieldByName(fld.Name);
                }

            }
        }

        /// <summary>
        /// If the deleted record exists here, only the flatten-to option is cleared when it was the
        /// target, and the revision stays in the list. Otherwise the record was merged: its
        /// revision is swapped for one DeleteField per contributed field, and those fields are
        /// removed. Example: Line, merged as Line_Id and Qty into Order, yields two DeleteField
        /// revisions on Order.
        /// </summary>
        public void OnRecordDelete(RecordRevision revision, RevisionList revisionPropagateList)
        {
            String recordId = revision.RecordId;

            if (this.TransformDefinition.HasRecord(recordId))
            {
                if (this.FlattenToOption == recordId)
                    this.FlattenToOption = String.Empty;

                return;
            }
            else
            { 
                String flattenToRecordId = this.FlattenToOption;
                TransformRecordDefinition flattenToRecDef = this.TransformDefinition.RecordDefById(flattenToRecordId);
                List<TransformRecordField> flds = this.GetFieldsByImportRecId(recordId);

                revisionPropagateList.Remove(revision);
                foreach (TransformRecordField fld in flds)
                {
                    RecordRevision delRevision = new RecordRevision(fld.Name, null, RevisionType.DeleteField);
                    delRevision.RecordId = flattenToRecordId;
                    revisionPropagateList.Add(delRevision);

                    flattenToRecDef.DeleteFieldByName(fld.Name);
                }
            }
        }

        /// <summary>
        /// Returns the merged field only when exactly one field in the flatten-to record matches
        /// both the source record id and the original name; otherwise null.
        /// </summary>
        TransformRecordField GetInputField(String impRecId, String impFldName)
        {
            List<KeyValuePair<String, String>> attributes = new List<KeyValuePair<String, String>>();
            attributes.Add(new KeyValuePair<string,string>( Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, impRecId));
            attributes.Add(new KeyValuePair<string,string>( Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME, impFldName));

            List<TransformRecordField> flds = this.TransformDefinition[this.FlattenToOption].FieldsByAttributeValue(attributes);
            if (flds.Count == 1)
            {
                return flds[0];
            }

            return null;
        }

        /// <summary>
        /// Every merged field in the flatten-to record that came from the given source record; the
        /// list may be empty.
        /// </summary>
        List<TransformRecordField> GetFieldsByImportRecId(String impRecId)
        {
            return this.TransformDefinition.RecordDefById(this.FlattenToOption).FieldsByAttributeValue(Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, impRecId);
        }

        /// <summary>
        /// Adds each field of the incoming record, then of its descendants depth first, to
        /// resultantRecDef with its type and its source tags. A clashing name gets the source
        /// record id and an underscore as prefix: with Order holding Id, Line's Id becomes Line_Id.
        /// The target's own fields keep their hash codes, and nested fields get new hash codes from
        /// their source record.
        /// </summary>
        void SetFlattenFieldsRecursive(TransformRecordDefinition resultantRecDef, TransformDefinition incomingTranDef, TransformRecordDefinition incomingRecDef)
        {
            String resultantRecDefId = incomingRecDef.RecordId;
            String flattenedRecId = this.FlattenToOption;

            foreach (TransformRecordField incFld in incomingRecDef)
            {
                String incFldName = incFld.Name;

                if (resultantRecDef.HasField(incFldName))
                    incFldName = incomingRecDef.RecordId + "_" + incFld.Name;

                String incFldHash;
                if (resultantRecDefId == flattenedRecId)
                    incFldHash = incFld.HashCode;
                else
                    incFldHash = incomingRecDef.CreateFieldHashCode();

                TransformRecordField newFld = resultantRecDef.CreateField(incFldName, incFldHash);
                newFld.Type = incFld.Type;
                newFld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_GENERIC_IMPORT_ID_ATTR, resultantRecDefId);
                newFld.SetAttribute(Pelrobex.Resources.GlobalResources.XML_ATTR_IMPORT_FLD_NAME, incFld.Name);
            }

            foreach (TransformRecordDefinition nestRec in incomingTranDef.TransformRecordsByParent(resultantRecDefId))
            {
                SetFlattenFieldsRecursive(resultantRecDef, incomingTranDef, nestRec);
            }
        }

        /// <summary>
        /// Mirrors RenameField for a type change: the merged field is retyped and reported under
        /// its flattened name, and nothing happens without a unique match. Outside the subtree the
        /// same-named field is retyped and the revision forwarded.
        /// </summary>
        public void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList)
        {
            if (this.TransformTableAdapter.RequiresParentRecordFieldList(revision.RecordId))
            {
                TransformRecordField flattenField = this.GetInputField(revision.RecordId, revision.FieldName);
                if (flattenField != null)
                {
                    flattenField.Type = revision.FieldType;

                    RecordRevision propRevision = new RecordRevision(flattenField.Name, String.Empty, RevisionType.ChangeFldType);
                    propRevision.RecordId = flattenField.RecordDefinition.RecordId;
                    propRevision.FieldType = revision.FieldType;

                    revisionPropagateList.Add(propRevision);
                }
            }
            else
            {
                this.TransformDefinition.RecordDefById(revision.RecordId).FieldByName(revision.FieldName).Type = revision.FieldType;
                revisionPropagateList.Add(revision);
            }
        }

        /// <summary>
        /// Same pattern as ChangeFieldType, copying NewFieldHash onto the merged field or onto the
        /// same-named field.
        /// </summary>
        public void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList)
        {
            if (this.TransformTableAdapter.RequiresParentRecordFieldList(revision.RecordId))
            {
                TransformRecordField flattenField = this.GetInputField(revision.RecordId, revision.FieldName);
                if (flattenField != null)
                {
                    flattenField.HashCode = revision.NewFieldHash;

                    RecordRevision propRevision = new RecordRevision(flattenField.Name, String.Empty, RevisionType.ChangeFieldHash);
                    propRevision.RecordId = flattenField.RecordDefinition.RecordId;
                    propRevision.NewFieldHash = revision.NewFieldHash;

                    revisionPropagateList.Add(propRevision);
                }
            }
            else
            {
                this.TransformDefinition.RecordDefById(revision.RecordId).FieldByName(revision.FieldName).HashCode = revision.NewFieldHash;
                revisionPropagateList.Add(revision);
            }
        }

        /// <summary>
        /// Record hash changes are not acted on; nothing changes and nothing is added to the list.
        /// </summary>
        public void ChangeRecordHash(RecordRevision revision, Pelrobex.JobDefinition.Revisioning.RevisionList revisionPropagateList)
        { }
        
        /// <summary>
        /// Supported IO controllers and field sort are unavailable, and both getters throw
        /// NotSupportedException.
        /// </summary>
        public Pelrobex.Resources.IOControllerType[] SupportedIOControllers
        {
            get { throw new NotSupportedException(); }
        }

        public Boolean IsSortable
        {
            get { return false; }
        }

        public TransformRecordFieldSort FieldSort
        {
            get { throw new NotSupportedException(); }
        }
    }
}
