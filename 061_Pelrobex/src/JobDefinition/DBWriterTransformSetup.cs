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
        /// Only a new (untyped) transform is set up: the commit option is set empty and the operation
        /// type defaults to Update.
        /// </summary>
        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType != (TransformTypes)0)
            {
                return;
            }

            base.InitialiseTransform(transformDef);
            transformDef.TransformSubType = (int)eOutputWriterType.eDBWriter;
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, string.Empty, false);
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_WRITE_OP_TYPE_OPT, ((int)eDBWriteSqlOperation.eSQLBldrUpdate).ToString(), false);
            transformDef.IOController.Type = IOControllerType.eDBController;
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new DBWriterTransformAdapter(tfmDef);
        }
    }
}
