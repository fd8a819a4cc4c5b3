/*
 * Reads per-request listener data from an HttpContext: the endpoint id, user token, endpoint, web
 * user and a design flag.
 */
using Microsoft.AspNetCore.Http;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces;

public interface IHttpRequestService
{
    string? GetEndpointId(HttpContext context);

    string? GetUserToken(HttpContext context);

    HttpListenerEndpointDto? GetHttpListenerEndpoint(HttpContext context);

    WebUser? GetWebUser(HttpContext context);

    bool IsDesign(HttpContext context);
}
