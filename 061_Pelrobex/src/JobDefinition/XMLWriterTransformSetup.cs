/*
 * Sets the defaults for a new XML write transform on top of the shared writer setup, and supplies
 * the XML writer table adapter. After the writer options are set, each existing record and field
 * gets an xpath equal to its own id or name, so output element names follow the record and field
 * names.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class XMLWriterTransformSetup : WriterTransformSetup
    {
        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Skipped once the transform type is set, so initialising again keeps the existing
            // settings.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                // Shared writer defaults are applied first, and the XML-specific options below are
                // then added to them.
                base.InitialiseTransform(transformDef);
                transformDef.TransformSubType = (int)eOutputWriterType.eXMLWriter;

                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT, ((int)eOutputWriterType.eXMLWriter).ToString(), false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, null, true);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_OMIT_HEADER, bool.FalseString, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE_ATTRIB_NAME, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_DEFAULT_VALUE, string.Empty, false);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT, string.Empty, false);

                transformDef.IOController.Type = IOControllerType.eFileController;

                // A record Order with a field Total gets record xpath Order and field xpath Total.
                foreach (TransformRecordDefinition recDef in transformDef)
                {
                    recDef.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, recDef.RecordId);

                    foreach (TransformRecordField fld in recDef)
                    {
                        fld.SetAttribute(GlobalResources.XML_ATTR_XML_READ_XPATH, fld.Name );
                    }
                }
            }
        }

        /// <summary>
        /// Hands the transform the XML writer adapter, which supplies the field defaults and record
        /// rules above.
        /// </summary>
        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new XMLWriterTransformAdapter(tfmDef);
        }
    }
}
