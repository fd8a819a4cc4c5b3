using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    /// <summary>
    /// Result of authorisation setup dialog
    /// </summary>
    public class AuthorisationSetupResult
    {
        /// <summary>
        /// Selected scopes (empty list if none selected or not applicable)
        /// </summary>
        public List<string> Scopes { get; set; } = new List<string>();

        /// <summary>
        /// Additional parameter values (empty dict if none or not applicable)
        /// </summary>
        public Dictionary<string, string> AdditionalParameters { get; set; } = new Dictionary<string, string>();
    }
}
