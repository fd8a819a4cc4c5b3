/*
 * Contract for posting a typed merge request to a relative URI and getting a wrapped, typed
 * response.
 */
using System.Threading.Tasks;
using Pelrobex.InternalServices.OAuthBff.Model;

namespace Pelrobex.InternalServices.OAuthBff.Client
{
    public interface IOAuthMergeHandler
    {
        Task<AuthenticationMergeResponse<TResponse>> MergeEntities<TRequest, TResponse>(string uri, TRequest mergeRequest);
    }
}
