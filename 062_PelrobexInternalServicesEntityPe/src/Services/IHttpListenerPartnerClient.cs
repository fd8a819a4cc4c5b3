/*
 * Declares async provisioning and deletion of a partner keyed by clientId, both cancellable.
 */
using Pelrobex.Authorization.Data.Models.Responses;

namespace Pelrobex.InternalServices.EntityPersistence.Services;

public interface IHttpListenerPartnerClient
{
    /// <summary>
    /// Provisioning returns a credentials response for the new partner.
    /// </summary>
    Task<HttpListenerPartnerCredentialsResponse> ProvisionPartner(
        string clientId,
        string displayName,
        CancellationToken cancellationToken);

    Task DeletePartner(string clientId, CancellationToken cancellationToken);
}
