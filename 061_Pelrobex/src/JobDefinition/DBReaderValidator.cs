/*
 * Checks a database reader transform: record keys are checked only when its hierarchy option is
 * implicit. Errors go into the list given to SetErrorList, which must be called before
 * ValidateTransform. Field mappings are not checked.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class DBReaderValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList;

        public void ValidateTransform(TransformDefinition tranDef)
        {
            if (tranDef.Options.GetProperty<eInputReaderHeirarchyType>(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS) == eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit)
            {
                KeyedTransformValidator.CheckKeysOnRecords(_errorList, tranDef);
            }
        }
        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }
        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tranDef, List<JobDefinitionException> errorList)
        {
        }
    }
}
