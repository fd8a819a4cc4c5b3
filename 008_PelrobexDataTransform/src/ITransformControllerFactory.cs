/*
 * Creates a transform controller for a transform type and input definition, using the given
 * transaction factory and design-mode flag.
 */
namespace Pelrobex.Data.Transform;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;

public interface ITransformControllerFactory
{
    ITransformController Get(TransformTypes transformType, TransformDefinition inputDefinition,
        TransactionFactory transactionFactory, bool designMode);
}
