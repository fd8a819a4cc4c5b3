/*
 * Posts a generic merge request through the shared ApiClient and returns the reply wrapped in
 * AuthenticationMergeResponse. The target address is built from the provider's base URL, then the
 * fixed mediator path, then the caller's URI.
 */
using System.Threading.Tasks;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Utils.Net;

namespace Pelrobex.InternalServices.OAuthBff.Client
{
    public class OAuthMergeHandler : IOAuthMergeHandler
    {
        public const string OAUTH_MEDIATOR_PATH = "/OAuthMediator";

        private readonly OAuthBffUrlProvider _urlProvider;
        private readonly ApiClient _apiClient;

        public OAuthMergeHandler(OAuthBffUrlProvider urlProvider, ApiClient apiClient)
        {
            _urlProvider = urlProvider;
            _apiClient = apiClient;
        }

        public async Task<AuthenticationMergeResponse<TResponse>> MergeEntities<TRequest, TResponse>(string uri, TRequest mergeRequest)
        {
            // The mediator path is combined first, so the caller's uri ends up under that path
            // rather than directly under the base URL.
            var baseUrl = UriUtility.ConditionalURLBuild(_urlProvider.BaseUrl, OAUTH_MEDIATOR_PATH);
            baseUrl = UriUtility.ConditionalURLBuild(baseUrl, uri);
            
            return await _apiClient.Post<TRequest, AuthenticationMergeResponse<TResponse>>(baseUrl, mergeRequest);
        }
    }
}
