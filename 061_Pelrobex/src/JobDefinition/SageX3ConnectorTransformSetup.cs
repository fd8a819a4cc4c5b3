/*
 * Sets up Sage X3 connector transforms: the type is set to the X3 importer before the shared base
 * properties are applied, and the validator step is overridden with an empty body.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class SageX3ConnectorTransformSetup : SystemConnectorTransformSetup
    {
        protected override void SetupTransformProperties(TransformDefinition transformDef)
        {
            transformDef.TransformType = TransformTypes.SageX3Importer;
            base.SetupTransformProperties(transformDef);
        }

        protected override void SetTransformValidator(TransformDefinition transformDef)
        {
        }
    }
}
