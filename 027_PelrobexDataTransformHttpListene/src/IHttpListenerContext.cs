/*
 * Describes the state carried for one HTTP listener exchange. It holds the incoming request
 * context and the response, either as typed content or as raw bytes with a content type and
 * disposition. It also carries the endpoint, web user, custom properties, method, and optional
 * status-code and redirect overrides.
 */
#region InternalHTTP-Embedded
using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.HttpListener.Interchange
{
    public interface IHttpListenerContext<T>
    {
        RequestContext<T> RequestContext { get; set; }

        T ResponseContext { get; set; }

        byte[] ByteResponse { get; set; }

        string ResponseContentType { set; get; }

        string ResponseDisposition { set; get; }

        HttpListenerEndpointDto HttpListenerEndpoint { set; get; }

        string WebUserId { set; get; }

        CustomPropertySetDto CustomPropertySet { set; get; }

        /// <summary>
        /// HTTP method used by the request
        /// </summary>
        HttpMethod HttpMethod { get; set; }

        /// <summary>
        /// Nullable, so a context can carry no status code override.
        /// </summary>
        int? ResponseStatusCodeOverride { get; set; }

        string RedirectLocation { get; set; }
    }
}
#endregion
