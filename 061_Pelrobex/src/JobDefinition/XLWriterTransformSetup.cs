/*
 * Sets up Excel writer transforms by adding Excel-specific default options on top of the writer
 * defaults. It also supplies the Excel table adapter that the base class uses to build records.
 */
using Pelrobex.Resources;
using System;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition
{
    internal class XLWriterTransformSetup : WriterTransformSetup
    {
        /// <summary>
        /// The default first row for writing, stored as the text 1.
        /// </summary>
        private const int WRITE_FIRST_ROW_AT = 1;

        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Both this method and base check for an unset type. Nothing here changes
            // TransformType before base runs, so the base check still passes and base sets the
            // type to eWrite.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                base.InitialiseTransform(transformDef);
                transformDef.TransformSubType = ((int)eOutputWriterType.eXLWriter);
                // The worksheet, template and commit options start empty; version and
                // write-headers start at 0, and first row starts at 1.
                Dictionary<String, String> formattedOps = new Dictionary<String, String>()
                {
                    {GlobalResources.XML_ATTR_XL_WORKSHEET_ID, String.Empty},
                    {GlobalResources.XML_ATTR_XL_WRITE_TEMPLATE_OPT, String.Empty},
                    {GlobalResources.XML_ATTR_XL_WRITE_VERSION_OPT, 0.ToString()},
                    {GlobalResources.XML_ATTR_XL_WRITE_FIRST_ROW_AT_OPT, WRITE_FIRST_ROW_AT.ToString()},
                    {GlobalResources.XML_ATTR_XL_WRITE_WRITE_HEADERS_OPT, 0.ToString()},
                    {GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, String.Empty}
                };
                foreach(string key in formattedOps.Keys)
                {
                    transformDef.Options.SetProperty(key, formattedOps[key], false);
                }
               
                // New Excel writers default to the file controller, one of the two controllers the
                // adapter lists.
                transformDef.IOController.Type = IOControllerType.eFileController;
            }
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new XLWriterTransformAdapter(tfmDef);
        }
    }
}
