/*
 * Sets up a form-encoded reader. While the type is still unset, it becomes a read transform with
 * its reader type and flat hierarchy stored as integer strings and an HTTP listener controller.
 * The parent transform is not used.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class FormURLEncodedReaderTransformSetup : ITransformSetup
    {
        private const eInputReaderType READER_TYPE = eInputReaderType.eFormURLEncodedReader;
        private const eInputReaderHeirarchyType HIERARCHY_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType != (TransformTypes)0)
                return;

            transformDef.TransformType = TransformTypes.eRead;

            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)READER_TYPE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)HIERARCHY_TYPE).ToString());

            transformDef.IOController.Type = IOControllerType.eHttpListenerController;
        }

        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            InitialiseTransform(transformDef);
        }
    }
}
