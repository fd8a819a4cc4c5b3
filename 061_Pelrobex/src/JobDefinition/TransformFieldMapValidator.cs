/*
 * Checks that each record and field of a transform definition has a counterpart in each of its
 * child transforms. For every child transform and every parent record, the child's table adapter
 * decides which attribute identifies records and which names fields, and only the first matching
 * child record is compared. Validate appends one JobDefinitionException per failed match to the
 * caller's list and, when asked and nothing failed, passes hash revisions built from the parent to
 * a RevisionPropagator. ValidateForConnect instead returns the findings split into hard errors,
 * addable missing fields and removable extra fields.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.Resources;
using Pelrobex.Tenancy;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;


namespace Pelrobex.JobDefinition
{
    public class TransformFieldMapValidator
    {
        /// <summary>
        /// Owned by the caller and shared: the validator only appends to it and never clears it, so
        /// earlier entries remain.
        /// </summary>
        private readonly List<JobDefinitionException> _errors;
        private readonly TransformDefinition _tfmDef;
        private readonly TableAdapterFactory _tableAdapterFactory;

        public TransformFieldMapValidator(TransformDefinition tfmDef, TableAdapterFactory tableAdapterFactory, List<JobDefinitionException> errors)
        {
            _errors = errors;
            _tfmDef = tfmDef;
            _tableAdapterFactory = tableAdapterFactory;
        }

        /// <summary>
        /// Same as Validate(false): reports mismatches but never rehashes.
        /// </summary>
        public void Validate()
        {
            ValidateChildTransforms(false);
        }

        /// <summary>
        /// The flag is passed on; ValidateChildTransforms rehashes only when it is set and every
        /// match succeeds.
        /// </summary>
        public void Validate(bool rehashChildTransforms)
        {
            ValidateChildTransforms(rehashChildTransforms);
        }

        public FieldMapValidationResult ValidateForConnect()
        {
            var result = new FieldMapValidationResult();

            foreach (TransformDefinition childDef in _tfmDef.ChildrenTransforms)
            {
                foreach (TransformRecordDefinition recDef in _tfmDef)
                {
                    var adapter = _tableAdapterFactory.Get(childDef);
                    // Adapters with renamable records match on the generic import id attribute;
                    // others match the child record's plain id attribute against the parent record
                    // id.
                    var recordIdAttributeName = adapter.SupportsRenamableRecords() ? GlobalResources.XML_GENERIC_IMPORT_ID_ATTR : "id";
                    var renamableFields = adapter.SupportsRenamableFields(recDef.RecordId);
                    // With renamable fields the child's import field name attribute is compared
                    // with the parent field name; otherwise the ordinary field name attribute is.
                    var fieldNameAttrName = renamableFields ? GlobalResources.XML_ATTR_IMPORT_FLD_NAME : GlobalResources.XML_ATTR_FLD_NAME;
                    var childRecords = childDef.RecordsByAttributeValue(recordIdAttributeName, recDef.RecordId);
                    if (childRecords.Count == 0)
                    {
                        // No child record matched, so this record's fields are not checked at all
                        // for this child.
                        result.HardErrors.Add(new JobDefinitionException(string.Format(JobDefinitionRsrc.VALIDATOR_FLD_MATCH_FAILED_REC_MATCH, recDef.RecordId)));
                    }
                    else
                    {
                        TransformRecordDefinition childRecordDefinition = childRecords[0];
                        bool selectable = adapter.SupportsSelectableFields(childRecordDefinition.RecordId);
                        foreach (TransformRecordField tfmRecField in recDef)
                        {
                            // When the adapter reports selectable fields for the child record,
                            // missing fields are never collected, since the condition also needs
                            // !selectable.
                            if (childRecordDefinition.FieldsByAttributeValue(fieldNameAttrName, tfmRecField.Name).Count == 0 && !selectable)
                                result.AddableMissing.Add(new AddableMissingField(childRecordDefinition.RecordId, recDef.RecordId, tfmRecField.Name, tfmRecField.HashCode, tfmRecField.Type));
                        }

                        if (!selectable)
                        {
                            // Reverse check: each child field whose name is not found among the
                            // parent record's field-name attributes is listed as a removable
                            // extra. With renamable fields the name is the child's import name,
                            // and child fields without one are skipped.
                            foreach (TransformRecordField tfmRecFieldChild in childRecordDefinition)
                            {
                                string fieldName;
                                if (renamableFields)
                                {
                                    fieldName = tfmRecFieldChild.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME);
                                    if (string.IsNullOrEmpty(fieldName)) continue;
                                }
                                else
                                {
                                    fieldName = tfmRecFieldChild.Name;
                                }

                                if (recDef.FieldsByAttributeValue(GlobalResources.XML_ATTR_FLD_NAME, fieldName).Count == 0)
                                    result.RemovableExtras.Add(new RemovableExtraField(childRecordDefinition.RecordId, tfmRecFieldChild.Name, tfmRecFieldChild.HashCode));
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A failed match only clears dependencyListValid; the loops go on, so every mismatch
        /// across all children and records is reported in one pass. Example: one missing field in
        /// one child and one unmatched record in another give two errors and no rehash.
        /// </summary>
        private void ValidateChildTransforms(bool rehashChildTransforms)
        {
            bool dependencyListValid = true;
            foreach (TransformDefinition childDef in _tfmDef.ChildrenTransforms)
            {
                foreach (TransformRecordDefinition recDef in _tfmDef)
                {
                    var adapter = _tableAdapterFactory.Get(childDef);
                    var recordIdAttributeName = adapter.SupportsRenamableRecords() ? GlobalResources.XML_GENERIC_IMPORT_ID_ATTR : "id";
                    var fieldNameAttrName = adapter.SupportsRenamableFields(recDef.RecordId) ? GlobalResources.XML_ATTR_IMPORT_FLD_NAME : GlobalResources.XML_ATTR_FLD_NAME;
                    List<TransformRecordDefinition> childRecords = childDef.RecordsByAttributeValue(recordIdAttributeName, recDef.RecordId);
                    if (childRecords.Count > 0)
                    {
                        TransformRecordDefinition childRecordDefinition = childRecords[0];
                        bool selectable = adapter.SupportsSelectableFields(childRecordDefinition.RecordId);
                        foreach (TransformRecordField tfmRecField in recDef)
                        {
                            if (childRecordDefinition.FieldsByAttributeValue(fieldNameAttrName, tfmRecField.Name).Count == 0 && !selectable)
                            {
                                AddMessageToErrorCollection(string.Format(JobDefinitionRsrc.VALIDATOR_FLD_MATCH_FAILED_FLD_MATCH, tfmRecField.Name,
       recDef.RecordId));
                                dependencyListValid = false;
                            }
                        }
                    }
                    else
                    {
                        AddMessageToErrorCollection(string.Format(JobDefinitionRsrc.VALIDATOR_FLD_MATCH_FAILED_REC_MATCH, recDef.RecordId));
                        dependencyListValid = false;
                    }
                }
            }
            // Rehashing happens only when requested and no mismatch was found; one error anywhere
            // suppresses it for all children.
            if (dependencyListValid && rehashChildTransforms)
            {
                RehashChildTransforms();
            }
        }

        /// <summary>
        /// Builds one revision list holding, per parent record, a ChangeFieldHash entry for each
        /// field followed by a ChangeRecordHash entry, with the parent's current hashes as the new
        /// values, then propagates the whole list at once.
        /// </summary>
        private void RehashChildTransforms()
        {
            var revisions = new RevisionList();
            foreach (TransformRecordDefinition recDef in _tfmDef)
            {
                foreach (var tfmRecField in recDef)
                {
                    revisions.Add(new RecordRevision(RevisionType.ChangeFieldHash) { RecordId = recDef.RecordId, FieldName = tfmRecField.Name, NewFieldHash = tfmRecField.HashCode });
                }
                revisions.Add(new RecordRevision(RevisionType.ChangeRecordHash) { RecordId = recDef.RecordId, NewRecordHash = recDef.HashCode });
            }

            var revisionPropagator = new RevisionPropagator(_tableAdapterFactory, _tfmDef);
            ///====> Pass in null as the current transform table adapter will save a lookup
            revisionPropagator.PropagateRevision(revisions, false, null);
        }

        private void AddMessageToErrorCollection(string message)
        {
            _errors.Add(new JobDefinitionException(message));
        }
    }
}
