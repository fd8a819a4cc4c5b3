/*
 * Connects a child transform definition to a parent and keeps the child's records and fields in
 * step with it. TryConnectParent first checks the type pairing. It may then seed records down the
 * child's subtree, sets ParentId and validates the field map. Hard mismatches throw; fields that
 * could be added or removed throw a confirmation exception until the caller passes the matching
 * confirm flags. After confirmation the changes are pushed as revision lists through
 * RevisionPropagator and the map is validated again, while the protected helpers copy parent
 * top-record fields into child records, matched by hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Data.Model;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Base for per-transform adapters; the wrapped TransformDefinition is fixed at construction
    /// and the connect and copy helpers change it in place.
    /// </summary>
    public abstract class TableAdapter
    {
        /// <summary>
        /// Subclasses implement these per transform type; none of them is called from this class,
        /// whose own AddField is a separate protected overload.
        /// </summary>
        public abstract bool RecordPropagatesToChildTransform(string parentRecordId);
        public abstract List<string> TranslateInputRecordIdToOutputs(string inputRecordId);
        public abstract void RenameField(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract TransformRecordField AddField(string recordId, RecordRevision revision);
        public abstract void DeleteField(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract void RenameRecord(RecordRevision revision);
        public abstract void AddRecord(RecordRevision revision);
        public abstract void ChangeRecordParentId(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract void ChangeFieldType(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract void ChangeRecordHash(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract void ChangeFieldHash(RecordRevision revision, RevisionList revisionPropagateList);
        public abstract void SwapFieldHash(RecordRevision revision, RevisionList revisionPropagateList);

        protected TransformDefinition TransformDefinition { get; }

        public TableAdapter(TransformDefinition tfmDef)
        {
            TransformDefinition = tfmDef;
        }

        public virtual RevisionList TryConnectParent(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory, bool confirmAddMissingFields, bool confirmRemoveExtraFields = false)
        {
            parentTfmDef.CheckArgumentNotNull("parentTfmDef");

            // The pairing test compares the integer value of each TransformType with 100.
            // Connecting is refused only when the parent is below 100 and this transform is eRead;
            // a parent at 100 or above is accepted whatever this transform is.
            bool oldConnectionUsesTransform = (int)parentTfmDef.TransformType >= 100;
            bool neitherUsesTransform = (int)parentTfmDef.TransformType < 100 && TransformDefinition.TransformType != TransformTypes.eRead;
            if (!(oldConnectionUsesTransform || neitherUsesTransform))
            {
                throw new JobDefinitionAggregateException(JobDefinitionRsrc.TFM_TRY_CONNECT_CHILD_CONNECT,
                                                          new() { new JobDefinitionException(JobDefinitionRsrc.TFM_TRY_CONNECT_CHILD_CONNECT_1), 
                                                                  new JobDefinitionException(JobDefinitionRsrc.TFM_TRY_CONNECT_CHILD_CONNECT_2) });

            }

            // Let's add transform / parent-records in if we can.
            if (parentTfmDef.TransformRecordCount() > 0 && TransformDefinition.TransformRecordCount() == 0 &&
                (int)TransformDefinition.TransformType >= 100 && CanAutoAddTransformRecords(TransformDefinition))
            {
                // Records are seeded only when the parent has records, this transform has none and
                // is 100 or above. CanAutoAddTransformRecords runs first in the condition and
                // throws if any descendant fails, so the whole subtree is checked before anything
                // is added.
                AddTransformRecords(parentTfmDef, TransformDefinition);
            }

            // ParentId is set before validation; the hard-error, confirmation and
            // missing-parent-field paths each clear it again, so those rejections leave the child
            // unparented.
            TransformDefinition.ParentId = parentTfmDef.TransformId;

            var fldMapChecker = new TransformFieldMapValidator(parentTfmDef, tableAdapterFactory, new());
            var result = fldMapChecker.ValidateForConnect();

            if (result.HardErrors.Count > 0)
            {
                TransformDefinition.ParentId = string.Empty;
                throw new JobDefinitionAggregateException(JobDefinitionRsrc.TFM_TRY_CONNECT_FLD_MISMATCH, result.HardErrors); // just bullet the child exceptions in the UI.
            }

            // Example: one addable missing field with confirmAddMissingFields false and no extras
            // needs confirmation for missing only, so the prompt is
            // TFM_TRY_CONNECT_FLD_CONFIRM_PROMPT. With both kinds pending it is the sync prompt;
            // with extras only, the remove prompt.
            bool confirmationRequiredForMissing = (result.AddableMissing.Count > 0 && !confirmAddMissingFields); 
            bool confirmationRequiredForExtras = (result.RemovableExtras.Count > 0 && !confirmRemoveExtraFields);
            if (confirmationRequiredForMissing || confirmationRequiredForExtras)
            {
                TransformDefinition.ParentId = string.Empty;
                var prompt = confirmationRequiredForMissing && confirmationRequiredForExtras ? JobDefinitionRsrc.TFM_TRY_CONNECT_FLD_SYNC_PROMPT 
                             : confirmationRequiredForExtras ? JobDefinitionRsrc.TFM_TRY_CONNECT_FLD_REMOVE_PROMPT 
                             : JobDefinitionRsrc.TFM_TRY_CONNECT_FLD_CONFIRM_PROMPT;

                // The exception carries both lists so the caller can retry with the confirm flags
                // set; by now only the records seeded above have been changed.
                throw new JobDefinitionFieldConfirmationRequiredException(prompt, result.AddableMissing, result.RemovableExtras);
            }

            if (result.AddableMissing.Count > 0)
            {
                AddConfirmedMissingFields(parentTfmDef, tableAdapterFactory, result.AddableMissing);
            }

            if (result.RemovableExtras.Count > 0)
            {
                RemoveConfirmedExtraFields(tableAdapterFactory, result.RemovableExtras);
            }

            // repeate the check after we addded the confirmed fields - just to double check the addition/removal worked okay.
            var tfmFldMapChecker = new TransformFieldMapValidator(parentTfmDef, tableAdapterFactory, new());
            tfmFldMapChecker.Validate(true);

            return new();
        }

        /// <summary>
        /// Each confirmed extra becomes a DeleteField revision on the child record, identified by
        /// the child field's hash, and the whole list goes to one RevisionPropagator run rooted at
        /// this transform.
        /// </summary>
        private void RemoveConfirmedExtraFields(TableAdapterFactory tableAdapterFactory, IReadOnlyList<RemovableExtraField> removableExtras)
        {
            RevisionList revisionList = new();
            foreach (var extra in removableExtras)
            {
                revisionList.Add(new(extra.ChildFieldName, string.Empty, RevisionType.DeleteField) { RecordId = extra.ChildRecordId, FieldHash = extra.ChildFieldHash });
            }

            RevisionPropagator revisionPropagator = new(tableAdapterFactory, TransformDefinition);
            revisionPropagator.PropagateRevision(revisionList, true);
        }

        private void AddConfirmedMissingFields(TransformDefinition parentTfmDef, TableAdapterFactory tableAdapterFactory, IReadOnlyList<AddableMissingField> addableMissing)
        {
            RevisionList revisionList = new();
            foreach (var missing in addableMissing)
            {
                // The parent field is looked up by record id, then by hash; a null from either
                // step abandons the connect with ParentId cleared.
                var parentFieldDef = parentTfmDef.RecordDefById(missing.ParentRecordId)?.FieldByHash(missing.ParentFieldHash);
                if (parentFieldDef == null)
                {
                    TransformDefinition.ParentId = string.Empty;
                    throw new JobDefinitionAggregateException(JobDefinitionRsrc.TFM_TRY_CONNECT_FLD_MISMATCH, new() { new(string.Format(JobDefinitionRsrc.VALIDATOR_FLD_MATCH_FAILED_FLD_MATCH, missing.ParentFieldName, missing.ParentRecordId)) });
                }

                // The new field takes the parent's name, type and hash, with the hash used as both
                // FieldHash and NewFieldHash, and is added to the child record named in the
                // validator result.
                revisionList.Add(new(missing.ParentFieldName, null, RevisionType.NewField) { RecordId = missing.ChildRecordId, FieldHash = missing.ParentFieldHash, NewFieldHash = missing.ParentFieldHash, FieldType = missing.ParentFieldType });
            }

            RevisionPropagator revisionPropagator = new(tableAdapterFactory, TransformDefinition);
            revisionPropagator.PropagateRevision(revisionList, true);
        }

        /// <summary>
        /// Disconnects from the parent.
        /// </summary>
        public virtual RevisionList TryRemoveParent()
        {
            // Only ParentId changes; fields copied earlier from the parent stay, and the returned
            // list is empty.
            TransformDefinition.ParentId = string.Empty;
            return new RevisionList();
        }

        /// <summary>
        /// With no parent transform this yields no fields, so the clash check is false; in
        /// ParentFieldPrefix a null id concatenates to just "_".
        /// </summary>
        protected IEnumerable<TransformRecordField> ParentFields => TransformDefinition.ParentTransform?.TopRecordDefinition ?? Enumerable.Empty<TransformRecordField>(); 
        protected string ParentFieldPrefix => TransformDefinition.ParentTransform?.TransformId + "_"; 

        protected bool WillParentCauseFieldNameClash(List<string> expectedFields)
        {
            // Uses List.Contains with default string equality, so names that differ only in case
            // are not a clash.
            return ParentFields.Any(fldDef => expectedFields.Contains(fldDef.Name));
        }

        protected void AddFieldsFromParentTransform(bool connectionWillCauseNameClash)
        {
            // Example: parent id "T1" with a clash turns parent field "Qty" into "T1_Qty" in every
            // child record; without a clash the name is passed unchanged to AddField.
            var prefix = connectionWillCauseNameClash ? TransformDefinition.ParentTransform.TransformId + "_" : string.Empty;
            foreach (var childRecordDefinition in TransformDefinition)
            {
                CopyParentFieldsToRecordDefinition(childRecordDefinition, prefix); 
            }
        }

        protected void CopyParentFieldsToRecordDefinition(TransformRecordDefinition recDef, string fieldPrefix = "", Action<TransformRecordField>? fieldCreateCallback = null)
        {
            // Returns without changes when there is no parent or it has no top record.
            var parentTopRecDef = TransformDefinition.ParentTransform?.TopRecordDefinition;
            if (parentTopRecDef == null)
            {
                return;
            }

            foreach(var eachTopRecField in parentTopRecDef)
            {
                // Matching is by hash code, not name, so a parent field already present under
                // another name is not added again; each new field is flagged with the import
                // attribute and passed to the callback.
                TransformRecordField? findChildForAutoAddedHashCode = recDef.FieldByHash(eachTopRecField.HashCode);
                if (findChildForAutoAddedHashCode == null)
                {
                    var childField = AddField(recDef, fieldPrefix + eachTopRecField.Name, eachTopRecField.HashCode, eachTopRecField.Type);
                    childField.SetAttribute(GlobalResources.TRANSFORM_FIELD_MAP_IMPORT_FLAG_FLD, true); // mark this as fromParent connection.
                
                    fieldCreateCallback?.Invoke(childField);
                }
            }
        }

        protected TransformRecordField AddField(TransformRecordDefinition recDef, string name, string hashCode, IntManFieldTypeEnum fldType, bool setImportFieldName = true)
        {
            // Returns the existing field when the hash is already present, so repeated calls add
            // at most one field per hash. Otherwise the name is made unique within the record, and
            // the requested name is kept in the import-name attribute when setImportFieldName is
            // true.
            TransformRecordField? findChildForAutoAddedHashCode = recDef.FieldByHash(hashCode);
            if (findChildForAutoAddedHashCode != null)
            {
                return findChildForAutoAddedHashCode; //exact match - not required.
            }

            var uniqName = recDef.GenerateUniqueFieldName(name);
            var newField = recDef.CreateField(uniqName, hashCode);
            newField.Type = fldType;

            if (setImportFieldName)
            {
                newField.SetAttribute(GlobalResources.XML_ATTR_IMPORT_FLD_NAME, name);
            }

            return newField;
        }

        private bool CanAutoAddTransformRecords(TransformDefinition tfmDef)
        {
            // Throws for any transform in the subtree that is below 100 or already has records; a
            // subtree that passes returns true.
            if ((int)tfmDef.TransformType < 100 || tfmDef.TransformRecordCount() != 0)
            {
                throw new JobDefinitionAggregateException(string.Format(JobDefinitionRsrc.TFM_TRY_CONNECT_DOWN_STREAM_CHILD_HAS_RECORDS, tfmDef.TransformId), new());
            }

            foreach (var childTfmDef in tfmDef.ChildrenTransforms)
            {
                if (!CanAutoAddTransformRecords(childTfmDef))
                {
                    return false;
                }
            }

            return true;
        }

        private void AddTransformRecords(TransformDefinition parentTfmDef, TransformDefinition tfmDef)
        {
            // Each node is initialised against its parent before its children are visited, so
            // initialisation runs depth first, parent before child.
            var tfmSetup = TransformDefinition.CreateTransformSetup(tfmDef.TransformType, tfmDef.TransformSubType);
            tfmSetup.InitialiseTransform(tfmDef, parentTfmDef);
            foreach (var childTfmDef in tfmDef.ChildrenTransforms)
            {
                AddTransformRecords(tfmDef, childTfmDef);
            }
        }
    }
}
