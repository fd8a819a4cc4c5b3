using System.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// A web service failure whatever its response type: the HTTP status of the response (null when
    /// no response came back) and the transport status.
    /// </summary>
    public interface IWebserviceException
    {
        HttpStatusCode? ResponseStatusCode { get; }

        WebExceptionStatus WebStatus { get; }
    }
}
