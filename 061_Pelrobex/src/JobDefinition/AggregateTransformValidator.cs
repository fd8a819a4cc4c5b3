using Pelrobex.JobDefinition;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// This class is responsible for high level validation of an Aggregate transform.
    /// </summary>
    public class AggregateTransformValidator:ITransformValidator
    {
        /// <summary>
        /// Stored but never read; neither validation method reports errors.
        /// </summary>
        private List<JobDefinitionException> _errorList;
        
        /// <summary>
        /// This method is responsible for determining if the transform is valid
        /// </summary>
        public void ValidateTransform(TransformDefinition tranDef)
        {
        }

        /// <summary>
        /// Sets the error list to put errors into when method is called.
        /// </summary>
        /// <param name="errors">copy of reference with errors list.</param>
        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        /// <summary>
        /// This method is responsible for validating the field mapping associated with
        /// the transform.
        /// </summary>
        /// <param name="parentTfmDef">The parent transform</param>
        /// <param name="tfmDef">The transform being validated</param>
        /// <param name="errorList">The list to put errors into</param>
        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            // do nothing.
        }
    }
}
