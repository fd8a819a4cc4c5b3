using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Sets up a URL-form-encoded reader with no hierarchy and HTTP receive as its input.
    /// </summary>
    public class FormURLEncodedReaderTransformSetup : ITransformSetup
    {
        private const eInputReaderType READER_TYPE = eInputReaderType.READ_FORM_URL_ENCODE;
        private const eInputReaderHeirarchyType HIERARCHY_TYPE = eInputReaderHeirarchyType.NO_HEIRARCHY;

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            // A transform that already has a type is left unchanged.
            if (transformDef.TransformType != TransformTypes.INVALID)
                return;

            transformDef.TransformType = TransformTypes.READER;

            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)READER_TYPE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)HIERARCHY_TYPE).ToString());

            transformDef.IOController.Type = IOControllerType.HTTPRECEIVE;
        }

        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // The parent is not used; setup is the same as for a transform with no parent.
            InitialiseTransform(transformDef);
        }
    }
}
