/*
 * Creates a base reader for a transform definition and IO controller, with a design-mode flag.
 */
namespace Pelrobex.Data.Transform.IOC;

using Pelrobex.JobDefinition;

internal interface IReaderFactory
{
    global::Pelrobex.Connectors.IBaseReader Get(TransformDefinition transformDefinition, IOControllerAdapter ioController, bool designMode);
}
