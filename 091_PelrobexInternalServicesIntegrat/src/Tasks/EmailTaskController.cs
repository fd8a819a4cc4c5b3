/*
 * Exposes HTTP endpoints that read and write the email-task settings of one transform in the
 * loaded job definition. GetEmailTask finds the transform by its hash and copies its string
 * options into an EmailTask. On that read, missing keys become empty strings, unparsable flags
 * become false and missing lists become empty lists. UpdateEmailTask does the reverse: it writes
 * the submitted EmailTask back into the same options and then auto-saves the whole job definition.
 * Both endpoints get the definition, the transform lookup and the save from the base class, and
 * the private helpers hold the read-side defaults.
 */
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Tasks
{
    /// <summary>
    /// Action routes are appended to this prefix, so the endpoints are
    /// integration-api/emailtask/getemailtask and integration-api/emailtask/updateemailtask.
    /// </summary>
    [Route("integration-api/emailtask")]
    public class EmailTaskController : Controllers.LoadedDefinitionControllerBase
    {
        #region constructor

        /// <summary>
        /// Both dependencies go to the base class, which exposes them as the
        /// _loadedJobDefinitionManager and _jobDefinitionLoader fields used below.
        /// </summary>
        public EmailTaskController(ILoadedJobDefinitionManager loadedJobDefinitionManager,
                                   IJobDefinitionLoader jobDefinitionLoader)
            : base(loadedJobDefinitionManager, jobDefinitionLoader)
        {
        }

        #endregion constructor

        #region GetEmailTask

        [HttpGet]
        [Route("getemailtask")]
        public async Task<EmailTask> GetEmailTask(string transformHash)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            // The hash picks which transform's options are read; the base-class helper performs
            // the lookup.
            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, transformHash);

            // One option key holds the system id for both sending and receiving, so the same value
            // is returned as SmtpSystemId and PopSystemId. Which of the two it really came from
            // depends on the action UpdateEmailTask last saved.
            string systemId = GetProperty(tfmDef, GlobalResources.TASK_EML_SYSID_OPT);

            // Every value goes through the helpers, so a transform that was never configured still
            // yields a complete object: empty strings, false flags, empty Body and Attachments,
            // and eSendMail as the action. The file system id uses the literal key filesystem, the
            // same key UpdateEmailTask writes.
            EmailTask emailTask = new EmailTask
            {
                TaskAction = GetTaskAction(tfmDef),

                SmtpSystemId = systemId,

                PopSystemId = systemId,
                Folder = GetProperty(tfmDef, GlobalResources.TASK_EML_FOLDER_OPT),

                MoveFolder = GetProperty(tfmDef, GlobalResources.TASK_EML_MOVE_FOLDER_OPT),
                From = GetProperty(tfmDef, GlobalResources.TASK_EML_FROM_OPT),

                To = GetProperty(tfmDef, GlobalResources.TASK_EML_TO_OPT),
                Cc = GetProperty(tfmDef, GlobalResources.TASK_EML_CC_OPT),

                Bcc = GetProperty(tfmDef, GlobalResources.TASK_EML_BCC_OPT),
                Subject = GetProperty(tfmDef, GlobalResources.TASK_EML_SUBJECT),

                IndividualEmails = GetBooleanProperty(tfmDef, GlobalResources.TASK_EML_INDIVIDUAL_EMAILS_OPT),
                SendNoData = GetBooleanProperty(tfmDef, GlobalResources.TASK_EML_SEND_NO_DATA_OPT),

                SegmentBy = GetProperty(tfmDef, GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT),
                UseInternalStylesheet = GetBooleanProperty(tfmDef, GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT),

                EmbedMime = GetBooleanProperty(tfmDef, GlobalResources.TASK_EML_EMBED_MIME_OPT),
                Body = GetPropertyList(tfmDef, GlobalResources.TASK_EML_BODY),

                Attachments = GetPropertyList(tfmDef, GlobalResources.TASK_EML_ATTACHMENTS_OPT),
                FileSystemId = GetProperty(tfmDef, "filesystem"),

                AddressFilter = GetProperty(tfmDef, GlobalResources.TASK_EML_ADDRESS_FLTR_OPT),
                SubjectFilter = GetProperty(tfmDef, GlobalResources.TASK_EML_SUBJECT_FLTR_OPT),

                OutputDirectory = GetProperty(tfmDef, GlobalResources.TASK_EML_FILE_SAVE_OPT),
                DeleteFromServer = GetBooleanProperty(tfmDef, GlobalResources.TASK_EML_DEL_SVR_OPT),

                AttachmentFilter = GetProperty(tfmDef, GlobalResources.TASK_EML_ATTACH_FLTR_OPT),
                UidlFilter = GetProperty(tfmDef, GlobalResources.TASK_EML_UIDL_OPT),

                ReadStateField = GetProperty(tfmDef, GlobalResources.TASK_EML_READ_STATE_OPT)
            };

            // No I/O is awaited here; Task.FromResult only wraps the finished object to fit the
            // async signature.
            return await Task.FromResult(emailTask);
        }

        #endregion GetEmailTask

        #region UpdateEmailTask

        [HttpPost]
        [Route("updateemailtask")]
        public async Task<UpdateTransformResult> UpdateEmailTask([FromBody] UpdateEmailTaskRequest request)
        {
            JobDefinition.JobDefinition jobDefinition = _loadedJobDefinitionManager.GetLoadedState().JobDefinition;

            // The transform is chosen by the hash in the request body; its options are changed
            // below and then saved through the job definition that contains it.
            TransformDefinition tfmDef = GetCheckTransformByHash(jobDefinition, request.TransformHash);

            EmailTask emailTask = request.EmailTask;

            PropertyHelper propertyHelper = tfmDef.Options;
            // Enum ToString gives the member name, so the action is stored by name, and
            // GetTaskAction parses it back with Enum.TryParse.
            propertyHelper.SetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT, emailTask.TaskAction.ToString());
            // The shared system id key is first set from SmtpSystemId; for retrieve and delete the
            // blocks below overwrite it with PopSystemId, so this write must stay ahead of them.
            propertyHelper.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, emailTask.SmtpSystemId ?? string.Empty);
            // Null strings are stored as empty text, the same value GetProperty returns for a
            // missing key, so a round trip reads back identically.
            propertyHelper.SetProperty(GlobalResources.TASK_EML_FROM_OPT, emailTask.From ?? string.Empty);
            propertyHelper.SetProperty(GlobalResources.TASK_EML_TO_OPT, emailTask.To ?? string.Empty);
            propertyHelper.SetProperty(GlobalResources.TASK_EML_CC_OPT, emailTask.Cc ?? string.Empty);
            propertyHelper.SetProperty(GlobalResources.TASK_EML_BCC_OPT, emailTask.Bcc ?? string.Empty);
            propertyHelper.SetProperty(GlobalResources.TASK_EML_SUBJECT, emailTask.Subject ?? string.Empty);
            // bool.ToString stores True or False, which bool.TryParse in GetBooleanProperty reads
            // back.
            propertyHelper.SetProperty(GlobalResources.TASK_EML_INDIVIDUAL_EMAILS_OPT, emailTask.IndividualEmails.ToString());
            propertyHelper.SetProperty(GlobalResources.TASK_EML_SEND_NO_DATA_OPT, emailTask.SendNoData.ToString());
            propertyHelper.SetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT, emailTask.SegmentBy ?? string.Empty);
            propertyHelper.SetProperty(GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT, emailTask.UseInternalStylesheet.ToString());
            propertyHelper.SetProperty(GlobalResources.TASK_EML_EMBED_MIME_OPT, emailTask.EmbedMime.ToString());
            // A null list is stored as an empty one, matching what GetPropertyList returns for a
            // missing key.
            propertyHelper.SetPropertyList(GlobalResources.TASK_EML_BODY, emailTask.Body ?? new System.Collections.Generic.List<string>(), true);
            propertyHelper.SetPropertyList(GlobalResources.TASK_EML_ATTACHMENTS_OPT, emailTask.Attachments ?? new System.Collections.Generic.List<string>(), true);
            propertyHelper.SetProperty("filesystem", emailTask.FileSystemId ?? string.Empty);

            // Receive-side settings are written only for this action; for any other action,
            // earlier values under these keys stay in the options. Example: switching a task from
            // retrieve to send leaves the old folder and filters stored, and GetEmailTask still
            // returns them.
            if (emailTask.TaskAction == eEmailTaskAction.eRetrieveMail)
            {
                propertyHelper.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, emailTask.PopSystemId ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_FOLDER_OPT, emailTask.Folder ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT, emailTask.AddressFilter ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT, emailTask.SubjectFilter ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_FILE_SAVE_OPT, emailTask.OutputDirectory ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_DEL_SVR_OPT, emailTask.DeleteFromServer.ToString());
                propertyHelper.SetProperty(GlobalResources.TASK_EML_ATTACH_FLTR_OPT, emailTask.AttachmentFilter ?? string.Empty);
            }

            // Deletion shares the mailbox system id, folder and both filters with retrieval, but
            // stores the UIDL filter instead of the output directory, delete flag and attachment
            // filter.
            if (emailTask.TaskAction == eEmailTaskAction.eDeleteMail)
            {
                propertyHelper.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, emailTask.PopSystemId ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_FOLDER_OPT, emailTask.Folder ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT, emailTask.AddressFilter ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_SUBJECT_FLTR_OPT, emailTask.SubjectFilter ?? string.Empty);
                propertyHelper.SetProperty(GlobalResources.TASK_EML_UIDL_OPT, emailTask.UidlFilter ?? string.Empty);
            }

            // Saves the whole job definition once, after every option write above, so the saved
            // state includes all of them.
            await _jobDefinitionLoader.AutoSaveDefinition(jobDefinition);

            // This method itself never reports OK = false; it returns true whenever it reaches
            // this point.
            return new UpdateTransformResult { OK = true };
        }

        #endregion UpdateEmailTask

        #region Helpers

        /// <summary>
        /// Returns eSendMail when the key is missing, the text does not parse, or it parses to a
        /// value outside the enum. The IsDefined check is needed because Enum.TryParse also accepts
        /// numeric text, so a stored 99 would otherwise become an undefined action.
        /// </summary>
        private eEmailTaskAction GetTaskAction(TransformDefinition tfmDef)
        {
            if (tfmDef.Options.HasProperty(GlobalResources.TASK_EML_TASKTYPE_OPT) &&
                System.Enum.TryParse(tfmDef.Options.GetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT), out eEmailTaskAction taskAction) &&
                System.Enum.IsDefined(typeof(eEmailTaskAction), taskAction))
            {
                return taskAction;
            }
            return eEmailTaskAction.eSendMail;
        }

        /// <summary>
        /// Maps a missing key to an empty string so callers never handle that case; every
        /// single-value read in this controller goes through here.
        /// </summary>
        private string GetProperty(TransformDefinition tfmDef, string propertyName)
        {
            return tfmDef.Options.HasProperty(propertyName)
                ? tfmDef.Options.GetProperty(propertyName)
                : string.Empty;
        }

        /// <summary>
        /// TryParse leaves the out value false when it fails, so empty or unrecognised text reads
        /// as false. Example: a missing key gives empty text, which fails to parse, so the flag is
        /// false.
        /// </summary>
        private bool GetBooleanProperty(TransformDefinition tfmDef, string propertyName)
        {
            var raw = GetProperty(tfmDef, propertyName);
            bool.TryParse(raw, out bool result);
            return result;
        }

        /// <summary>
        /// Returns the stored list only when the key exists and holds a list; a key holding a
        /// single value yields an empty list instead.
        /// </summary>
        private System.Collections.Generic.List<string> GetPropertyList(TransformDefinition tfmDef, string propertyName)
        {
            if (tfmDef.Options.HasProperty(propertyName) && tfmDef.Options.IsPropertyList(propertyName))
            {
                return tfmDef.Options.GetPropertyList(propertyName);
            }
            return new System.Collections.Generic.List<string>();
        }

        #endregion Helpers
    }
}
