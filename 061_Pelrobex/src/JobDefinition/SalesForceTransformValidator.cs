using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Implementation of the Validitor interface
    /// </summary>
    public class SalesForceTransformValidator : ITransformValidator
    {
        /// <summary>
        /// List of errors residing on the transform
        /// </summary>
        private List<JobDefinitionException> _errorList;

        /// <summary>
        /// The transform definition
        /// </summary>
        private TransformDefinition _tranDef;

        /// <summary>
        /// Validates a transform against a set of predefined rules for the transform
        /// </summary>
        /// <param name="tranDef">Transform definition for which rules are to be verified</param>
        public void ValidateTransform(TransformDefinition tranDef)
        {
            // Kept in a field so that the rule checks run after it can reach the transform.
            _tranDef = tranDef;

            // rules below
            CheckMandatoryRecords();
        }

        /// <summary>
        /// Sets a reference to the the transform validators error list
        /// </summary>
        /// <param name="errors">The validators error list</param>
        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        /// <summary>
        /// Validates a transform field map to ensure that the field mapping conforms to the default 
        /// requirements for a connector. The records that are contained in a field map may contain 
        /// custom attributes in addition to the default attributes, and the transform may require 
        /// multiple fields to perform a mapping not defined by the default field mapping. This method 
        /// ensures that the field mapping is in a state required by the target import
        /// </summary>
        /// <param name="parentTfmDef">The parent transform for which the views would be mapped to</param>
        /// <param name="tfmDef">The child field map transform whose mapping is to be verified</param>
        /// <param name="errorList">The list of errors thereby encountering during validation</param>
        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            // Field map checks go to the list passed in, not the one set by SetErrorList, and the
            // parent transform is not consulted.
            var tfv = new TransformFieldMapValidator(errorList);
            tfv.SetTransform(tfmDef);
            tfv.Validate();
        }

        /// <summary>
        /// Check that a transform has has all mandatory records required by the target engine
        /// </summary>
        private void CheckMandatoryRecords()
        {
        }

        /// <summary>
        /// Records with no fields are reported; SetErrorList must have been called first, or adding
        /// to the list fails.
        /// </summary>
        private void CheckFieldValidity(TransformRecordDefinition record)
        {
            if (record.FieldIds().Count == 0)
            {
                _errorList.Add(new JobDefinitionException(string.Format("View [{0}] does not have any fields associated with the transform. Before saving verify and/or map at least 1 field to the transform.", record.RecordId)));
            }
        }
   }
}
