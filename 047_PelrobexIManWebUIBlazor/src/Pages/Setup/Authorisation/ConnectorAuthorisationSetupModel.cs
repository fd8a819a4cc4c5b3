using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The connector's scopes (a required scope is always selected, an optional one as its default says) and its
        /// parameters, their values translated from the connector's own settings.
        /// </summary>
        public ConnectorAuthorisationSetupModel(ConnectorAuthorise authorise, Pelrobex.Utils.DTO.SystemConnectorDTO connector)
            : this(
                (authorise.Scopes ?? new List<ConnectorAuthScope>()).Select(s => new ScopeSelection { ScopeId = s.ScopeId, Description = s.Description, Optional = s.Optional, IsSelected = !s.Optional || s.DefaultValue }).ToList(),
                (authorise.AdditionalParameters ?? new List<ConnectorAuthParameter>()).Select(p => new ParameterValue { Id = p.Id, Description = p.Description, ParameterState = p.ParameterState, Value = connector == null ? p.Value : ConnectorParamHelper.TranslateParameter(connector, p.Value) }).ToList(),
                authorise.AllowUserDefinedScopes,
                string.Empty)
        {
        }

        /// <summary>The selected scopes, then those the user entered (comma or space separated).</summary>
        public List<string> GetSelectedScopes()
        {
            var scopes = ScopeSelections.Where(s => s.IsSelected).Select(s => s.ScopeId).ToList();
            if (AllowUserDefinedScopes && !string.IsNullOrWhiteSpace(UserDefinedScopes))
                scopes.AddRange(UserDefinedScopes.Split(new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Where(s => !scopes.Contains(s)));
            return scopes;
        }

        /// <summary>The parameters by id; one with no id is skipped and a repeated id keeps the last value.</summary>
        public Dictionary<string, string> GetAdditionalParameters()
        {
            var parameters = new Dictionary<string, string>();
            foreach (var parameter in ParameterValues.Where(p => !string.IsNullOrEmpty(p.Id)))
                parameters[parameter.Id] = parameter.Value;
            return parameters;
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
