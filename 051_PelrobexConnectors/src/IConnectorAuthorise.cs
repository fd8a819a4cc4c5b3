using System.Collections.Generic;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Defines the type handling behaviour for an authorise parameter. Marking the connector license group with <see cref="IConnectorLicenseGroup.LicenseGroup"/> prohibits the use of
    /// the authorise parameters based on whether a valid license exists. If the no license or license lease period has expired, the parameters are not available to
    /// the user.
    ///     ReadOnly: The parameter can be viewed by all users, but only users with a valid license or a valid lease period can modify the properties.
    ///     Hidden:   User can't view, nor modify. As part of the users license, the administrator can view and modify.
    /// </summary>
    public enum AuthParameterState
    {
        /// <summary>
        /// The default state: the parameter can be seen and used with no licence restriction.
        /// </summary>
        Visible = 0,
        /// <summary>
        /// Users with proper license or lisence lease can interact with the parameter. All other users are treated as <see cref="AuthParameterState.Visible"/>.
        /// </summary>
        ReadOnly = 1,
        /// <summary>
        /// If the user has a valid connector license, or the administrator, then is treated as <see cref="AuthParameterState.ReadOnly"/>. Otherwise it is treated as <see cref="AuthParameterState.Hidden"/>.
        /// </summary>
        Hidden = 2,
        /// <summary>
        /// The value is filled from a claim of the token response (113's Salesforce instance url).
        /// </summary>
        TokenClaim = 3
    }
    /// <summary>
    /// Defines the OAtuh 2.0 flow that is available for authorisation.
    /// </summary>
    public enum ConnectorAuthType
    {
        /// <summary>
        /// Persists and uses a refresh token to get new access tokens, or reauthorises when the refresh token has expired. Requires the calling client to open a browser to complete
        /// authorisation. The end-point allows users to specify settings (such as client ID, secret, and calback url within the browser session). The connector controls the application, and the 
        /// integration requires this interation.
        /// </summary>
        ThreeLeggedOAuth2WithPersistentToken = 1,
        /// <summary>
        /// Setup via a proxied requested, to ensure the connector doesn't require any application setting. Uses access token, or if access token expired, will-reauthorise. Typcally, this requires
        /// the calling client to show a browser (such as a web-browser view) within the application in order to complete the OAtuh 2.0 flow. The application setup will not expose setting for the user, such as
        /// an application client ID, secret etc. This is setup at runtime within the application's 
        /// </summary>
        ThreeLeggedOAuth2ProxiedRequest = 2,
        /// <summary>
        /// Authorisation code flow with PKCE, redirected to a localhost listener (113's Salesforce connector).
        /// </summary>
        AuthorisationCodeLocalhostPKCE = 3,
    }


    /// <summary>
    /// The connector class that implements this interface provides metadata that relates to the authorisation of the system connector, which
    /// typically relates to OAuth, but other authentisation schemes are possible. 
    /// </summary>
    public interface IConnectorAuthorise
    {
        //
        // Does not check for existing authorisation tokens. A separate function checks for authorisation.
        //

        /// <summary>
        /// Specifies the authorisation to be applied to the connector. 
        /// </summary>
        string AuthoriseId { get; }

        /// <summary>
        /// Specifies the authorisation type, which defines the authorisation scheme used.
        /// </summary>
        ConnectorAuthType ConnectorAuthType { get; }

        /// <summary>
        /// Specifies whether a user can define scopes to use when authorising.
        /// </summary>
        bool AllowUserDefinedScopes { get; }
        /// <summary>
        /// Specifices whether the authorisation token can be revoked. If true, the authorisation wizard will display a bin icon is the dispaylayout panel to allow the user to revoke the
        /// authorisation token.
        /// </summary>
        bool SupportsRevoke { get; }

        /// <summary>
        /// A defined set of scopes to be used by a connector.
        /// </summary>
        List<ConnectorAuthScope> Scopes { get; }

        /// <summary>
        /// In some environments known parameters are required by the oAuth process, such as custom URL parameters that need to be pass into the user consent process.
        /// Return a list of such parameters here.
        /// </summary>
        List<ConnectorAuthParameter> AdditionalParameters { get; }
    }

}
