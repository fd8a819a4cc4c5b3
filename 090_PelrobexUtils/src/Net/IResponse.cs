/*
 * Read-only view of an HTTP response: headers, status code, cookies and a typed value.
 */
using System.Net;

namespace Pelrobex.Utils.Net
{
    public interface IResponse<T>
    {
        WebHeaderCollection Headers { get; }

        HttpStatusCode StatusCode { get; }

        CookieCollection CookieCollection { get; }

        T Value { get; }
    }
}
