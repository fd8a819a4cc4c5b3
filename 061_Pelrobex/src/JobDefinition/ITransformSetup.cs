/*
 * Initialises a transform, with an overload that also receives its parent transform definition.
 */
namespace Pelrobex.JobDefinition
{
    public interface ITransformSetup
    {
        void InitialiseTransform(TransformDefinition transformDef);
        void InitialiseTransform(TransformDefinition transformDef,TransformDefinition parentTransformDef); 
    }
}
