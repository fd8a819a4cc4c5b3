/*
 * Sets up a custom reader transform while its type is still unset: read type with the custom
 * reader subtype, natural hierarchy and the transaction controller. It also creates the system id
 * option and leaves the transaction type empty, and CustomReaderAdapter needs both filled before
 * it loads a schema. The parent transform is ignored.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class CustomReaderSetup : ITransformSetup
    {
        public void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.Options.CreateProperty(GlobalResources.SYS_CONNECT_SYSID_OPT, true);
                transformDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, string.Empty, false);
                transformDef.TransformType = TransformTypes.eRead;
                transformDef.TransformSubType = (int)eInputReaderType.eCustomReader;
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)eInputReaderHeirarchyType.eInputReaderHeirarchyNatural).ToString(), false);
                transformDef.IOController.Type = IOControllerType.eTransactionController;
            }
        }
        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            InitialiseTransform(transformDef);
        }
    }
}
