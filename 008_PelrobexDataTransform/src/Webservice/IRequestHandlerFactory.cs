/*
 * Chooses the HTTP execute handler for a given webservice behaviour.
 */
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Data.Transform.Webservice
{
    internal interface IRequestHandlerFactory
    {
        IHttpExecuteHandler GetHandler(WebserviceBehaviour wsBehaviour);
    }
}
