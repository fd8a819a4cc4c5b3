/*
 * Declares an internal loader class with only an empty constructor.
 */
namespace Pelrobex.JobDefinition
{
    class TransformDefinitionLoader
    {
        public TransformDefinitionLoader()
        {
        }
    }
}
