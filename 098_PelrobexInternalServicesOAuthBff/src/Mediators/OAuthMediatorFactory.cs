/*
 * Picks the OAuth mediator for an entity type, so callers can ask for IOAuthMediator<TEntity,
 * TRequest> without knowing the concrete class. Any entity type not listed raises
 * ArgumentException.
 */
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Utils.DTO;


namespace Pelrobex.InternalServices.OAuthBff.Mediators;

public class OAuthMediatorFactory: IOAuthMediatorFactory
{
    public IOAuthMediator<TEntity, TRequest> Create<TEntity, TRequest>()
        where TEntity : class
        where TRequest : class
    {
        var entityType = typeof(TEntity);

        // The match is on the exact type, so a subclass of any listed DTO falls through to the
        // exception.
        if (entityType == typeof(OAuthDto))
        {
            // If TRequest is not the request type the chosen mediator implements, the as cast
            // yields null instead of throwing.
            return new OAuthOAuthMediator() as IOAuthMediator<TEntity, TRequest>;
        }
        else if (entityType == typeof(SystemConnectorDTO))
        {
            return new SystemConnectorOAuthMediator() as IOAuthMediator<TEntity, TRequest>;
        }
        else if (entityType == typeof(PopDto))
        {
            return new Pop3OAuthMediator() as IOAuthMediator<TEntity, TRequest>;
        }
        else if (entityType == typeof(SmtpDto))
        {
            return new SmtpOAuthMediator() as IOAuthMediator<TEntity, TRequest>;
        }
        else
        {
            throw new ArgumentException("Invalid OAuth Mediator type");
        }
    }
}
