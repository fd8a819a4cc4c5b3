/*
 * Sets up a script-task transform by giving it a validator, a type, an empty script option and a
 * 60-second timeout option. When a parent transform is given, every parent record is then copied
 * into the new transform under the same record id, through a task adapter.
 */
using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class ScriptTaskSetup : ITransformSetup
    {
        public const int DEFAULT_SCRIPT_TIMEOUT = 60;
        public const string VBSCRIPT_TIMEOUT_OPT = "timeout";
        public const string VBSCRIPT_SCRIPT_OPT = "function";

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // Only a transform whose type is still the zero value is set up, so later calls leave
            // the existing options alone.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformValiditor = new ScriptTaskValidator();
                transformDef.TransformType = TransformTypes.eTaskScript;
                transformDef.Options.SetProperty(VBSCRIPT_SCRIPT_OPT, string.Empty, true);
                transformDef.Options.SetProperty(VBSCRIPT_TIMEOUT_OPT, DEFAULT_SCRIPT_TIMEOUT.ToString(), false);
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);

            ITransformTableAdapter transformTableAdapter = new TaskTransformAdapter(transformDef);

            // A null parent is allowed here and simply skips the record copy.
            if (parentTransformDef != null)
                foreach (TransformRecordDefinition parentRecordDef in parentTransformDef)
                    transformTableAdapter.AddRecord(parentRecordDef, parentRecordDef.RecordId);
        }
    }
}
