/*
 * Shared setup for writer transforms that sets writer defaults on a new transform and builds
 * writer records mirroring a parent transform's records. Subclasses supply the table adapter that
 * builds the records. They may also override the defaults step, which the two-argument overload
 * calls first through virtual dispatch.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public abstract class WriterTransformSetup : ITransformSetup
    {
        public const string MAP_TO_FLD_ATTRIBUTE = "mapto";
        public const string RETURN_PATH_FLD_ATTRIB = "returnpath";
        public const string RETURN_PATH_IS_RELATIVE = "returnisrel";
        public const string WRITE_BATCH_SIZE_ATTRIBUTE = "batchsize";
        private const int DEFAULT_BATCH_SIZE = 0;

        protected abstract ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef);

        public virtual void InitialiseTransform(TransformDefinition transformDef)
        {
            // Our writer should always default to type WRITER
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eWrite;
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_FILE_NO_TRAN,
                                                 bool.FalseString, false);
                transformDef.Options.SetProperty(WRITE_BATCH_SIZE_ATTRIBUTE, DEFAULT_BATCH_SIZE.ToString(), false);
            }
        }

        public virtual void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // This is a virtual call, so a subclass override such as the Excel writer's runs here
            // and sets its own defaults before any records are added.
            InitialiseTransform(transformDef);
            // After the parent id is set, a new adapter is obtained for each parent record, and
            // each writer record reuses the parent record's id.
            transformDef.ParentId = parentTransformDef.TransformId;
            // Create writer records and fields as per the parent order/settings
            foreach (TransformRecordDefinition parentTfrmRecordDef in parentTransformDef)
                GetTransformTableAdapter(transformDef).AddRecord(parentTfrmRecordDef, parentTfrmRecordDef.RecordId);
        }
    }
}
