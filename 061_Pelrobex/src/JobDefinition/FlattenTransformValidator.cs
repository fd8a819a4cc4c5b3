/*
 * Checks a flatten transform's flatten-to option against its own records and its parent
 * transform's records, adding warnings to a list handed in beforehand. SetErrorList must run
 * before ValidateTransform, because every finding goes through AddWarning into that list. All
 * findings are warnings, and none stops the checks that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FlattenTransformValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList = null;

        public void ValidateTransform(TransformDefinition tranDef)
        {
            TransformDefinition parentTfmDef = tranDef.ParentTransform;
            // Without a parent transform or a flatten-to option there is nothing to compare, so
            // the transform is accepted without any warning.
            if (parentTfmDef == null || !tranDef.Options.HasProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT))
            {
                return;
            }

            // check the flatten record
            String flattenRecId = tranDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_FLAT_FLATTEN_TO_OPT);
            if (String.IsNullOrEmpty(flattenRecId))
            {
                // added in 5.2 - allow jobs with no flatten record id need to transfer flatten options
                // from attributes to options -  so this is now ok
                AddWarning(String.Format(JobDefinitionRsrc.FLAT_TFM_VALID_NO_FLATTEN_RECORD, tranDef.TransformId));
                return;
            }

            // Both lookups run before either warning is added, so an id missing from both
            // transforms yields two warnings.
            bool tfmRecExists = tranDef.HasRecord(flattenRecId);
            bool parentRecExists = parentTfmDef.HasRecord(flattenRecId);

            if (!tfmRecExists)
            {
                AddWarning(String.Format(JobDefinitionRsrc.FLAT_TFM_VALID_UNKNOWN_FLATTEN_RECORD, flattenRecId, tranDef.TransformId));
            }
            if (!parentRecExists)
            {
                AddWarning(String.Format(JobDefinitionRsrc.FLAT_TFM_VALID_UNKNOWN_IN_PARENT, flattenRecId, parentTfmDef.TransformId));
            }

            // The subtree check indexes the parent transform by this id, so it only runs once the
            // record is known to exist in both transforms.
            if (tfmRecExists && parentRecExists)
            {
                // check if there are any records that need to go in the subtree.
                CheckNoRecordsInsideTheFlattenedSubtree(tranDef, parentTfmDef, flattenRecId);
            }

        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
        }

        private void CheckNoRecordsInsideTheFlattenedSubtree(TransformDefinition tranDef, TransformDefinition parentTfmDef, String flattenToRecordId)
        {
            TransformRecordDefinition parentRecDef = parentTfmDef[flattenToRecordId];

            foreach (TransformRecordDefinition recDef in tranDef)
            {
                // FlattenFieldWalker.IsFlattenSourcedRecord treats a record that the parent's
                // flatten-to record counts as a nested sibling as flattened into that record, so
                // keeping it as a record of its own here is flagged. Each such record gets its own
                // warning.
                if (parentRecDef.IsRecordNestedSibling(recDef.RecordId))
                {
                    AddWarning(String.Format(JobDefinitionRsrc.FLAT_TFM_VALID_RECORD_INSIDE_FLATTEN, recDef.RecordId, flattenToRecordId));
                }
            }
        }

        private void AddWarning(String message)
        {
            _errorList.Add(new JobDefinitionException(message, eValidationSeverity.eValidationSeverityWarning));
        }
    }
}
