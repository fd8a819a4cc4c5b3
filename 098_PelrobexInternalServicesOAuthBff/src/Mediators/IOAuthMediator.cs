/*
 * Contract between the controller and the per-entity mediators. AuthoriseUrl builds the URL for a
 * request id, MergeEntity later writes that id's AuthorisationResult into the entity, and the
 * factory supplies the mediator for a TEntity and TRequest pair.
 */
namespace Pelrobex.InternalServices.OAuthBff.Mediators
{
    using System;
    using Pelrobex.Services.AuthenticationProxy.Model;
    using Pelrobex.Utils.Cryptography;
    using Pelrobex.Utils.Services;

    public interface IOAuthMediator<TEntity, TRequest>
        where TEntity : class
        where TRequest : class
    {
        string AuthoriseUrl(Guid requestId, TRequest request, ConfigurationServices configurationServices);

        TEntity MergeEntity(Guid requestId, TEntity entity, AuthorisationResult authorisationResult, IEncryptProvider encryptProvider);
    }

    public interface IOAuthMediatorFactory
    {
        IOAuthMediator<TEntity, TRequest> Create<TEntity, TRequest>() where TEntity : class where TRequest : class;
    }
}
