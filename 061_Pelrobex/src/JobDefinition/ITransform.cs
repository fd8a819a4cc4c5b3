using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Provides specific validation for Filter transforms.
    /// </summary>
    public class FilterTransformValidator : ITransformValidator
    {
        /// <summary>
        /// Filter transforms need no extra validation once they are created.
        /// </summary>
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
            //filter transform doesn't particpate in revisioning. Hence this is not required. Just return
        }

        /// <summary>
        /// Mapping errors are appended to the errorList argument. SetErrorList does not affect this
        /// method.
        /// </summary>
        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            TransformFieldMapValidator tfmFieldMapValidator = new TransformFieldMapValidator(tfmDef, null, errorList);
            tfmFieldMapValidator.Validate();
        }
    }

    /// <summary>
    /// Provides specific validation for Map transforms.
    /// </summary>
    public class MapTransformValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList;

        public void ValidateTransform(TransformDefinition tranDef)
        {
            //nothing special to do after an XML Transform has been created to obtain its output fields
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            // The stored list is separate from the one that ValidateFieldMapping writes to.
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            // Errors go to the errorList argument, not to the list stored by SetErrorList.
            TransformFieldMapValidator tfmFieldMapValidator = new TransformFieldMapValidator(tfmDef, null, errorList);
            tfmFieldMapValidator.Validate();
        }
    }
}
