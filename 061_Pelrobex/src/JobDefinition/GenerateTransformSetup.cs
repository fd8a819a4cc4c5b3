/*
 * Makes sure a transform definition has a type: if it still holds the enum's zero value, it
 * becomes eGenerate; any other type is left alone. The two-argument overload ignores the parent
 * and does the same.
 */
namespace Pelrobex.JobDefinition
{
    using Pelrobex.Resources;

    public class GenerateTransformSetup  : ITransformSetup
    {
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eGenerate;
            }
        }

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
        }

    }
}
