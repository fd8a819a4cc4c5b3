/*
 * Asynchronously turns an ASP.NET Core HttpContext into the listener context that job processing
 * works on.
 */
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IListenerContextBuilder
    {
        Task<ConcreteHttpListenerContext> BuildAsync(HttpContext context);
    }
}
