/*
 * An execute handler set up from an authentication id or object, reporting whether its auth
 * version is current.
 */
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.Data.Transform.Webservices
{
    public interface IHttpAuthorisation : IHttpExecuteHandler
    {
        void Initialise(string authenticationId);

        void Initialise(object authorisationObject);

        bool IsCurrentAuthVersion { get; }
    }
}
