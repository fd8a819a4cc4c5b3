using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Represents the basic authenticate mechanism for a connector
    /// </summary>
    [JsonConverter(typeof(ConnectorAuthoriseConverter))]
    public class ConnectorAuthorise : IConnectorAuthorise
    {
        /// <summary>
        /// Creates a new instance of the class
        /// </summary>
        public ConnectorAuthorise()
        {
            // The lists start empty rather than null, so callers can enumerate them without
            // checks.
            Scopes = new List<ConnectorAuthScope>();
            AdditionalParameters = new List<ConnectorAuthParameter>();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyFrom">The authorise to copy</param>
        public ConnectorAuthorise(IConnectorAuthorise copyFrom)
        {
            // Private setters leave this constructor and the parameterless one as the only ways to
            // set values. Scopes and AdditionalParameters are shared with the source, not
            // duplicated, so a change to either list shows in both.
            AuthoriseId = copyFrom.AuthoriseId;
            ConnectorAuthType = copyFrom.ConnectorAuthType;
            AllowUserDefinedScopes = copyFrom.AllowUserDefinedScopes;
            SupportsRevoke = copyFrom.SupportsRevoke;
            // A null list on the source becomes a new empty list.
            Scopes = copyFrom.Scopes == null ? new List<ConnectorAuthScope>() : copyFrom.Scopes;
            AdditionalParameters = copyFrom.AdditionalParameters == null ? new List<ConnectorAuthParameter>() : copyFrom.AdditionalParameters;
        }

        /// <summary>
        /// The auth authorise indentifier
        /// </summary>
        public string AuthoriseId { get; private set; }

        /// <summary>
        /// The connector authorise type
        /// </summary>
        public ConnectorAuthType ConnectorAuthType { get; private set; }

        /// <summary>
        /// Whether custom scopes can be added by the user
        /// </summary>
        public bool AllowUserDefinedScopes { get; private set; }

        /// <summary>
        /// Whether the remote service supports token revoking
        /// </summary>
        public bool SupportsRevoke { get; private set; }

        /// <summary>
        /// The list of predefined scopes
        /// </summary>
        public List<ConnectorAuthScope> Scopes { get; private set; }

        /// <summary>
        /// The list of additional parameters
        /// </summary>
        public List<ConnectorAuthParameter> AdditionalParameters { get; private set; }
    }
}
