/*
 * Creates a listener for an IO controller type, hash id and transform definition.
 */
namespace Pelrobex.Data.Transform.Listeners;

using Pelrobex.JobDefinition;
using Pelrobex.Resources;

public interface IListenerFactory
{
    IListener GetListener(IOControllerType controllerType, string hashId, TransformDefinition transformDefinition);
}
