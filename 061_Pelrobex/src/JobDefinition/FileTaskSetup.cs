/*
 * Sets up a transform as a file-system task. The one-argument setup acts only while the type is
 * the zero enum value: it sets the type and default options, with an empty task type, empty paths
 * and filters, Zip compression and no password. The two-argument setup runs it first, then copies
 * the parent's records into a task adapter.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FileTaskSetup : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eTaskFileSystem;
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_TASKTYPE_OPT, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_PATH_OPT, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_SRC_FILE_FILTER_OPT, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_PATH_OPT, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT, bool.FalseString);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_FILE_FILTER_OPT, string.Empty);
                // The compression type is stored as the integer value of eCompressType.Zip, in
                // text form.
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT, ((int)eCompressType.Zip).ToString());
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT, bool.TrueString);
                transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT, bool.TrueString);
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            ITransformTableAdapter adapter = new TaskTransformAdapter(transformDef);
            if (parentTransformDef != null)
            {
                // Records keep their parent's RecordId, and a null parent leaves the task with no
                // records.
                foreach (TransformRecordDefinition rec in parentTransformDef)
                {
                    adapter.AddRecord(rec, rec.RecordId);
                }
            }
        }
    }
}
