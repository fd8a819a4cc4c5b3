/*
 * Gives an HTTP IO controller its default properties. Type, behaviour, headers, insert URL, proxy
 * and UTF-8 encoding are set for every transform. Write transforms also get insert and update
 * verbs, which are POST and PUT stored as integer strings, plus update URL, update field and
 * content type entries. Every other transform type gets the read post template, read post
 * operation and evaluate entries instead.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class HttpControllerSetup : IIOControllerSetup
    {
        /// <summary>
        /// Public key for the headers property, which starts empty.
        /// </summary>
        public const string PROP_HTTP_HDR = "httpheaders";

        const string BEHAVIOUR_ID = "";
        const HttpVerb INSERT_OP = HttpVerb.ePost;
        const HttpVerb MODIFY_OP = HttpVerb.ePut;

        #region IIOControllerSetup Members

        void IIOControllerSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            IOControllerDefinition controller = transformDef.IOController;
            controller.Type = IOControllerType.eHttpController;
            controller.SetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR, BEHAVIOUR_ID);
            controller.SetProperty(PROP_HTTP_HDR, string.Empty);
            controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, string.Empty);
            controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_PROXY, string.Empty);
            // WebName gives the encoding's lowercase web name, "utf-8".
            controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_ENCODING, System.Text.Encoding.UTF8.WebName);
            // Only eWrite counts as a write transform; any other type, including an unset one,
            // gets the read settings.
            if (transformDef.TransformType == TransformTypes.eWrite)
            {
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP, ((int)INSERT_OP).ToString());
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD, string.Empty);
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL, string.Empty);
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP, ((int)MODIFY_OP).ToString());
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, "0");
            }
            else
            {
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE, string.Empty);
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP, "0");
                controller.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_EVALUATE, bool.FalseString);
            }
        }

        #endregion
    }
}
