/*
 * Reads and updates a Script task's code and timeout, both kept as options on its transform
 * definition. The script is stored as a "function" property list with one entry per line. The
 * timeout is stored as a "timeout" property string. Updates split the text into lines, drop
 * trailing blank lines and reject any line that starts a Function or Sub, then write both
 * properties and auto-save the whole job definition. Reads join the stored lines with the platform
 * line break and fall back to a timeout of 60 when the stored value does not parse.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Integration.Tasks
{
    /// <summary>
    /// API controller for Script task definition.
    /// </summary>
    [Route("integration-api/scripttask")]
    public class ScriptTaskController : Controllers.LoadedDefinitionControllerBase
    {
        /// <summary>
        /// The trailing space means a line must continue after the keyword, so "Function x" matches
        /// but a lone "Function" or "Functional" does not.
        /// </summary>
        private const string FUNCTION_PREFIX = "function ";
        private const string SUB_PREFIX = "sub ";
        /// <summary>
        /// The placeholder takes a one-based line number.
        /// </summary>
        private const string METHOD_STATEMENT_ERROR = "Line [{0}] contains a Function or Sub statement. Scripts must not contain any methods.";

        public ScriptTaskController(ILoadedJobDefinitionManager loadedJobDefinitionManager, IJobDefinitionLoader jobDefinitionLoader)
            : base(loadedJobDefinitionManager, jobDefinitionLoader) {}

        /// <summary>
        /// Returns the script and timeout for the specified Script task.
        /// </summary>
        [HttpGet]
        [Route("getscripttask")]
        public async Task<Pelrobex.JobDefinition.Model.ScriptTask> GetScriptTask(string transformHash)
        {
            Pelrobex.JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, transformHash);
            var result = new Pelrobex.JobDefinition.Model.ScriptTask() { Script = GetScript(tfmDef), Timeout = GetTimeout(tfmDef) };
            return await Task.FromResult(result);
        }

        /// <summary>
        /// Updates the script and timeout for the specified Script task.
        /// Persists the change immediately to the server-side definition (auto-save).
        /// </summary>
        [HttpPost]
        [Route("updatescripttask")]
        public async Task<UpdateTransformResult> UpdateScriptTask([FromBody] UpdateScriptTaskRequest request)
        {
            Pelrobex.JobDefinition.JobDefinition jobDef = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;
            TransformDefinition tfmDef = GetCheckTransformByHash(jobDef, request.TransformHash);
            List<string> lines = ToScriptLines(request.ScriptTask.Script);
            // Validation runs before any option is written, so a rejected script leaves the
            // definition unchanged and the NotSupportedException propagates to the caller.
            CheckScriptIsFunctionless(lines);
            tfmDef.Options.SetPropertyList("function", lines, true);
            tfmDef.Options.SetProperty("timeout", request.ScriptTask.Timeout.ToString(), false);
            // Saving happens only after both properties are set, so the saved definition holds the
            // new script and timeout together.
            await _jobDefinitionLoader.AutoSaveDefinition(jobDef);
            return new UpdateTransformResult() { OK = true };
        }

        private static string GetScript(TransformDefinition tfmDef)
        {
            // A task with no stored script is returned as empty text.
            if (!tfmDef.Options.HasProperty("function")) return string.Empty;
            return string.Join(Environment.NewLine, tfmDef.Options.GetPropertyList("function"));
        }

        private static int GetTimeout(TransformDefinition tfmDef)
        {
            // Any value int.TryParse rejects, such as "abc" or empty text, yields the default of
            // 60.
            if (int.TryParse(tfmDef.Options.GetProperty("timeout"), out int timeout)) return timeout;
            return 60;
        }

        private static List<string> ToScriptLines(string script)
        {
            // Every line-ending style becomes a single "\n", e.g. "a\r\nb\rc" turns into "a\nb\nc"
            // before splitting.
            string normalised = (script ?? string.Empty).Replace("\r\n", "\n").Replace("\r", "\n");
            // Splitting keeps empty lines inside the script. A null or empty script gives one
            // blank entry, which the loop below removes, leaving an empty list.
            var lines = new List<string>(normalised.Split('\n'));
            // Trim trailing blank lines
            while (lines.Count > 0 && string.IsNullOrEmpty(lines[lines.Count - 1].Trim()))
                lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        private static void CheckScriptIsFunctionless(List<string> lines)
        {
            // Comparing with the invariant culture and ignoring case keeps the check independent
            // of server culture, so "SUB x" and "sub x" are both caught.
            CultureInfo ci = CultureInfo.InvariantCulture;
            for (int i = 0; i < lines.Count; i++)
            {
                // Leading whitespace is ignored, so an indented "  Sub Main" is rejected as well.
                string trimmedLine = lines[i].TrimStart();
                if (trimmedLine.StartsWith(FUNCTION_PREFIX, true, ci) || trimmedLine.StartsWith(SUB_PREFIX, true, ci))
                    throw new NotSupportedException(string.Format(METHOD_STATEMENT_ERROR, i + 1));
            }
        }

    }
}
