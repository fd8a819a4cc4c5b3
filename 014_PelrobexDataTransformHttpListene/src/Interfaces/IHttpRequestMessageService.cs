/*
 * Extracts routing and identity data from a request. The filters use GetEndpointId and
 * GetUserToken, and the listener controller uses GetHttpListenerEndpoint to choose its default
 * status.
 */
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.WebUsers;
using System.Net.Http;

namespace Pelrobex.Data.Transform.HttpListener.Interfaces
{
    public interface IHttpRequestMessageService
    {
        string GetEndpointId(HttpRequestMessage request);
        string GetUserToken(HttpRequestMessage request);

        HttpListenerEndpointDto GetHttpListenerEndpoint(HttpRequestMessage request);
        WebUser GetWebUser(HttpRequestMessage request);

        bool IsDesign(HttpRequestMessage request);
    }
}
