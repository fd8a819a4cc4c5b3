/*
 * A chainable request handler that processes a resettable request for a transform and may pass it
 * on through NextHandler.
 */
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    public interface IHttpExecuteHandler
    {
        IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId);

        IHttpExecuteHandler NextHandler { get; set; }
    }
}
