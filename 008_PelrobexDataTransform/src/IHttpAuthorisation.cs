/*
 * A link in the HTTP handler chain for authorisation, set up from an id or an object.
 */
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using System;

namespace Pelrobex.Data.Transform
{
    public interface IHttpAuthorisation : IHttpExecuteHandler
    {
        void Initialise(String authenticationId);

        void Initialise(Object authorisationObject);

        bool IsCurrentAuthVersion { get; }

    }
}
