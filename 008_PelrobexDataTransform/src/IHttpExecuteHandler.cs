/*
 * Chained handler contract: each link handles a resettable HTTP request and exposes the next link.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform
{
    public interface IHttpExecuteHandler
    {
        Pelrobex.Utils.Net.IResponse<W> OnRequest<R, W>(Pelrobex.Utils.Net.ResettableHttpRequest<R, W> request);

        IHttpExecuteHandler NextHandler { get; set; }

    }
}
