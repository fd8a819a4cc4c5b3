/*
 * Extracts a token value from a raw response at a path.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.Data.Transform.OAuth2
{
    internal interface IOAuthResponse
    {
        string GetTokenValue(String response, String path);
    }
}
