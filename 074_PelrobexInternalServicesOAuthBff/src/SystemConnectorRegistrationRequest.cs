/*
 * Carries an AuthType string, a SystemConnectorDTO, a list of scopes and a string-to-string map of
 * additional parameters. No property has an initialiser, so Scopes and AdditionalParameters stay
 * null unless set.
 */
using System.Collections.Generic;
using Pelrobex.Utils.DTO;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class SystemConnectorRegistrationRequest
    {
        public string AuthType { get; set; }
        public SystemConnectorDTO Entity { get; set; }
        public List<string> Scopes { get; set; }
        public Dictionary<string, string> AdditionalParameters { get; set; }
    }
}
