// 098 OAuthBff through its OAuthMediatorController: a Register call starts a sign-in with the authorisation
// proxy and hands back the browser's sign-in address; a Merge call fetches that sign-in's result and moves its tokens into
// the entity. The rules under it: each kind's request type and scope, the validators, and the error of an unknown sign-in.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Transform.Webservices.OAuth2;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Mail;
using Xunit;

namespace OAuthBff.Tests
{
    /// <summary>
    /// The fixture's Proxy records each sign-in that is started (SignIns, keyed by id) and each
    /// result that is fetched (Fetched, as id strings). The tests compare against these records.
    /// </summary>
    [Collection(nameof(OAuthBffFixture))]
    public sealed class OAuthMediatorTests
    {
        /// <summary>
        /// This is the start of every sign-in address the service returns. The expected values
        /// append id, an empty ser, scope and then parameters specific to each kind, in that order.
        /// </summary>
        private const string SignInUrl = "https://authorisation.example/RequestAuthorisation?code=YOUR_FUNCTION_CODE&clientId=default";
        private readonly OAuthBffFixture _fixture;

        public OAuthMediatorTests(OAuthBffFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Does not check the status, so callers can examine failures themselves.
        /// </summary>
        private Task<HttpResponseMessage> Post(string action, object request)
            => _fixture.Client.PostAsJsonAsync("/OAuthMediator/" + action, request);

        /// <summary>
        /// Requires success, with the body as the message, and returns the registration whose Id
        /// keys the proxy's SignIns.
        /// </summary>
        private async Task<OAuthRegistrationResponse> Register(string action, object request)
        {
            HttpResponseMessage response = await Post(action, request);
            Assert.True(response.IsSuccessStatusCode, await response.Content.ReadAsStringAsync());
            return await response.Content.ReadFromJsonAsync<OAuthRegistrationResponse>();
        }

        /// <summary>
        /// Each call builds a new entity, so a merge request never shares an object with its
        /// registration.
        /// </summary>
        private static SystemConnectorDTO Connector() => new SystemConnectorDTO { SystemId = "CRM", Description = "CRM", SystemType = eSystemTypeEnum.eCustomConnector };

        [Fact]
        public async Task ConnectorSignInIsStartedWithTheProxyAndItsResultFetchedOnMerge()
        {
            // A Configurable sign-in with two scopes and one extra parameter. In the expected
            // address, the scopes are joined by commas as read,write and prompt=consent follows
            // them.
            OAuthRegistrationResponse registration = await Register("RegisterConnectorAuthentication", new SystemConnectorRegistrationRequest
            {
                AuthType = "Configurable",
                Entity = Connector(),
                Scopes = new List<string> { "read", "write" },
                AdditionalParameters = new Dictionary<string, string> { ["prompt"] = "consent" }
            });

            OAuthRequest signIn = _fixture.Proxy.SignIns[registration.Id];
            Assert.Equal("Configurable", signIn.OAuthRequestType);
            Assert.Equal("https://localhost:44303/Setup/Authorisation/AuthorisationResult", signIn.ResultPageRedirect);
            Assert.Equal($"{SignInUrl}&id={registration.Id}&ser=&scope=read,write&prompt=consent", registration.RedirectUri);

            // The merge fetches this sign-in's result, whose tokens are then decrypted with the server's private key; its
            // password comes only from the hidden RAKy.dll, so here the merge stops there.
            var stop = await Assert.ThrowsAsync<DllNotFoundException>(() => Post("MergeConnectorAuthentication",
                new SystemConnectorMergeRequest { AuthenticationId = registration.Id, Entity = Connector() }));
            Assert.Contains("RAKy", stop.Message);
            // The proxy is asked for the sign-in's result before the failure, so the id is in
            // Fetched even though the merge throws.
            Assert.Contains(registration.Id.ToString(), _fixture.Proxy.Fetched);
        }

        [Fact]
        public async Task SignInsOfEachKindCarryItsRequestTypeScopeAndSettings()
        {
            // POP3 and SMTP registrations carry Office365 settings. Their client id, secret and
            // tenant show up in the address as client_id, client_secret and tennant_id.
            OAuthRegistrationResponse pop = await Register("RegisterPop3Authentication", new Pop3RegistrationRequest
            {
                Entity = new PopEssenceDto { Description = "Inbox", Host = "outlook.office365.com", ServerAuthenticationType = PopServerAuthType.Office365, ClientId = "pop-client", Password = "pop-secret", AzureTenantId = "tenant-1" }
            });
            OAuthRegistrationResponse smtp = await Register("RegisterSmtpAuthentication", new SmtpRegistrationRequest
            {
                Entity = new SmtpEssenceDto { Description = "Outbox", Host = "smtp.office365.com", Type = SmtpServerType.Office365, ClientId = "smtp-client", Password = "smtp-secret", AzureTenantId = "tenant-2" }
            });

            // Both mail kinds start an Azure sign-in, not a Configurable one.
            Assert.Equal("Azure", _fixture.Proxy.SignIns[pop.Id].OAuthRequestType);
            Assert.Equal("Azure", _fixture.Proxy.SignIns[smtp.Id].OAuthRequestType);
            Assert.Equal($"{SignInUrl}&id={pop.Id}&ser=&scope={PopServer.AZURE_AD_SCOPE}&client_id=pop-client&client_secret=pop-secret&tennant_id=tenant-1", pop.RedirectUri);
            // The SMTP scope is written out in full and contains spaces, while the POP3 scope
            // comes from the PopServer constant.
            Assert.Equal($"{SignInUrl}&id={smtp.Id}&ser=&scope=offline_access openid https://outlook.office365.com/SMTP.Send&client_id=smtp-client&client_secret=smtp-secret&tennant_id=tenant-2", smtp.RedirectUri);

            // A custom OAuth definition (the UI's view model) is a "Configurable" sign-in carrying its settings.
            OAuthRegistrationResponse custom = await Register("RegisterOauthAuthentication", new OAuthRegistrationViewModelRequest
            {
                Entity = new OAuthViewModelDto { OAuthId = "CRM", Description = "CRM api", AuthoriseURL = "https://crm.example/authorize", TokenURL = "https://crm.example/token", TestUrl = "", RefreshPath = "", TokenExpiry = "", RefreshToken = "", ProxyRequestId = "", PersistentToken = "" }
            });
            Assert.Equal("Configurable", _fixture.Proxy.SignIns[custom.Id].OAuthRequestType);
            // Only the prefix and some parameters are checked, so the order of the view model's
            // other properties is not fixed. Values are form-encoded: the space in "CRM api"
            // becomes +, and :// becomes %3a%2f%2f in lowercase hex.
            Assert.StartsWith($"{SignInUrl}&id={custom.Id}&ser=&scope=&OAuthId=CRM&", custom.RedirectUri);
            Assert.Contains("&Description=CRM+api&", custom.RedirectUri);
            Assert.Contains("&AuthoriseURL=https%3a%2f%2fcrm.example%2fauthorize&TokenURL=https%3a%2f%2fcrm.example%2ftoken&", custom.RedirectUri);
        }

        [Fact]
        public async Task RequestsWithoutSignInIdAuthTypeOrEntityAreRefusedBeforeTheProxy()
        {
            // The counts are taken before the requests, so unchanged counts afterwards show that
            // no invalid request reached the proxy.
            int signIns = _fixture.Proxy.SignIns.Count;
            int fetched = _fixture.Proxy.Fetched.Count;
            (string Action, object Request)[] invalid =
            {
                ("MergeConnectorAuthentication", new SystemConnectorMergeRequest { Entity = Connector() }),
                ("RegisterConnectorAuthentication", new SystemConnectorRegistrationRequest { Entity = Connector() }),
                ("RegisterSmtpAuthentication", new SmtpRegistrationRequest()),
                ("MergePop3Authentication", new Pop3MergeRequest { AuthenticationId = Guid.NewGuid() }),
            };
            // Each request lacks one item: the connector merge has no AuthenticationId, the
            // connector registration no AuthType, the SMTP registration no entity, and the POP3
            // merge no entity. Each one must come back as 400.
            foreach (var (action, request) in invalid)
                Assert.Equal(HttpStatusCode.BadRequest, (await Post(action, request)).StatusCode);

            Assert.Equal(signIns, _fixture.Proxy.SignIns.Count);
            Assert.Equal(fetched, _fixture.Proxy.Fetched.Count);
        }

        [Fact]
        public async Task MergeOfASignInTheProxyDoesNotKnowFailsWithTheTokenError()
        {
            // The proxy never issued this random id. The merge throws out of the call instead of
            // returning a status.
            var error = await Assert.ThrowsAnyAsync<Exception>(() => Post("MergeSmtpAuthentication",
                new SmtpMergeRequest { AuthenticationId = Guid.NewGuid(), Entity = new SmtpDto { Description = "Outbox" } }));

            // The outer type is compared by name because it is not referenced here. Its inner
            // exception must be a ConnectorAuthException.
            Assert.Equal("OAuthMediationException", error.GetType().Name);
            Assert.IsType<ConnectorAuthException>(error.InnerException);
        }
    }
}
