using System;
using System.Collections.Generic;
using Pelrobex.Connectors;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    /// <summary>
    /// Service for managing OAuth authorization state
    /// Shared state between connector and non-connector setup dialogs
    /// </summary>
    public class OAuthAuthorisationState
    {
        /// <summary>
        /// Authorisation ID from last BFF registration (for polling)
        /// </summary>
        public Guid AuthorisationId { get; set; } = Guid.Empty;

        /// <summary>
        /// True if authorization state exists
        /// </summary>
        public bool HasState => AuthorisationId != Guid.Empty;

        /// <summary>
        /// Connector authorization info (populated when user initiates authorisation)
        /// </summary>
        public ConnectorAuthorise ConnectorAuthorise { get; set; }

        /// <summary>
        /// Pending registration request (connector or non-connector)
        /// </summary>
        public object PendingRequest { get; set; }

        /// <summary>
        /// Registration endpoint URI (differs for connector vs non-connector)
        /// </summary>
        public string RegistrationSubPathUri { get; set; }

        /// <summary>
        /// Scopes selected/edited in setup dialog
        /// </summary>
        public List<string> Scopes { get; set; } = new List<string>();

        /// <summary>
        /// Additional parameter values entered by user in setup dialog
        /// </summary>
        public Dictionary<string, string> AdditionalParameters { get; set; } = new Dictionary<string, string>();

        /// <summary>Forgets the last authorisation, so the next one starts afresh.</summary>
        public void Clear()
        {
            AuthorisationId = Guid.Empty;
            ConnectorAuthorise = null;
            PendingRequest = null;
            RegistrationSubPathUri = null;
            Scopes = new List<string>();
            AdditionalParameters = new Dictionary<string, string>();
        }
    }
}
