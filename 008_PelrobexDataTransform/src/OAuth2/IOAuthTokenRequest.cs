/*
 * Contract for getting an OAuth token string and describing the request for an entity.
 */
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using RestSharp;
using System;

namespace Pelrobex.Data.Transform.OAuth2
{
    internal interface IOAuthTokenRequest
    {
        String GetToken(OAuth auth);
        String Describe(OAuth auth);
    }
 
}
