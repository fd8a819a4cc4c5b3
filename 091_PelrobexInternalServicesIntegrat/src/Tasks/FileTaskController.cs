/*
 * Exposes HTTP endpoints that read and write the file-system task settings of one transform in the
 * loaded job definition. GetFileTask finds the transform by hash and builds a FileTask from its
 * options, passing the compression password through MaskPassword before returning it.
 * UpdateFileTask writes a submitted FileTask back, applying action-dependent rules to the
 * compression fields, and then auto-saves the job definition. Both endpoints rely on the base
 * class for the loaded definition, the transform lookup and the save.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Tasks
{
    [Route("integration-api/filetask")]
    public class FileTaskController : Controllers.LoadedDefinitionControllerBase
    {
        #region constructor

        public FileTaskController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                                  IJobDefinitionLoader jobDefinitionLoader)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
        }

        #endregion constructor

        #region GetFileTask

        [HttpGet]
        [Route( "getfiletask" )]
        public async Task<FileTask> GetFileTask(string transformHash)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, transformHash);

            // Missing options read as empty strings or false, and a missing or invalid action
            // reads as eFileTaskCopyFile.
            FileTask fileTask = new FileTask
            {
                TaskAction = GetTaskAction(tfmDef),
                FileSystemId = GetProperty(tfmDef, "filesystem"),

                SourcePath = GetProperty(tfmDef, GlobalResources.TASK_FILESYS_SRC_PATH_OPT),
                SourceFileFilter = GetProperty(tfmDef, GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT),

                DestinationPath = GetProperty(tfmDef, GlobalResources.TASK_FILESYS_DEST_PATH_OPT),
                DestinationFileFilter = GetProperty(tfmDef, GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT),

                AutocreateDestinationFolder = GetBooleanProperty(tfmDef, GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT),

                CompressionPassword = GetPassword(tfmDef, GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT),
                CompressionOverwriteExisting = GetBooleanProperty(tfmDef, GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT),
                CompressionAddExisting = GetBooleanProperty(tfmDef, GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT)
            };

            return await Task.FromResult(fileTask);
        }

        #endregion GetFileTask

        #region UpdateFileTask

        [HttpPost]
        [Route("updatefiletask")]
        public async Task<UpdateTransformResult> UpdateFileTask([FromBody] UpdateFileTaskRequest request)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, request.TransformHash);

            FileTask fileTask = request.FileTask;

            eNonDataFileSystemTask taskAction = fileTask.TaskAction;

            // The action is stored as its integer value, which GetTaskAction parses back with
            // int.TryParse. Renumbering the enum members would therefore change what stored
            // definitions mean.
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT, ((int)taskAction).ToString());
            tfmDef.Options.SetProperty("filesystem", fileTask.FileSystemId ?? string.Empty);

            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT, fileTask.SourcePath ?? string.Empty);
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT, fileTask.SourceFileFilter ?? string.Empty);

            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT, fileTask.DestinationPath ?? string.Empty);
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT, fileTask.DestinationFileFilter ?? string.Empty);
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT, fileTask.AutocreateDestinationFolder.ToString());

            // Only zip and unzip use the compression settings; these two flags decide the three
            // writes below.
            bool isCompress = taskAction == eNonDataFileSystemTask.eFileTaskZipFile;
            bool isDecompress = taskAction == eNonDataFileSystemTask.eFileTaskUnzipFile;

            // For any other action, or when the submitted text is empty, the password is cleared.
            // Otherwise KeepPassword receives the submitted value together with the stored one,
            // which is read here before the write below replaces it. Example: a copy task
            // submitted with a password stores empty text.
            string password = (isCompress || isDecompress) && !string.IsNullOrEmpty(fileTask.CompressionPassword)
                                ? Controllers.JobSecretMasking.KeepPassword(fileTask.CompressionPassword, GetProperty(tfmDef, GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT))
                                : string.Empty;

            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT, password);
            // The add-existing flag follows the request only for zip; every other action stores
            // True. Example: an unzip request with CompressionAddExisting false still stores True.
            bool addExisting = isCompress ? fileTask.CompressionAddExisting : true;
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT, addExisting.ToString());
            // Overwrite-existing follows the request only for unzip; zip and every other action
            // store True.
            bool overwriteExisting = isDecompress ? fileTask.CompressionOverwriteExisting : true;
            tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT, overwriteExisting.ToString());

            // Saves once, after all option writes, so the saved definition holds the whole update.
            await _jobDefinitionLoader.AutoSaveDefinition(jobDefinition);

            return new UpdateTransformResult { OK = true };
        }

        #endregion UpdateFileTask

        #region Helpers

        /// <summary>
        /// Falls back to eFileTaskCopyFile when the key is absent, the text is not an integer, or
        /// the integer has no enum member, such as 99.
        /// </summary>
        private eNonDataFileSystemTask GetTaskAction(TransformDefinition tfmDef)
        {
            if (tfmDef.Options.HasProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT))
            {
                string rawValue = tfmDef.Options.GetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT);

                if (int.TryParse(rawValue, out int taskAction) && System.Enum.IsDefined(typeof(eNonDataFileSystemTask), taskAction))
                {
                    return (eNonDataFileSystemTask)taskAction;
                }
            }
            return eNonDataFileSystemTask.eFileTaskCopyFile;
        }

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

        /// <summary>
        /// Returns whatever MaskPassword makes of the stored text, so GetFileTask does not hand out
        /// the option value directly.
        /// </summary>
        private string GetPassword(TransformDefinition tfmDef, string propertyName)
        {
            return Controllers.JobSecretMasking.MaskPassword(GetProperty(tfmDef, propertyName));
        }

        #endregion Helpers
    }
}
