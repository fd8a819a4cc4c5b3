/*
 * Sets up an untyped definition as a read transform. Reader type and hierarchy type are stored as
 * integer strings, the listener option starts empty, and the controller is set to the HTTP
 * listener. The parent overload ignores its parent argument.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class HttpListenerReaderTransformSetup : ITransformSetup
    {

        private const eInputReaderType READER_TYPE = eInputReaderType.eHttpRequestReader;
        private const eInputReaderHeirarchyType HIERARCHY_TYPE = eInputReaderHeirarchyType.eInputReaderHeirarchyFlat;
        /// <summary>
        /// Public option key naming the listener; it is set to an empty string here.
        /// </summary>
        public const string HTTP_LISTENER_ID_OPT = "httplistener";

        #region ITransformSetup Members

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            // A non-zero type means the definition is already set up, and it is left unchanged.
            if (transformDef.TransformType != (TransformTypes)0)
            {
                return;
            }
            transformDef.TransformType = TransformTypes.eRead;
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)READER_TYPE).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, ((int)HIERARCHY_TYPE).ToString());
            transformDef.Options.SetProperty(HTTP_LISTENER_ID_OPT, string.Empty);
            transformDef.IOController.Type = IOControllerType.eHttpListenerController;
        }

        public void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            // The parent transform is not used, so both overloads give the same result.
            this.InitialiseTransform(transformDef);
        }

        #endregion
    }
}
