/*
 * Validates an Accpac transform by adding problems to an error list supplied beforehand through
 * SetErrorList. ValidateTransform stores the transform and then runs its checks in turn. The
 * dynamic-company check reports an error when the dynamic company option is true but the top
 * record lacks the dynamic company field. Field-map validation is handed to a
 * TransformFieldMapValidator, which writes to the list passed with that call rather than the
 * stored one.
 */
using System;
using System.Collections.Generic;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;


namespace Pelrobex.JobDefinition
{
    public class AccpacTransformValidator : ITransformValidator
    {
        private List<JobDefinitionException> _errorList;
        private TransformDefinition _tranDef;

        /// <summary>
        /// SetErrorList must be called before this, because the checks add their errors to
        /// _errorList.
        /// </summary>
        public void ValidateTransform(TransformDefinition tranDef)
        {
            this._tranDef = tranDef;
            this.CheckMandatoryRecords(); 
            this.CheckDynamicCompany();
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            this._errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tfmDef, List<JobDefinitionException> errorList)
        {
            TransformFieldMapValidator val = new TransformFieldMapValidator(errorList);
            val.SetTransform(tfmDef);
            val.Validate();
        }

        private void CheckDynamicCompany()
        {
            // The option text is converted to bool, and only a true value triggers the field
            // check.
            if (Converter.ConvertTo<bool>(this._tranDef.Options.GetProperty(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_DYN_COMP_OPT)))
            {
                if (!this._tranDef.TopRecordDefinition.HasField(GlobalResources.ACCPAC_DYN_COMPANY_FLD))
                {
                    this._errorList.Add(new JobDefinitionException(string.Format(JobDefinitionRsrc.TFM_VALIDATOR_ACCPAC_NO_CO_FLD_FOR_DYN_CO,"")));
                }
            }
        }

        private void CheckMandatoryRecords()
        {      
        }

        private void CheckFieldValidity(TransformRecordDefinition record)
        {
            if (record.FieldIds().Count == 0)
            {
                this._errorList.Add(new JobDefinitionException(string.Format("View [{0}] does not have any fields associated with the transform. Before saving verify and/or map at least 1 field to the transform.", record.RecordId)));
            }  
        }
    }
}
