using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.IManWebUI.Blazor.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    /// <summary>
    /// Handles OAuth registration with BFF by populating updating the pending request and calling BFF
    /// </summary>
    public class OAuthRegistrationHandler : IOAuthRegistrationHandler
    {
        private readonly IHttpClientFactory _httpClientFactory;

        public OAuthAuthorisationState OAuthAuthorisationState { get; }

        public OAuthRegistrationHandler(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
            OAuthAuthorisationState = new OAuthAuthorisationState();
        }

        /// <summary>
        /// Keeps the request and its end-point as the pending registration, without any call, for
        /// CompleteRegistrationWithParams to send once the setup dialog has its scopes and parameters.
        /// </summary>
        public void PrepareRegistration(object request, string registrationSubPathUri)
        {
            OAuthAuthorisationState.PendingRequest = request;
            OAuthAuthorisationState.RegistrationSubPathUri = registrationSubPathUri;
        }

        /// <summary>
        /// Updates the OAuthAuthorisationState's pending request with the provided
        /// scopes and parameters from the setup dialog, then sends it to BFF for registration.
        /// </summary>
        /// <param name="scopes">Scopes selected in setup dialog</param>
        /// <param name="additionalParameters">Parameters entered in setup dialog</param>
        /// <returns>Authorisation response from BFF containing auth URL</returns>
        public async Task<OAuthRegistrationResponse> CompleteRegistrationWithParams(
            System.Collections.Generic.List<string> scopes,
            System.Collections.Generic.Dictionary<string, string> additionalParameters)
        {
            var pendingRequest = OAuthAuthorisationState.PendingRequest;
            var registrationSubPathUri = OAuthAuthorisationState.RegistrationSubPathUri;

            // Returns null when no request has been prepared, so callers must handle a null
            // response.
            if (pendingRequest == null || string.IsNullOrEmpty(registrationSubPathUri))
            {
                return null;
            }

            // The pending request is typed as object, so reflection sets any properties named
            // "Scopes" and "AdditionalParameters". A request type without one of them is sent
            // without that value and raises no error.
            var requestType = pendingRequest.GetType();

            // Update scopes in request
            var scopesProp = requestType.GetProperty("Scopes");
            if (scopesProp != null)
            {
                // Assigns the caller's list and dictionary themselves, so later changes to them
                // also reach the pending request.
                scopesProp.SetValue(pendingRequest, scopes);
            }

            // Update additional parameters in request
            var paramsProp = requestType.GetProperty("AdditionalParameters");
            if (paramsProp != null)
            {
                paramsProp.SetValue(pendingRequest, additionalParameters);
            }

            return await Register(pendingRequest, registrationSubPathUri);
        }

        /// <summary>
        /// Sends the registration request to BFF and stores the response.
        /// </summary>
        /// <param name="request">The filled-out registration request (connector or non-connector)</param>
        /// <param name="registrationSubPathUri">The endpoint URI path</param>
        /// <returns>Authorisation response from BFF containing auth URL</returns>
        public async Task<OAuthRegistrationResponse> Register(object request, string registrationSubPathUri)
        {
            // The sub-path differs for connector and non-connector registrations, as held in
            // OAuthAuthorisationState.RegistrationSubPathUri.
            string urlPath = $"/oauthBff/OAuthMediator/{registrationSubPathUri}";
            var response = await _httpClientFactory.Post<OAuthRegistrationResponse>(urlPath, request);

            // Storing the Id makes HasState true, and the Id is used afterwards for polling.
            OAuthAuthorisationState.AuthorisationId = response.Id;
            return response;
        }
    }
}
