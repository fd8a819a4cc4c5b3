/*
 * Sets the defaults for a new XML read transform: read type, validator, reader type and hierarchy
 * options, an empty init xpath, and a file controller.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class XMLReaderTransformSetup : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {

            // Runs only while the transform type is still unset (zero), so a transform that is
            // already configured keeps its settings.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eRead;
                transformDef.TransformValiditor = new CSVInputValidator();
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)eInputReaderType.eXMLReader).ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)eInputReaderHeirarchyType.eInputReaderHeirarchyNatural).ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, string.Empty, true);
                transformDef.IOController.Type = IOControllerType.eFileController;
            }

        }
        /// <summary>
        /// The parent transform plays no part; setup is the same as for a standalone transform.
        /// </summary>
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
        }
    }
}
