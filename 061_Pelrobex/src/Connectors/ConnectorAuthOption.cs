/*
 * Serializable data contracts for a connector's authorisation settings: a scope has an id, a
 * description, and flags for whether it is optional and what its default is, while a parameter has
 * an id, a description, a state and a string value.
 */
using System;
using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    [DataContract]
    [Serializable]
    public class ConnectorAuthScope
    {
        [DataMember] public string ScopeId { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public bool Optional { get; set; }
        [DataMember] public bool DefaultValue { get; set; }
    }
    
    [DataContract]
    [Serializable]
    public class ConnectorAuthParameter
    {
        [DataMember] public string Id { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public AuthParameterState ParameterState { get; set; }
        [DataMember] public string Value { get; set; }
    }
}
