/*
 * Two serializable data holders describe a connector authorisation: a scope with an id, a
 * description and optional and default flags, and a parameter with an id, a description, a state
 * and a value. The [DataMember] attribute marks each property for data-contract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    [DataContract]
    public class ConnectorAuthScope
    {
        /// <summary>
        /// The constructor is empty, so string properties start null and flags start false until
        /// they are set or deserialized.
        /// </summary>
        public ConnectorAuthScope()
        { }

        [DataMember]
        public string ScopeId { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Optional { get; set; }

        [DataMember]
        public bool DefaultValue { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ConnectorAuthParameter
    {
        public ConnectorAuthParameter()
        { }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public AuthParameterState ParameterState { get; set; }

        [DataMember]
        public string Value { get; set; }
    }
}
