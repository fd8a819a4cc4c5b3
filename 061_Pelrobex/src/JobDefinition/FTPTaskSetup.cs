/*
 * Turns an untyped transform definition into an FTP task with default options, and can then copy a
 * parent transform's records into it. The one-argument overload sets the type and writes every FTP
 * option with an empty or default value. The two-argument overload runs that first. It then hands
 * each record of the parent, if there is one, to a TaskTransformAdapter bound to the new
 * definition.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FTPTaskSetup : ITransformSetup
    {
        const eNonDataFTPTask DEFAULT_OPERATION = eNonDataFTPTask.eFTPTaskDownload;

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // The default operation is stored in the options as the integer value of the enum,
            // written as a string.
            int taskOpIndx = System.Convert.ToInt32(DEFAULT_OPERATION);
            // Any non-zero type means the definition is already set up, so its options are left as
            // they are.
            if (transformDef.TransformType != (TransformTypes)0)
            {
                return;
            }
            transformDef.TransformType = TransformTypes.eTaskFTP;
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_SYSID_OPT, string.Empty);
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_TASKTYPE_OPT, taskOpIndx.ToString());
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALDIR_OPT, string.Empty);
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_LOCALFILE_OPT, string.Empty);
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEDIR_OPT, string.Empty);
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_REMOTEFILE_OPT, string.Empty);
            transformDef.Options.SetProperty(GlobalResources.TASK_FTP_DELETEREMOTE_OPT, bool.FalseString);
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef,
                                                 TransformDefinition parentTransformDef)
        {
            (this as ITransformSetup).InitialiseTransform(transformDef);
            // The adapter is bound to the new definition, so the records it adds are created
            // there.
            ITransformTableAdapter adpt = new TaskTransformAdapter(transformDef);
            // With no parent the transform keeps only its options and gets no records.
            if (parentTransformDef == null)
            {
                return;
            }
            foreach (TransformRecordDefinition recDef in parentTransformDef)
            {
                // Each record keeps the id it has in the parent.
                adpt.AddRecord(recDef, recDef.RecordId);
            }
        }
    }
}
