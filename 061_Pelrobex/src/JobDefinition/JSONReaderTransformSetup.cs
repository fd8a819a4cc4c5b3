/*
 * Sets up a new transform definition as a JSON read transform, but only while its TransformType is
 * still the zero value, so calling it again on a transform that has already been set up changes
 * nothing. The setup stores the reader type, the hierarchy style and empty root path and namespace
 * options, and picks a file IO controller. The two-argument overload ignores the parent transform
 * and defers to the one-argument version, so both entry points give the same result.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Transform setup for the native JSON input reader (IMIO type 12).
    ///
    /// Sets the reader type, hierarchy type, path options, validator and the
    /// default file IO controller.
    /// </summary>
    public class JSONReaderTransformSetup : ITransformSetup
    {
        private const eInputReaderType READER_TYPE = eInputReaderType.eJSONReader;
        private const eInputReaderHeirarchyType HIERARCHY_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyImplicit;

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            // The zero enum value is treated as "not yet initialised". Once eRead is assigned
            // below, later calls skip this whole block.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eRead;
                transformDef.TransformValiditor = new CSVInputValidator();

                // Enum values are stored in the options as their integer value in text form, so
                // anything reading these options must parse them back to int.
                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_READER_TYPE_OPT,
                    ((int)READER_TYPE).ToString());

                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS,
                    ((int)HIERARCHY_TYPE).ToString());

                // Root record initial path.
                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT,
                    string.Empty);

                // Root record namespace.
                transformDef.Options.SetProperty(
                    GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE,
                    string.Empty,
                    true);

                transformDef.IOController.Type = IOControllerType.eFileController;
            }
        }

        void ITransformSetup.InitialiseTransform(
            TransformDefinition transformDef,
            TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
        }
    }
}
