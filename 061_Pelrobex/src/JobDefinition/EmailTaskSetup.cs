/*
 * Sets up a transform as an email task. The one-argument setup acts only on a transform whose type
 * is still the zero enum value: it sets the task type and writes default options. The two-argument
 * setup runs it first, then copies the parent transform's records into the task through a task
 * adapter. A transform that already has a type keeps its options unchanged.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class EmailTaskSetup : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // This guard keeps a repeated setup from overwriting a type and options that are
            // already set, because only the zero enum value counts as unset.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eTaskEmail;

                PropertyHelper optionsProp = transformDef.Options;

                optionsProp.SetProperty(GlobalResources.TASK_EML_SYSID_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_FROM_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_TO_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_CC_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_BCC_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_SUBJECT, string.Empty);
                // Body and attachments pass an extra true flag to SetProperty, unlike the other
                // options, and attachments start as null rather than as an empty string.
                optionsProp.SetProperty(GlobalResources.TASK_EML_BODY, string.Empty, true);
                optionsProp.SetProperty(GlobalResources.TASK_EML_ATTACHMENTS_OPT, null, true);
                optionsProp.SetProperty(GlobalResources.TASK_EML_INDIVIDUAL_EMAILS_OPT, bool.TrueString);
                optionsProp.SetProperty(GlobalResources.TASK_EML_SEND_NO_DATA_OPT, bool.FalseString);
                optionsProp.SetProperty(GlobalResources.TASK_EML_SEGMENT_DATA_BY_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_USE_INTERAL_CSS_OPT, bool.TrueString);
                optionsProp.SetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT, eEmailTaskAction.eSendMail.ToString());
                optionsProp.SetProperty(GlobalResources.TASK_EML_UIDL_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_ADDRESS_FLTR_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_SUBJECT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_FILE_SAVE_OPT, string.Empty);
                optionsProp.SetProperty(GlobalResources.TASK_EML_DEL_SVR_OPT, bool.TrueString);
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            // Each parent record is added under its own RecordId, so the task keeps its parent's
            // record ids; with no parent the adapter is created but gets no records.
            ITransformTableAdapter adapter = new TaskTransformAdapter(transformDef);
            if (parentTransformDef != null)
            {
                foreach (TransformRecordDefinition rec in parentTransformDef)
                {
                    adapter.AddRecord(rec, rec.RecordId);
                }
            }
        }
    }
}
