using System.Collections.Generic;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Provides specific validation for Translate transforms.
    /// </summary>
    public class TranslateTransformValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList;
        private TransformDefinition _tranDef;

        public void ValidateTransform(TransformDefinition tranDef)
        {
            //nothing special to do after an XML Transform has been created to obtain its output fields
        }


        /// <summary>
        /// Used to set a primary list of exceptions that have already been generated in a different context. This context would be about job
        /// errors or transform loading where a transform is being iterated/revsioned against a job definition.
        /// </summary>
        /// <param name="errors"></param>
        public void SetErrorList(List<JobDefinitionException> errors)
        {
            // This list is separate from the errorList that ValidateFieldMapping writes to.
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            TransformFieldMapValidator tfmFieldMapValidator = new TransformFieldMapValidator(tfmDef, errorList);
            // Mapping errors are appended to the errorList argument.
            tfmFieldMapValidator.Validate();
        }
    }
}
