using System.Collections.Generic;
using Pelrobex.Connectors;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    /// <summary>
    /// Model for connector authorisation setup dialog
    /// </summary>
    public class ConnectorAuthorisationSetupModel
    {
        /// <summary>
        /// Available scopes with their selection state
        /// </summary>
        public List<ScopeSelection> ScopeSelections { get; set; } = new List<ScopeSelection>();

        /// <summary>
        /// Additional parameters with their values
        /// </summary>
        public List<ParameterValue> ParameterValues { get; set; } = new List<ParameterValue>();

        /// <summary>
        /// Whether the user may enter their own scopes
        /// </summary>
        public bool AllowUserDefinedScopes { get; set; }

        /// <summary>
        /// Scopes entered by the user
        /// </summary>
        public string UserDefinedScopes { get; set; }
    
        public ConnectorAuthorisationSetupModel()
        {
        }

        public ConnectorAuthorisationSetupModel(List<ScopeSelection> scopeSelections, List<ParameterValue> parameterValues, bool allowUserDefinedScopes, string userDefinedScopes)
        {
            ScopeSelections = scopeSelections;
            ParameterValues = parameterValues;
            AllowUserDefinedScopes = allowUserDefinedScopes;
            UserDefinedScopes = userDefinedScopes;
        }
}

    /// <summary>
    /// Represents a scope with its selection state
    /// </summary>
    public class ScopeSelection
    {
        /// <summary>
        /// Scope identifier
        /// </summary>
        public string ScopeId { get; set; }

        /// <summary>
        /// Scope description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Whether this scope is optional
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// Whether this scope is selected
        /// </summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// Represents a parameter with its editable value
    /// </summary>
    public class ParameterValue
    {
        /// <summary>
        /// Parameter identifier
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Parameter description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// State of parameter (Hidden, ReadOnly, Enterable)
        /// </summary>
        public AuthParameterState ParameterState { get; set; }

        /// <summary>
        /// Current parameter value
        /// </summary>
        public string Value { get; set; }
    }
}
