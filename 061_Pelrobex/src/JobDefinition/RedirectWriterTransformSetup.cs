/*
 * Initialises redirect writer transforms, but only while the transform's type is still unset. In
 * that case it runs the base writer setup, records the redirect writer subtype and the writer-type
 * option, creates empty options for the redirect URL field and the status code field, and sets the
 * IO controller to the HTTP listener. The adapter it supplies is RedirectWriterTransformAdapter.
 */
using Pelrobex.Connectors;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class RedirectWriterTransformSetup : WriterTransformSetup
    {
        private const eOutputWriterType WRITER_TYPE = eOutputWriterType.eRedirectWriter;

        public const string REDIRECT_URL_FIELD_OPT = "redirecturlfield";
        public const string STATUS_CODE_FIELD_OPT = "redirectstatuscodefield";

        public override void InitialiseTransform(TransformDefinition transformDef)
        {
            // Because the check comes before the base call, a transform that already has a type is
            // left entirely unchanged.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                base.InitialiseTransform(transformDef);
                transformDef.TransformSubType = (int)WRITER_TYPE;
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_TYPE_OPT, ((int)WRITER_TYPE).ToString(), false);
                transformDef.Options.SetProperty(REDIRECT_URL_FIELD_OPT, string.Empty, false);
                transformDef.Options.SetProperty(STATUS_CODE_FIELD_OPT, string.Empty, false);
                transformDef.IOController.Type = IOControllerType.eHttpListenerController;
            }
        }

        protected override ITransformTableAdapter GetTransformTableAdapter(TransformDefinition tfmDef)
        {
            return new RedirectWriterTransformAdapter(tfmDef);
        }
    }
}
