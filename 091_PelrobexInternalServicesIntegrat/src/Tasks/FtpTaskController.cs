/*
 * Exposes HTTP endpoints that read and write the FTP task settings of one transform in the loaded
 * job definition: the FTP system, the action, local and remote locations, and the delete-remote
 * flag. GetFtpTask finds the transform by hash and fills an FtpTask from its options. On that
 * read, missing text becomes empty, flags become false, and a missing or invalid action becomes
 * eFTPTaskUpload. UpdateFtpTask writes every field of the submitted FtpTask back, storing null
 * strings as empty, and then auto-saves the job definition.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Tasks
{
    /// <summary>
    /// Action routes are appended to this prefix, giving integration-api/ftptask/getftptask and
    /// integration-api/ftptask/updateftptask.
    /// </summary>
    [Route("integration-api/ftptask")]
    public class FtpTaskController : Controllers.LoadedDefinitionControllerBase
    {
        #region constructor

        public FtpTaskController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                                 IJobDefinitionLoader jobDefinitionLoader)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
        }

        #endregion constructor

        #region GetFtpTask

        [HttpGet]
        [Route("getftptask")]
        public async Task<FtpTask> GetFtpTask(string transformHash)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, transformHash);

            // Only the system id is trimmed on read, so stored text with surrounding spaces comes
            // back without them; every other string is returned exactly as stored.
            FtpTask ftpTask = new FtpTask
            {
                FtpSystemId = GetProperty(tfmDef, GlobalResources.TASK_FTP_SYSID_OPT).Trim(),

                TaskAction = GetTaskAction(tfmDef),
                FileSystemId = GetProperty(tfmDef, "filesystem"),

                LocalDirectory = GetProperty(tfmDef, GlobalResources.TASK_FTP_LOCALDIR_OPT),
                LocalFile = GetProperty(tfmDef, GlobalResources.TASK_FTP_LOCALFILE_OPT),

                RemoteDirectory = GetProperty(tfmDef, GlobalResources.TASK_FTP_REMOTEDIR_OPT),
                RemoteFile = GetProperty(tfmDef, GlobalResources.TASK_FTP_REMOTEFILE_OPT),

                DeleteRemote = GetBooleanProperty(tfmDef, GlobalResources.TASK_FTP_DELETEREMOTE_OPT)
            };

            // Nothing asynchronous happens here; Task.FromResult only wraps the built object.
            return await Task.FromResult(ftpTask);
        }

        #endregion GetFtpTask

        #region UpdateFtpTask

        [HttpPost]
        [Route("updateftptask")]
        public async Task<UpdateTransformResult> UpdateFtpTask([FromBody] UpdateFtpTaskRequest request)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, request.TransformHash);

            FtpTask ftpTask = request.FtpTask;

            // The system id is stored as submitted, without trimming; trimming happens only when
            // GetFtpTask reads it back.
            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_SYSID_OPT, ftpTask.FtpSystemId ?? string.Empty);

            // The action is stored as its integer value, the form GetTaskAction parses with
            // int.TryParse.
            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT, ((int)ftpTask.TaskAction).ToString());
            tfmDef.Options.SetProperty("filesystem", ftpTask.FileSystemId ?? string.Empty);

            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALDIR_OPT, ftpTask.LocalDirectory ?? string.Empty);
            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALFILE_OPT, ftpTask.LocalFile ?? string.Empty);

            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT, ftpTask.RemoteDirectory ?? string.Empty);
            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEFILE_OPT, ftpTask.RemoteFile ?? string.Empty);

            // Stored as True or False, which GetBooleanProperty reads back with bool.TryParse.
            tfmDef.Options.SetProperty(GlobalResources.TASK_FTP_DELETEREMOTE_OPT, ftpTask.DeleteRemote.ToString());

            // Saves the whole job definition once every option above has been written.
            await _jobDefinitionLoader.AutoSaveDefinition(jobDefinition);

            return new UpdateTransformResult { OK = true };
        }

        #endregion UpdateFtpTask

        #region Helpers

        /// <summary>
        /// Falls back to eFTPTaskUpload when the key is absent, the text is not an integer, or the
        /// integer has no enum member.
        /// </summary>
        private eNonDataFTPTask GetTaskAction(TransformDefinition tfmDef)
        {
            if (tfmDef.Options.HasProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT) &&
                int.TryParse(tfmDef.Options.GetProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT), out int taskAction) &&
                System.Enum.IsDefined(typeof(eNonDataFTPTask), taskAction))
            {
                return (eNonDataFTPTask)taskAction;
            }
            return eNonDataFTPTask.eFTPTaskUpload;
        }

        /// <summary>
        /// A missing key reads as an empty string, so the Trim call in GetFtpTask always has a
        /// string to work on.
        /// </summary>
        private string GetProperty(TransformDefinition tfmDef, string propertyName)
        {
            return tfmDef.Options.HasProperty(propertyName)
                ? tfmDef.Options.GetProperty(propertyName)
                : string.Empty;
        }

        /// <summary>
        /// Empty or unrecognised text yields false, because a failed TryParse leaves the result
        /// false.
        /// </summary>
        private bool GetBooleanProperty(TransformDefinition tfmDef, string propertyName)
        {
            var raw = GetProperty(tfmDef, propertyName);
            bool.TryParse(raw, out bool result);

            return result;
        }

        #endregion Helpers
    }
}
