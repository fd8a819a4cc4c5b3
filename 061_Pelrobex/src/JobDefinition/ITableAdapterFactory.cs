/*
 * Returns the table adapter for a transform; RevisionPropagator calls it for each transform it
 * revises.
 */
namespace Pelrobex.JobDefinition;

public interface ITableAdapterFactory
{
    ITransformTableAdapter Get(TransformDefinition tfmDef);
}
