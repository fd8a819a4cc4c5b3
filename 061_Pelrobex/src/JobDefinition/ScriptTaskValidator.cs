/*
 * Checks that a script-task's script has no method declarations. Each line that starts with a
 * Function or Sub keyword adds an error to the list, and nothing is thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class ScriptTaskValidator : ITransformValidator
    {
        /// <summary>
        /// Errors are written to the list passed to SetErrorList, so that call must come before
        /// ValidateTransform.
        /// </summary>
        private List<JobDefinitionException> _errorList;

        public void ValidateTransform(TransformDefinition tranDef)
        {
            CheckScriptIsFunctionless(tranDef);
        }

        public void SetErrorList(List<JobDefinitionException> errors)
        {
            _errorList = errors;
        }

        public void ValidateFieldMapping(TransformDefinition parentTfmDef, TransformDefinition tranDef, List<JobDefinitionException> errorList)
        {
        }

        private void CheckScriptIsFunctionless(TransformDefinition tfmDef)
        {
            const string SCRIPT_FUNCTION_OPTION_NAME = ScriptTaskSetup.VBSCRIPT_SCRIPT_OPT;
            List<string> script = tfmDef.Options.GetPropertyList(SCRIPT_FUNCTION_OPTION_NAME);
            CultureInfo culture = CultureInfo.InvariantCulture;
            for (int x = 0; x < script.Count; x++)
            {
                string line = script[x];
                if (line.StartsWith("function ", true, culture) || line.StartsWith("sub ", true, culture))
                    _errorList.Add(new JobDefinitionException(string.Format("Line [{0}] contains a Function or Sub statement. Scripts must not contain any methods.", x + 1)));
            }
        }
    }
}
