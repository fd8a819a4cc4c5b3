/*
 * Exposes HTTP endpoints that run a two-step OAuth workflow for several entity kinds: custom
 * OAuth, system connectors, POP3 and SMTP. A register call creates a new Guid, initialises a
 * request under that id with ConnectorAuthRequester and a callback URL, then asks a mediator from
 * the factory to build the authorisation URL; the client gets both back. A merge call takes that
 * Guid back, fetches the AuthorisationResult for it from ConnectorAuthRequester, and has the
 * mediator copy the result into the supplied entity. The Guid is the only link between the two
 * calls. Failures talking to ConnectorAuthRequester are logged and rethrown as
 * OAuthMediationException.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Pelrobex.AuthPermissions.AspNetCore;
using Pelrobex.Authorization.OpenIdDict.APISupport;
using Pelrobex.Authorization.OpenIdDict.Utils;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.Authorisation.AuthPermisssion;
using Pelrobex.InternalServices.OAuthBff.Mediators;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Services;
using System;
using System.Threading.Tasks;
using ServiceUrlBuilder = Pelrobex.Authorization.OpenIdDict.Utils.ServiceUrlBuilder;


namespace Pelrobex.InternalServices.OAuthBff.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class OAuthMediatorController : ControllerBase
    {
        private readonly ILogger<OAuthMediatorController> _logger;
        /// <summary>
        /// Shared by both steps: Initialise receives the request id during registration, and
        /// GetResult receives the same id during merge.
        /// </summary>
        private readonly ConnectorAuthRequester _connectorAuthRequester;
        /// <summary>
        /// Handed to the mediator when it builds the URL; its ConfigurationProvider also feeds the
        /// certificate factory used for the callback URL.
        /// </summary>
        private readonly ConfigurationServices _configurationServices;
        /// <summary>
        /// Supplies a mediator on every register or merge call, chosen by entity type and request
        /// type.
        /// </summary>
        private readonly IOAuthMediatorFactory _mediatorFactory;
        /// <summary>
        /// Used only in the merge step, where the mediator uses it on the tokens in the
        /// authorisation result.
        /// </summary>
        private readonly IEncryptProvider _encryptProvider;

        public OAuthMediatorController(ILogger<OAuthMediatorController> logger, 
            ConnectorAuthRequester connectorAuthRequester, 
            ConfigurationServices configurationServices, 
            IOAuthMediatorFactory mediatorFactory,
            IEncryptProvider encryptProvider)
        {
            _logger = logger;
            _connectorAuthRequester = connectorAuthRequester;
            _configurationServices = configurationServices;
            _mediatorFactory = mediatorFactory;
            _encryptProvider = encryptProvider;
        }
        /// <summary>
        /// Returns a fixed message, so the controller route can be checked without calling the
        /// OAuth services.
        /// </summary>
        [HttpGet("TestGetOAuthMediator", Name = "TestGetOAuthMediator")]
        public async Task<IActionResult> TestGetOAuthMediator()
        {
            return Ok("OAuth Mediator Test Endpoint is Working!");
        }


        #region OAuth

        #region Standard OAuth Data (i.e. internal and fixed settings) OAuthBff Mediator

        /// <summary>
        /// Requests a custom OAuth registration - i.e. not Gmail or AzureAd - with the AuthType Configurable.
        /// </summary>
        [HttpPost("RegisterOauthAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.OAuthCreateUpdate))] 
        public async Task<OAuthRegistrationResponse> RegisterOauthAuthentication(OAuthRegistrationViewModelRequest request)
        {
            // The view-model entity is mapped to OAuthDto so that the generic handler gets the
            // request shape that the OAuth mediator expects; the request type is fixed to
            // Configurable.
            var osRequest = new OAuthRegistrationRequest() { Entity = OAuthMapper.ToDto(request.Entity) };
            return await this.RegisterAuthentication<OAuthRegistrationRequest, OAuthDto, OAuthOAuthMediator>(osRequest, "Configurable");
        }

        /// <summary>
        /// Merges the result of a custom OAuth registration into the OAuth entity.
        /// </summary>
        [HttpPost("MergeOauthAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.OAuthCreateUpdate))]
        public async Task<AuthenticationMergeResponse<OAuthDto>> MergeOauthAuthentication(OAuthMergeRequest request)
        {
            // Nothing is mapped here: the merge request's entity goes through as-is, together with
            // the id returned by the earlier registration.
            return await this.MergeAuthentication<OAuthRegistrationRequest, OAuthDto, OAuthOAuthMediator>(request.AuthenticationId, request.Entity);
        }


        #endregion Standard OAuth Data (i.e. internal and fixed settings) OAuthBff Microware 

        #region System Connectors
        /// <summary>
        /// Requests OAuth authentication for an external API system connector.
        /// </summary>
        [HttpPost("RegisterConnectorAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.SystemConnectionCreateUpdate))]
        public async Task<OAuthRegistrationResponse> RegisterConnectorAuthentication(SystemConnectorRegistrationRequest request)
        {
            // Unlike the other register actions, the request type comes from the caller's AuthType
            // rather than from a fixed string.
            return await this.RegisterAuthentication<SystemConnectorRegistrationRequest, SystemConnectorDTO, SystemConnectorOAuthMediator>(request, request.AuthType);
        }

        /// <summary>
        /// Merges the result of an external API system connector authentication into the connector entity.
        /// </summary>
        [HttpPost("MergeConnectorAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.SystemConnectionCreateUpdate))]
        public async Task<AuthenticationMergeResponse<SystemConnectorDTO>> MergeConnectorAuthentication(SystemConnectorMergeRequest request)
        {
            return await this.MergeAuthentication<SystemConnectorRegistrationRequest, SystemConnectorDTO, SystemConnectorOAuthMediator>(request.AuthenticationId, request.Entity);
        }

        #endregion System Connectors

        #region Pop3

        [HttpPost("RegisterPop3Authentication")]
        [HasPermissionAttribute((AuthPPermissions.PopServerCreateUpdate))]
        public async Task<OAuthRegistrationResponse> RegisterPop3Authentication(Pop3RegistrationRequest request)
        {
            // POP3 and SMTP registrations both send the fixed request type Azure.
            return await this.RegisterAuthentication<Pop3RegistrationRequest, PopDto, Pop3OAuthMediator>(request, "Azure");
        }

        [HttpPost("MergePop3Authentication")]
        [HasPermissionAttribute((AuthPPermissions.PopServerCreateUpdate))]
        public async Task<AuthenticationMergeResponse<PopDto>> MergePop3Authentication(Pop3MergeRequest request)
        {
            // The AuthenticationId must be the Id returned by RegisterPop3Authentication, or the
            // lookup targets a different request.
            return await this.MergeAuthentication<Pop3RegistrationRequest, PopDto, Pop3OAuthMediator>(request.AuthenticationId, request.Entity);
        }

        #endregion Pop3

        #region Smtp

        [HttpPost("RegisterSmtpAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.SmtpServerCreateUpdate))]
        public async Task<OAuthRegistrationResponse> RegisterSmtpAuthentication(SmtpRegistrationRequest request)
        {
            // Same flow as POP3; only the entity and request types differ, and they select the
            // mediator.
            return await this.RegisterAuthentication<SmtpRegistrationRequest, SmtpDto, SmtpOAuthMediator>(request, "Azure");
        }

        [HttpPost("MergeSmtpAuthentication")]
        [HasPermissionAttribute((AuthPPermissions.SmtpServerCreateUpdate))]
        public async Task<AuthenticationMergeResponse<SmtpDto>> MergeSmtpAuthentication(SmtpMergeRequest request)
        {
            // The AuthenticationId pairs this merge with the Id returned by
            // RegisterSmtpAuthentication.
            return await this.MergeAuthentication<SmtpRegistrationRequest, SmtpDto, SmtpOAuthMediator>(request.AuthenticationId, request.Entity);
        }
        #endregion Smtp
        #endregion OAuthBff

        #region Private and common methods

        #region RegisterAuthentication
        /// <summary>
        /// Generic handler of OAuthBff registration workflow
        /// </summary>
        /// <typeparam name="TRequest">Registration Interface Dto and,or viewmodel</typeparam>
        /// <typeparam name="TEntity">Entity Dto</typeparam>
        /// <typeparam name="TMgr">Type of mediator</typeparam>
        /// <param name="request">Registration Interface Dto and,or viewmodel</param>
        /// <param name="requestType">crm custom type i.e. Configurable, Standard GMAIL, AzureAd etc..</param>
        /// <returns>OAuthBFF Url and unique guid of OAuthBff request.</returns>
        private async Task<OAuthRegistrationResponse> RegisterAuthentication<TRequest, TEntity, TMgr>(TRequest request,  string requestType) where TMgr : IOAuthMediator<TEntity, TRequest>, new() where TEntity : class, new() where TRequest : class, new()
        {
            // A new id for each registration. It is sent to ConnectorAuthRequester, passed to the
            // mediator for the URL, and returned to the client for the later merge call.
            var authorisationRequestId = Guid.NewGuid();
            // Initialise runs before any URL is built; if it throws, the OAuthMediationException
            // escapes and the client gets no id or URL.
            InitiateOAuthRequest(requestType, authorisationRequestId);
            // The factory picks the mediator from TEntity and TRequest alone.
            var oAuthMediator = _mediatorFactory.Create<TEntity, TRequest>();
            var authUrl = oAuthMediator.AuthoriseUrl(authorisationRequestId, request, _configurationServices);
            // The URL is built synchronously, so the result is wrapped to keep the Task return
            // type.
            return await Task.FromResult(new OAuthRegistrationResponse() { Id = authorisationRequestId, RedirectUri = authUrl });
        }



        #endregion RegisterAuthentication

        #region MergeAuthentication
        /// <summary>
        /// Generic handler of OAuthBff merge workflow
        /// </summary>
        /// <typeparam name="TRequest">Registration Interface Dto and,or viewmodel</typeparam>
        /// <typeparam name="TEntity">Entity Dto</typeparam>
        /// <typeparam name="TMgr">Type of mediator</typeparam>
        /// <param name="authenticationId">unique guid of Authentication request.</param>
        /// <param name="entity">Entity Dto to be merged</param>
        /// <returns>Merged authentication entity dto.</returns>
        private async Task<AuthenticationMergeResponse<TEntity>> MergeAuthentication<TRequest, TEntity, TMgr>(Guid authenticationId, TEntity entity) where TMgr : IOAuthMediator<TEntity, TRequest>, new() where TEntity : class, new() where TRequest : class, new()
        {
            // The result is fetched first, so a failed lookup throws before any mediator is
            // created or the entity is changed.
            var authenticationResult = GetAuthentication(authenticationId);
            var oAuthMediator = _mediatorFactory.Create<TEntity, TRequest>();
            // The mediator writes data from the authorisation result into the supplied entity and
            // returns it; the encrypt provider goes with it for the tokens.
            var mergeEntity = oAuthMediator.MergeEntity(authenticationId, entity, authenticationResult, _encryptProvider);
            return await Task.FromResult(new AuthenticationMergeResponse<TEntity>() { Entity = mergeEntity });
        }

        #endregion LoadMergeAuthentication

        /// <summary>
        /// Initiate OAuth Workflow with OAuthServices (OAuth module)
        /// </summary>
        /// <param name="requestType"></param>
        /// <param name="preAssignedAuthId"></param>
        private void InitiateOAuthRequest(string requestType, Guid preAssignedAuthId)
        {
            try
            {
                // A certificate factory built from the configuration provider lets
                // ServiceUrlBuilder work out the base service URL.
                var serverCert = new Pelrobex.Utils.Windows.Implementation.CertificateServiceFactory(_configurationServices.ConfigurationProvider);
                var serviceUrlBuilder = new ServiceUrlBuilder(serverCert);
                // The fixed path is appended by plain string concatenation, so any separator
                // between the base and the path must already be in YarpServiceUrl.
                var serviceCallbackUrl = serviceUrlBuilder.YarpServiceUrl + "Setup/Authorisation/AuthorisationResult"; 
                // Records the request type and the pre-assigned id as a string, together with the
                // callback URL, before the client is redirected.
                _connectorAuthRequester.Initialise(requestType, preAssignedAuthId.ToString(), serviceCallbackUrl, string.Empty);

            }
            catch (Exception ex)
            {
                // Any failure while building the callback URL or initialising is wrapped with the
                // original kept as inner exception; the resource format gets a newline and the
                // inner message.
                var oAuthMediationException = new OAuthMediationException(string.Format(OAuthBffRsrc.OAUTH_INIT_EX, Environment.NewLine, ex.Message), ex);
                _logger.LogError(oAuthMediationException.Message);
                throw oAuthMediationException;
            }

        }

        /// <summary>
        /// Obtains the authentication result of an initiated OAuth workflow.
        /// </summary>
        /// <param name="authenticationId"></param>
        /// <returns></returns>
        private AuthorisationResult GetAuthentication(Guid authenticationId)
        {
            try
            {
                // Looks up the result using the same string form of the Guid that Initialise was
                // given during registration.
                return _connectorAuthRequester.GetResult(authenticationId.ToString(), string.Empty);

            }
            catch (Exception ex)
            {
                // As in InitiateOAuthRequest, the error is logged and rethrown wrapped, so the
                // merge action fails instead of merging a missing result.
                var oAuthMediationException = new OAuthMediationException(string.Format(OAuthBffRsrc.OAUTH_GET_TOKEN, Environment.NewLine, ex.Message), ex);
                _logger.LogError(oAuthMediationException.Message);
                throw oAuthMediationException;
            }

        }

        #endregion Private and common methods
    }
}
