/*
 * Exposes HTTP endpoints that read and write the settings of a process-running task on one
 * transform of the loaded job definition: the command line, working directory, process limit and
 * the account to run under. Both endpoints find the transform through the base-class
 * ResolveTransform, which also yields the job definition that UpdateProcessTask saves afterwards.
 * Reads mask the stored password and default the process limit. Writes reject an empty command
 * before touching any option.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.InternalServices.Integration.Tasks
{
    [Route("integration-api/processtask")]
    public class ProcessTaskController : Controllers.LoadedDefinitionControllerBase
    {
        /// <summary>
        /// Message for the bad-request error raised when an update arrives without a command.
        /// </summary>
        private const string COMMAND_REQUIRED_MESSAGE = "Enter a command.";
        /// <summary>
        /// Process limit reported when maxproc is missing or not an integer.
        /// </summary>
        private const int DEFAULT_MAX_PROCESSES = 1;

        #region constructor

        public ProcessTaskController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                                     IJobDefinitionLoader jobDefinitionLoader)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
        }

        #endregion constructor

        #region GetProcessTask

        [HttpGet]
        [Route("getprocesstask")]
        public async Task<ProcessTask> GetProcessTask(string transformHash)
        {
            // The job definition is discarded because a read has nothing to save.
            TransformDefinition tfmDef = ResolveTransform(transformHash, out JobDefinition.JobDefinition _);

            // Options use literal keys, the same ones UpdateProcessTask writes, so both methods
            // must change together.
            var task = new ProcessTask
            {
                Command          = GetProperty(tfmDef, "cmdline"),
                WorkingDirectory = GetProperty(tfmDef, "workingdir"),
                MaxProcesses     = GetMaxProcesses(tfmDef),
                UserId           = GetProperty(tfmDef, "userid"),
                Domain           = GetProperty(tfmDef, "domain"),
                Password         = GetPassword(tfmDef, "password")
            };

            return await Task.FromResult(task);
        }

        #endregion GetProcessTask

        #region UpdateProcessTask

        [HttpPost]
        [Route("updateprocesstask")]
        public async Task<UpdateTransformResult> UpdateProcessTask([FromBody] UpdateProcessTaskRequest request)
        {
            TransformDefinition tfmDef = ResolveTransform(request.TransformHash, out JobDefinition.JobDefinition jobDefinition);

            ProcessTask task = request.ProcessTask;

            // Checked before any option is set, so a rejected request leaves the transform
            // unchanged and nothing is saved. Null and empty both fail, but a command made only of
            // spaces passes.
            if (string.IsNullOrEmpty(task.Command))
            {
                throw BadRequestException(COMMAND_REQUIRED_MESSAGE);
            }

            tfmDef.Options.SetProperty("cmdline", task.Command);
            tfmDef.Options.SetProperty("workingdir", task.WorkingDirectory ?? string.Empty);
            tfmDef.Options.SetProperty("maxproc", task.MaxProcesses.ToString());
            tfmDef.Options.SetProperty("userid", task.UserId ?? string.Empty);
            // The stored password is read as an argument before SetProperty replaces it, so
            // KeepPassword sees the old value alongside the submitted one; a null submission is
            // passed as empty text.
            tfmDef.Options.SetProperty("password",
                Controllers.JobSecretMasking.KeepPassword(task.Password ?? string.Empty, GetProperty(tfmDef, "password")));
            tfmDef.Options.SetProperty("domain", task.Domain ?? string.Empty);

            await _jobDefinitionLoader.AutoSaveDefinition(jobDefinition);

            return new UpdateTransformResult { OK = true };
        }

        #endregion UpdateProcessTask

        #region Helpers

        /// <summary>
        /// Any text int.TryParse accepts is returned as is, including 0 or negative numbers; only a
        /// missing key or non-numeric text such as abc gives 1.
        /// </summary>
        private int GetMaxProcesses(TransformDefinition tfmDef)
        {
            return int.TryParse(GetProperty(tfmDef, "maxproc"), out int maxProcesses)
                ? maxProcesses
                : DEFAULT_MAX_PROCESSES;
        }

        private string GetProperty(TransformDefinition tfmDef, string propertyName)
        {
            return tfmDef.Options.HasProperty(propertyName)
                ? tfmDef.Options.GetProperty(propertyName)
                : string.Empty;
        }

        /// <summary>
        /// Returns MaskPassword's result for the stored text, so GetProcessTask does not return the
        /// option value directly.
        /// </summary>
        private string GetPassword(TransformDefinition tfmDef, string propertyName)
        {
            return Controllers.JobSecretMasking.MaskPassword(GetProperty(tfmDef, propertyName));
        }

        #endregion Helpers
    }
}
