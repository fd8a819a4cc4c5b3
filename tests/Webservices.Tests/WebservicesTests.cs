/*
 * Each test starts a LocalServer whose handler plays the remote service and builds a
 * WebBehaviourDto with the authentication, paging, throttle or error settings under test. It then
 * calls HttpConnection.Get, either directly or through the pager from PagingFactory, and checks
 * both what reached the server and what came back. Connect builds a connection with its own
 * AuditProxy and a handler factory made with a null mediator. The persisted-token test instead
 * passes a mocked IMediator so it can capture saved tokens. Handlers count calls or record headers
 * in captured locals, which the assertions read once the calls return.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MediatR;
using Moq;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Repository.OAuth;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Xunit;

namespace Webservices.Tests
{
    // The HTTP request reader's engine: the handler chain HttpConnection builds (authorisation,
    // retry, throttle, trace, error) and the paging chain PagingFactory builds, against a local
    // web service.
    public class WebservicesTests
    {
        /// <summary>
        /// Each call gives a new connection with its own audit, and null is passed for the mediator
        /// and the last factory argument.
        /// </summary>
        private static HttpConnection Connect()
        {
            var audit = new AuditProxy();
            return new HttpConnection(audit, null, HandlerFactoryFactory.Create(null, audit, null));
        }

        [Fact]
        public void OAuth2ClientCredentialsTokenIsFetchedOnceAndSentAsBearer()
        {
            // Each token call is recorded as one line of method, content type, X-Tenant header and
            // form body, so the final assertion checks both how many token calls there were and
            // how they were encoded.
            var tokenRequests = new List<string>();
            using var server = new LocalServer(c =>
            {
                if (c.Request.Url.AbsolutePath == "/token")
                {
                    tokenRequests.Add(c.Request.HttpMethod + " " + c.Request.ContentType + " " + c.Request.Headers["X-Tenant"] + " " + new StreamReader(c.Request.InputStream).ReadToEnd());
                    return "{\"access_token\":\"tok-1\",\"token_type\":\"bearer\",\"expires_in\":3600}";
                }
                // Any call without the issued token gets 401, so a missing or wrong Authorization
                // header fails the test.
                if (c.Request.Headers["Authorization"] != "Bearer tok-1")
                    c.Response.StatusCode = 401;
                return "{\"orders\":[]}";
            });
            // The expected token request below shows how these settings are used: the fields split
            // on ';', %[client_id] and %[client_secret] take ConsumerKey and ConsumerSecret,
            // X-Tenant=acme becomes a header, and the space in "orders read" is sent as '+'.
            var oauth = new OAuthDto
            {
                OAuthId = "O1", TokenURL = server.BaseUrl + "token", TokenRequestType = OAuthTokenRequestType.UrlEncoded,
                TokenRequestSettings = "grant_type=client_credentials;client_id=%[client_id];client_secret=%[client_secret];scope=orders read",
                TokenRequestHeaders = "X-Tenant=acme", ConsumerKey = "app", ConsumerSecret = "s3cret", ResponseMimeType = "application/json",
                TokenPath = "access_token", ExpiryPath = "expires_in", AuthHeaderToken = "Authorization", AuthenticatedPrefix = "Bearer %[token]"
            };
            var behaviour = new WebBehaviourDto { BehaviourId = "A1", BaseUrl = server.BaseUrl, AuthenticationType = HttpAuthenticationType.eOAuth20, AuthenticationObject = oauth };
            var connection = Connect();

            Assert.Equal("{\"orders\":[]}", connection.Get("orders", behaviour, "utf-8", null, "T1").Value);
            // The second call must reuse the first token, because the recorded list holds a single
            // token request; the token expires in 3600 seconds, so it is still valid.
            Assert.Equal("{\"orders\":[]}", connection.Get("orders", behaviour, "utf-8", null, "T1").Value);
            Assert.Equal(new[] { "POST application/x-www-form-urlencoded acme grant_type=client_credentials&client_id=app&client_secret=s3cret&scope=orders+read" }, tokenRequests);
        }

        [Fact]
        public void RejectedTokenIsReplacedAndTheCallSentAgain()
        {
            // Counts tokens issued: the first is tok-1, which the service rejects with 401, and
            // the second is tok-2, the only one it accepts.
            var tokensIssued = 0;
            using var server = new LocalServer(c =>
            {
                if (c.Request.Url.AbsolutePath == "/token")
                    return $"{{\"access_token\":\"tok-{++tokensIssued}\"}}";
                if (c.Request.Headers["Authorization"] != "Bearer tok-2")
                    c.Response.StatusCode = 401;
                return "{\"orders\":[]}";
            });
            var oauth = new OAuthDto
            {
                OAuthId = "O2", TokenURL = server.BaseUrl + "token", TokenRequestType = OAuthTokenRequestType.UrlEncoded,
                TokenRequestSettings = "grant_type=client_credentials", ResponseMimeType = "application/json",
                TokenPath = "access_token", AuthHeaderToken = "Authorization", AuthenticatedPrefix = "Bearer %[token]"
            };
            var behaviour = new WebBehaviourDto { BehaviourId = "A2", BaseUrl = server.BaseUrl, AuthenticationType = HttpAuthenticationType.eOAuth20, AuthenticationObject = oauth };

            Assert.Equal("{\"orders\":[]}", Connect().Get("orders", behaviour, "utf-8", null, "T1").Value);
            // Exactly two tokens and a returned body mean the 401 led to one new token and one
            // resend of the call.
            Assert.Equal(2, tokensIssued);
        }

        [Fact]
        public void RejectedPersistedTokenIsClearedAndANewOneFetched()
        {
            using var server = new LocalServer(c =>
            {
                if (c.Request.Url.AbsolutePath == "/token")
                    return "{\"access_token\":\"tok-new\"}";
                if (c.Request.Headers["Authorization"] != "Bearer tok-new")
                    c.Response.StatusCode = 401;
                return "{\"orders\":[]}";
            });
            var saved = new List<string>();
            var mediator = new Mock<IMediator>();
            // Captures the PersistentToken of every AddUpdateCommand sent through the mediator, in
            // order.
            mediator.Setup(m => m.Send(It.IsAny<AddUpdateCommand>(), It.IsAny<CancellationToken>()))
                .ReturnsAsync((AddUpdateCommand c, CancellationToken _) => { saved.Add(c.OAuthDto.PersistentToken); return c.OAuthDto; });
            var oauth = new OAuthDto
            {
                OAuthId = "O3", PersistToken = true, PersistentToken = Encryption.EncryptString("tok-old"), TokenURL = server.BaseUrl + "token",
                TokenRequestType = OAuthTokenRequestType.UrlEncoded, TokenRequestSettings = "grant_type=client_credentials", ResponseMimeType = "application/json",
                TokenPath = "access_token", AuthHeaderToken = "Authorization", AuthenticatedPrefix = "Bearer %[token]"
            };
            var behaviour = new WebBehaviourDto { BehaviourId = "A3", BaseUrl = server.BaseUrl, AuthenticationType = HttpAuthenticationType.eOAuth20, AuthenticationObject = oauth };
            var audit = new AuditProxy();

            Assert.Equal("{\"orders\":[]}", new HttpConnection(audit, null, HandlerFactoryFactory.Create(mediator.Object, audit, null)).Get("orders", behaviour, "utf-8", null, "T1").Value);
            // The first save must carry an empty token, so the rejected persisted token is cleared
            // before a new one is stored.
            Assert.Equal("", saved[0]);
        }

        [Fact]
        public void BasicCredentialsWithAnEmptyPasswordAreSentEncoded()
        {
            string sent = null;
            using var server = new LocalServer(c =>
            {
                sent = c.Request.Headers["Authorization"];
                return "{\"orders\":[]}";
            });
            // The user "app" with an empty password: base64 of "app:".
            var credentials = new BasicAuthDto { BasicAuthId = "B1", Headers = new Dictionary<string, string> { { "Authorization", "Basic YXBwOg==" } } };
            var behaviour = new WebBehaviourDto { BehaviourId = "B1", BaseUrl = server.BaseUrl, AuthenticationType = HttpAuthenticationType.eBasicAuthentication, AuthenticationObject = credentials };

            Assert.Equal("{\"orders\":[]}", Connect().Get("orders", behaviour, "utf-8", null, "T1").Value);
            // The prebuilt header must arrive unchanged.
            Assert.Equal("Basic YXBwOg==", sent);
        }

        // eUrl raises ?p= and stops when the page after the last answers the end-of-request status;
        // eJSONResponse follows the body's "next" path; eHeaderLink follows the Link header's rel="next".
        [Theory]
        [InlineData(Paging.eUrl, "{\"PagePath\":\"p\",\"PageStart\":1,\"PageIncrement\":1,\"EndOfRequestStatusCode\":404}")]
        [InlineData(Paging.eJSONResponse, "{\"PagePath\":\"next\"}")]
        [InlineData(Paging.eHeaderLink, null)]
        public void PagedReadFollowsEveryPageToTheLast(Paging paging, string pageSettings)
        {
            using var server = new LocalServer(c =>
            {
                // A missing p means page 1. Pages above 3 answer 404, which is the end-of-request
                // status in the eUrl settings.
                var page = int.Parse(c.Request.QueryString["p"] ?? "1");
                if (page > 3)
                {
                    c.Response.StatusCode = 404;
                    return "{\"error\":\"no such page\"}";
                }
                // Page 3 has no Link header and no "next" field, so the eJSONResponse and
                // eHeaderLink pagers must stop here.
                if (page == 3)
                    return "{\"page\":3}";
                // Both links are absolute and use the request's own path, so eHeaderLink follows
                // full addresses rather than relative ones.
                c.Response.AddHeader("Link", $"<{c.Request.Url.GetLeftPart(System.UriPartial.Path)}?p={page + 1}>; rel=\"next\", <{c.Request.Url.GetLeftPart(System.UriPartial.Path)}?p=3>; rel=\"last\"");
                return $"{{\"page\":{page},\"next\":\"items?p={page + 1}\"}}";
            });
            var behaviour = new WebBehaviourDto { BehaviourId = "P1", BaseUrl = server.BaseUrl, PagingType = paging, PageSettings = pageSettings };
            var connection = Connect();
            var pager = PagingFactory.Get(behaviour);

            // The pager updates url and body by reference between calls and sets endOfRequest when
            // no page follows.
            string url = "items", body = null;
            var endOfRequest = false;
            var pages = new List<int>();
            while (!endOfRequest)
            {
                var response = pager.PageRequest(ref url, ref body, ref endOfRequest, new Dictionary<string, string>(),
                    (u, b, h) => connection.Get(u, behaviour, "utf-8", h, "T1"));
                // The expected pages are exactly 1, 2 and 3, so the 404 answer to p=4 under eUrl
                // must never be returned as a page; its body has no "page" field.
                pages.Add((int)JObject.Parse(response.Value)["page"]);
            }

            Assert.Equal(new[] { 1, 2, 3 }, pages);
        }

        // A pager that finds the last page itself ends there, also when an end-of-request status is set.
        [Fact]
        public void ResponsePagingWithAnEndStatusStopsAtTheLastPage()
        {
            using var server = new LocalServer(c =>
            {
                // This service never answers 404, so an end-of-request status alone would never
                // stop the read.
                var page = int.Parse(c.Request.QueryString["p"] ?? "1");
                return page < 3 ? $"{{\"page\":{page},\"next\":\"items?p={page + 1}\"}}" : "{\"page\":3}";
            });
            var behaviour = new WebBehaviourDto { BehaviourId = "P2", BaseUrl = server.BaseUrl, PagingType = Paging.eJSONResponse, PageSettings = "{\"PagePath\":\"next\",\"EndOfRequestStatusCode\":404}" };
            var connection = Connect();
            var pager = PagingFactory.Get(behaviour);

            string url = "items", body = null;
            var endOfRequest = false;
            var pages = new List<int>();
            // The cap of five calls turns a pager that keeps going past page 3 into a failed
            // assertion instead of an endless loop.
            while (!endOfRequest && pages.Count < 5)
                pages.Add((int)JObject.Parse(pager.PageRequest(ref url, ref body, ref endOfRequest, new Dictionary<string, string>(),
                    (u, b, h) => connection.Get(u, behaviour, "utf-8", h, "T1")).Value)["page"]);

            Assert.Equal(new[] { 1, 2, 3 }, pages);
        }

        // With no base URL a full address keeps its scheme and host when the page number is added.
        [Fact]
        public void UrlPagingWithoutABaseUrlSendsTheWholeAddress()
        {
            // No BaseUrl is set, so the pager receives only the full address in url.
            var behaviour = new WebBehaviourDto { BehaviourId = "P3", PagingType = Paging.eUrl, PageSettings = "{\"PagePath\":\"p\",\"PageStart\":1,\"PageIncrement\":1}" };
            string url = "http://example.com/items", body = null, sent = null;
            var endOfRequest = false;

            // The callback records the address and returns null without sending anything, so the
            // type argument string must be given explicitly; it cannot be inferred from a null
            // return.
            PagingFactory.Get(behaviour).PageRequest<string>(ref url, ref body, ref endOfRequest, new Dictionary<string, string>(), (u, b, h) => { sent = u; return null; });

            Assert.Equal("http://example.com/items?p=1", sent);
        }

        [Fact]
        public void LeakyBucketResendsWhileTheServiceAnswersTheThrottleStatus()
        {
            var calls = 0;
            using var server = new LocalServer(c =>
            {
                // The first three calls get 429 and the fourth succeeds.
                if (++calls <= 3)
                    c.Response.StatusCode = 429;
                return "{\"ok\":true}";
            });
            var behaviour = new WebBehaviourDto
            {
                BehaviourId = "L1", BaseUrl = server.BaseUrl, HttpThrottleType = HttpThrottle.eLeakyBucket,
                HttpThrottleSettings = "{\"HttpCode\":429,\"RequestsPerSecond\":20}"
            };

            Assert.Equal("{\"ok\":true}", Connect().Get("items", behaviour, "utf-8", null, "T1").Value);
            // Four calls, three throttled and one successful, show that each 429 was resent until
            // the service accepted.
            Assert.Equal(4, calls);
        }

        [Fact]
        public void FailedCallIsSentOnceMoreThenReportedWithTheServiceError()
        {
            var calls = 0;
            using var server = new LocalServer(c =>
            {
                calls++;
                // Because && binds tighter than ||, /flaky fails only when it is the first call
                // counted and /down fails on every call.
                if (c.Request.Url.AbsolutePath == "/flaky" && calls == 1 || c.Request.Url.AbsolutePath == "/down")
                    c.Response.StatusCode = 500;
                return "{\"error\":{\"message\":\"database offline\"}}";
            });
            // ErrorMessagePath points the error report at the body's "error" object.
            var behaviour = new WebBehaviourDto { BehaviourId = "R1", BaseUrl = server.BaseUrl, ErrorMessagePath = "error" };
            var connection = Connect();

            // /flaky fails once and then succeeds, so the second call proves the single resend.
            Assert.Equal(System.Net.HttpStatusCode.OK, connection.Get("flaky", behaviour, "utf-8", null, "T1").StatusCode);
            Assert.Equal(2, calls);

            // The counter is reset so the /down case counts only its own calls.
            calls = 0;
            var ex = Assert.Throws<WebserviceException<string>>(() => connection.Get("down", behaviour, "utf-8", null, "T1"));
            // /down fails twice, once on the first send and once on the resend, before the
            // exception is raised.
            Assert.Equal(2, calls);
            Assert.Contains("500", ex.Message);
            // The message must include the status and the error object's field, written as
            // "message - database offline".
            Assert.Contains("message - database offline", ex.Message);
        }
    }
}
