/*
 * Exposes one string-typed listener context alongside parameterless Refresh and Commit operations.
 */
#region InternalHTTP-Embedded
namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public interface IHttpListenerContextFactory
    {
        IHttpListenerContext<string> HttpListenerContext { get; }
        void Refresh();
        void Commit();
    }
}
#endregion
