using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Defaults for a manual custom reader: the system id is multi-valued, and the transaction type
    /// starts empty, so CanLoadSchema is false until one is chosen. Reading is XML-specific
    /// hierarchical through the hierarchical IO controller.
    /// </summary>
    public class CustomReaderSetup : ITransformSetup
    {
        public void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == TransformTypes.eManualCreationTransform)
            {
                transformDef.Options.CreateProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, true);
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, string.Empty, false);
                transformDef.TransformType = TransformTypes.eInputPrimaryTransform;
                transformDef.TransformSubType = (int)eVfpSubType.BUILTIN_ERP_ACCPAC_CUSTOM_READER_SUBTYPE;
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)eInputReaderHeirarchyType.eInputReaderHeirarchyType_XMLSpecific).ToString(), false);
                transformDef.IOController.Type = IOControllerType.eIOControllerHierarchicalDS;
            }
        }
        /// <summary>
        /// The parent transform is ignored.
        /// </summary>
        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            InitialiseTransform(transformDef);
        }
    }
}
