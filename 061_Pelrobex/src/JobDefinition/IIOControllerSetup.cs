/*
 * Internal contract to initialise an IO controller from a transform definition.
 */
namespace Pelrobex.JobDefinition
{
    internal interface IIOControllerSetup
    {
        void InitialiseTransform(TransformDefinition transformDef);
    }

}
