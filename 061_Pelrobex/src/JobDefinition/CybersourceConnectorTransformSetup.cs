/*
 * Sets up Cybersource connector transforms by setting the transform type before the base class
 * applies the shared connector properties; the validator step is overridden with an empty body.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class CybersourceConnectorTransformSetup : SystemConnectorTransformSetup
    {
        protected override void SetupTransformProperties(TransformDefinition transformDef)
        {
            transformDef.TransformType = TransformTypes.CybersourceConnector;
            base.SetupTransformProperties(transformDef);
        }

        protected override void SetTransformValidator(TransformDefinition transformDef)
        {
        }
    }
}
