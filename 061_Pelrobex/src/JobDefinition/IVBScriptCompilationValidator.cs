using System.Collections.Generic;

namespace Pelrobex.JobDefinition;

/// <summary>
/// The job definition performs validation on the compiled script in 
/// two ways.  Firstly, GetStringFieldText accepts user data, that alters the script, so
/// in that case we perform a comparison on the text target to test if the replacement
/// parameters are valid.   The second issue is that our code creation step validats
/// that the iMan API calls are correctly referenced by the script, which is also a sufficient
/// test for basic script syntax
/// </summary>
public interface IVBScriptCompilationValidator
{
    /// <summary>
    /// Errors come back as a list, so one call can report several problems.
    /// </summary>
    List<JobDefinitionException> Validate(JobDefinition jobDef);
}
