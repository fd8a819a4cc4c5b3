using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Delimited reader validator
    /// </summary>
    public class CSVInputValidator : ITransformValidator
    {
        /// <summary>
        /// List of errors when validating a delimited reader
        /// </summary>
        private List<JobDefinitionException> _errorList;

        /// <summary>
        /// Runs the validation routines for checking a delimited input reader
        /// </summary>
        /// <param name="tranDef"></param>
        public void ValidateTransform(TransformDefinition tranDef)
        {
            // Only the parent-child hierarchy needs key checks; record-type files, the default set
            // on initialise, skip validation here.
            var hierarchicalDataStructure = tranDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS);
            if (hierarchicalDataStructure == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit)
            {
                // Errors are added to the list given through SetErrorList, so that must be called
                // first; otherwise a null list is passed on.
                KeyedTransformValidator.CheckKeysOnRecords(_errorList, tranDef);
            }
        }

        /// <summary>
        /// Sets the error list via parameter passed
        /// </summary>
        /// <param name="errors"></param>
        public void SetErrorList(List<JobDefinitionException> errors)
        {
            // The caller's list is kept by reference, so errors found later show up in the
            // caller's own list.
            _errorList = errors;
        }

        /// <summary>
        /// Validates the field mappings for the delimited reader
        /// </summary>
        /// <param name="parentTfmDef"></param>
        /// <param name="tranDef"></param>
        /// <param name="errorList"></param>
        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tranDef, List<JobDefinitionException> errorList)
        {
        }
    }
}
