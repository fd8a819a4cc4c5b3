// Stand-in for System.Web.HttpApplication / IHttpModule (classic ASP.NET) on .NET 10: an application
// raises BeginRequest and EndRequest around each request it serves, and modules hook into them.
namespace System.Web
{
    public interface IHttpModule
    {
        void Init(HttpApplication context);
        void Dispose();
    }

    public class HttpApplication
    {
        public HttpContext Context { get; set; }

        public event EventHandler BeginRequest;

        public event EventHandler EndRequest;
    }
}
