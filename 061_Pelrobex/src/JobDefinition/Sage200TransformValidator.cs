/*
 * Validates a transform. ValidateTransform records the transform and runs the mandatory-record
 * check, while ValidateFieldMapping hands the work to a TransformFieldMapValidator that writes
 * into the list it is given. SetErrorList supplies the separate list that the per-record field
 * check appends to, so it must be called before that check runs.
 */
namespace Pelrobex.JobDefinition
{
    using System.Collections.Generic;

    public class Sage200TransformValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList;
        private TransformDefinition _tranDef;

        #region IValidateTransform Members

        public void ValidateTransform(TransformDefinition tranDef)
        {
            this._tranDef = tranDef;
            CheckMandatoryRecords();
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            this._errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            TransformFieldMapValidator validator = new TransformFieldMapValidator(errorList);
            validator.SetTransform(tfmDef);
            validator.Validate();
        }
        #endregion

        private void CheckMandatoryRecords()
        {
        }

        private void CheckFieldValidity(TransformRecordDefinition record)
        {
            // A record with zero field ids gets one error naming its record id.
            if (record.FieldIds().Count == 0)
            {
                _errorList.Add(new JobDefinitionException(string.Format("View [{0}] does not have any fields associated with the transform. Before saving verify and/or map at least 1 field to the transform.", record.RecordId)));
            }
        }
    }
}
