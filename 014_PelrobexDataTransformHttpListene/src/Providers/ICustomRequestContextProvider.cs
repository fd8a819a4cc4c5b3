/*
 * Supplies a listener context asynchronously, without taking a request as input.
 */
using Pelrobex.Data.Transform.HttpListener.Interchange;
using System.Threading.Tasks;

namespace Pelrobex.Data.Transform.HttpListener.Providers
{
    public interface ICustomRequestContextProvider
    {
        Task<ConcreteHttpListenerContext> GetCustomRequestContext();
    }
}
