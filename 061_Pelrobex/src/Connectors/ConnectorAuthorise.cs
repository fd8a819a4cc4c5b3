using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    [DataContract]
    public class ConnectorAuthorise : IConnectorAuthorise
    {
        /// <summary>
        /// Starts Scopes and AdditionalParameters as empty lists so callers can add to them without
        /// null checks; AuthoriseId stays null, both flags false and ConnectorAuthType at its
        /// default value.
        /// </summary>
        public ConnectorAuthorise()
        {
            Scopes = new List<ConnectorAuthScope>();
            AdditionalParameters = new List<ConnectorAuthParameter>();
        }

        /// <summary>
        /// Copies every value from any IConnectorAuthorise; copyFrom must not be null, or the first
        /// read throws.
        /// </summary>
        public ConnectorAuthorise(IConnectorAuthorise copyFrom)
        {
            AuthoriseId = copyFrom.AuthoriseId;
            ConnectorAuthType = copyFrom.ConnectorAuthType;
            AllowUserDefinedScopes = copyFrom.AllowUserDefinedScopes;
            SupportsRevoke = copyFrom.SupportsRevoke;
            // A null list becomes a new empty list, but a non-null list is shared, not cloned, so
            // later edits to it show in both objects.
            Scopes = copyFrom.Scopes == null ? new List<ConnectorAuthScope>() : copyFrom.Scopes;
            AdditionalParameters = copyFrom.AdditionalParameters == null ? new List<ConnectorAuthParameter>() : copyFrom.AdditionalParameters;
        }

        /// <summary>
        /// Setters are private, so values come only from the constructors or from DataContract
        /// deserialization.
        /// </summary>
        [DataMember]
        public string AuthoriseId { get; private set; }

        [DataMember]
        public ConnectorAuthType ConnectorAuthType { get; private set; }

        [DataMember]
        public bool AllowUserDefinedScopes { get; private set; }

        [DataMember]
        public bool SupportsRevoke { get; private set; }

        [DataMember]
        public List<ConnectorAuthScope> Scopes { get; private set; }

        [DataMember]
        public List<ConnectorAuthParameter> AdditionalParameters { get; private set; }
    }
}
