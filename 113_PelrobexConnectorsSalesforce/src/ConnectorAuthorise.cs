/*
 * Supplies the fixed Salesforce authorisation settings: a localhost authorisation-code flow with
 * PKCE, with user-defined scopes and token revocation both turned off. Three token-claim
 * parameters carry %CONSTR.-prefixed placeholder values, and a hidden parameter fixes use_pkce to
 * "true".
 */
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce
{
	public class ConnectorAuthorise : IConnectorAuthorise
	{
		public string AuthoriseId { get; } = AUTH_ID;
		public ConnectorAuthType ConnectorAuthType { get; } = AUTH_TYPE;

		public bool AllowUserDefinedScopes { get; } = false;
		/// <summary>
		/// Stays empty, and AllowUserDefinedScopes is false, so no scopes are offered or requested.
		/// </summary>
		public List<ConnectorAuthScope> Scopes { get; } = new List<ConnectorAuthScope>();
		/// <summary>
		/// The order here is the order in which the parameters are listed. Only use_pkce has a
		/// literal value; the others carry placeholder tokens.
		/// </summary>
		public List<ConnectorAuthParameter> AdditionalParameters { get; } = new List<ConnectorAuthParameter>
		{
			new ConnectorAuthParameter
			{
				Id = "client_id", Description = "Client Id",
				ParameterState = AuthParameterState.TokenClaim,
				Value = "%CONSTR.ClientId"
			},
			new ConnectorAuthParameter
			{
				Id = "client_secret", Description = "Client Secret",
				ParameterState = AuthParameterState.TokenClaim,
				Value = "%CONSTR.ClientSecret"
			},
			new ConnectorAuthParameter
			{
				Id = "domain", Description = "Token Url",
				ParameterState = AuthParameterState.TokenClaim,
				Value = "%CONSTR.InstanceUrl"
			},
			new ConnectorAuthParameter
			{
				Id = "use_pkce", Description = "Use PKCE",
				ParameterState = AuthParameterState.Hidden,
				Value = "true"
			},
		};
		public bool SupportsRevoke { get; } = false;
		/// <summary>
		/// These constants initialise the AuthoriseId and ConnectorAuthType getters above.
		/// </summary>
		private const string AUTH_ID = "Salesforce";
		private const ConnectorAuthType AUTH_TYPE = ConnectorAuthType.AuthorisationCodeLocalhostPKCE;
	}
}
