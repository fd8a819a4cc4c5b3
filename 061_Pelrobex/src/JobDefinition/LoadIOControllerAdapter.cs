/*
 * Delegate that loads an IO controller adapter for a transform definition.
 */
namespace Pelrobex.JobDefinition
{
    public delegate IOControllerAdapter LoadIOControllerAdapter(TransformDefinition tfmDef);
}
