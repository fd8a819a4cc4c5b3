/*
 * Checks parent and child key relationships down the hierarchy, starting at the from record named
 * in the transform's option. It recurses only into children the parent transform lacks, so a
 * skipped child's whole subtree goes unchecked. Each pair is checked by KeyedTransformValidator,
 * which adds its errors to the list given through SetErrorList. That list must therefore be set
 * before ValidateTransform is called. ValidateFieldMapping does nothing.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class HeirarchyTransformValidator : ITransformValidator
    {
        /// <summary>
        /// Holds the list from SetErrorList, and is passed to the key check for each parent and
        /// child pair.
        /// </summary>
        List<JobDefinitionException> _errorList;
        TransformDefinition _parentTfmDef;
        TransformDefinition _tranDef;

        #region ITransformValidator Members

        public void ValidateTransform(TransformDefinition tranDef)
        {
            _tranDef = tranDef;
            // The parent transform is kept in a field for GetParticipatingChildRecords to use
            // during the walk.
            _parentTfmDef = _tranDef.ParentTransform;
            string parentID = tranDef.Options.GetProperty(GlobalResources.XML_ATTR_TFM_HEIR_MAKE_HEIR_TO_OPT);
            CheckKeys(_tranDef[parentID]);
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {

        }

        #endregion

        void CheckKeys(TransformRecordDefinition parentRecDef)
        {
            foreach (TransformRecordDefinition recDef in GetParticipatingChildRecords(parentRecDef))
            {
                KeyedTransformValidator.CheckParentChildKeyRelationship(_errorList, parentRecDef, recDef);
                CheckKeys(recDef);
            }
        }

        List<TransformRecordDefinition> GetParticipatingChildRecords(TransformRecordDefinition parentDef)
        {
            List<TransformRecordDefinition> childRecords = new List<TransformRecordDefinition>();
            foreach (TransformRecordDefinition rcdDef in parentDef.ChildrenRecords)
            {
                // Records the parent transform already has are left out, along with everything
                // below them.
                if (_parentTfmDef.HasRecord(rcdDef.RecordId))
                {
                    continue;
                }
                childRecords.Add(rcdDef);
            }
            return childRecords;
        }
    }
}
