using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Prepares a Map transform as a database writer.
    /// </summary>
    internal class DBWriterTransformSetup : WriterTransformSetup
    {
        public const string SQL_OPERATION_FLD_ATTRIBUTE = "sqlop";

        /// <summary>
        /// Transforms of any other type are left unchanged. For a Map transform, the commit option
        /// is set empty and the operation type defaults to Update.
        /// </summary>
        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType != TransformTypes.Map)
            {
                return;
            }

            base.InitialiseTransform(transformDef);
            transformDef.TransformSubType = (int)MapTransformSubTypeEnum.DBWriter;
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, string.Empty, false);
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT, ((int)eDBWriteOperationTypes.Update).ToString(), false);
            transformDef.IOController.Type = IOControllerType.Database;
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new DBWriterTransformAdapter(tfmDef);
        }
    }
}
