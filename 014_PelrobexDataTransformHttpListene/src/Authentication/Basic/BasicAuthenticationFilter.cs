/*
 * Authorizes Web API requests with HTTP Basic credentials, checked against the web user matched to
 * the request's endpoint. OnAuthorization first skips the OpenAPI controller, then asks
 * IsAuthenticationRequired, then parses the Authorization header, then checks the credentials in
 * OnAuthorizeUser. Any failure sets a 401 challenge response and returns. On success, a
 * GenericPrincipal for the parsed identity is set on the current thread and, when present, on the
 * System.Web context. The four injected services are only queried, never changed.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Controllers;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.Data.Transform.HttpListener.Interfaces;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Basic
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BasicAuthenticationFilter : AuthorizationFilterAttribute
    {
        private readonly IHttpListenerEndpointService _httpListenerEndpointService;
        private readonly IHttpRequestMessageService _httpRequestMessageService;
        private readonly IWebUserService _webUserService;
        private readonly IHttpActionContextService _httpActionContextService;

        public BasicAuthenticationFilter(
            IHttpRequestMessageService httpRequestMessageService,
            IHttpListenerEndpointService httpListenerEndpointService,
            IWebUserService webUserService,
            IHttpActionContextService httpActionContextService)
        {
            _httpRequestMessageService = httpRequestMessageService;
            _httpListenerEndpointService = httpListenerEndpointService;
            _webUserService = webUserService;
            _httpActionContextService = httpActionContextService;
        }

        public override void OnAuthorization(HttpActionContext actionContext)
        {
            // The schema controller is served with no credentials at all, before any attribute or
            // endpoint rule is looked at.
            if (actionContext.ControllerContext?.ControllerDescriptor?.ControllerType == typeof(OpenApiController))
            {
                return;
            }

            WebUser webUser;

            if (!IsAuthenticationRequired(actionContext, out webUser))
            {
                return;
            }

            // A missing header, a non-Basic scheme, an empty parameter, a parameter that is not
            // Base64 or a value without a colon all give null and a challenge.
            BasicAuthenticationIdentity basicAuthenticationIdentity = ParseAuthorizationHeader(actionContext);

            if (basicAuthenticationIdentity == null)
            {
                Challenge(actionContext);
                return;
            }

            // The matched user is found by endpoint and request user token, not by the user name
            // from the header; the name and password are only compared afterwards.
            if (!OnAuthorizeUser(basicAuthenticationIdentity.Name, basicAuthenticationIdentity.Password, actionContext, out webUser))
            {
                Challenge(actionContext);
                return;
            }

            // No roles are passed, so IsInRole is false for every role on this principal.
            var principal = new GenericPrincipal(basicAuthenticationIdentity, null);

            // Both the thread principal and HttpContext.Current.User get the same principal, so
            // code reading either sees this user. HttpContext.Current is null outside System.Web
            // hosting, which the check below allows for.
            Thread.CurrentPrincipal = principal;

            if (HttpContext.Current != null)
            {
                HttpContext.Current.User = principal;
            }

            base.OnAuthorization(actionContext);
        }

        private bool IsAuthenticationRequired(HttpActionContext actionContext, out WebUser webUser)
        {
            webUser = null;

            // The order decides precedence: an allow-anonymous marker beats static credentials,
            // which beat the endpoint's own AllowAnonymous flag.
            if (_httpActionContextService.IsAllowAnonymousAuth(actionContext))
            {
                return false;
            }

            if (_httpActionContextService.IsUseStaticCredentials(actionContext))
            {
                return true;
            }

            HttpRequestMessage request = actionContext.Request;
            string endpointId = _httpRequestMessageService.GetEndpointId(request);

            // An endpoint id with no configured endpoint still requires authentication, and it
            // then fails in OnAuthorizeUser on the same missing lookup, so such requests always
            // get a 401.
            if (!_httpListenerEndpointService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                return true;
            }

            if (endpoint.AllowAnonymous)
            {
                return false;
            }

            return true;
        }

        private bool OnAuthorizeUser(string username, string password, HttpActionContext actionContext, out WebUser webUser)
        {
            webUser = null;

            // A whitespace-only or empty user name or password is rejected before any lookup, so a
            // header value of "user:" with an empty password fails here.
            if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password))
            {
                return false;
            }

            string endpointId = _httpRequestMessageService.GetEndpointId(actionContext.Request);

            if (!_httpListenerEndpointService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                return false;
            }

            string userToken = _httpRequestMessageService.GetUserToken(actionContext.Request);

            // TryGetMatchingUser picks the user from the endpoint and the token; Authorize then
            // compares the header credentials with that user. Failing either step gives false.
            if (_webUserService.TryGetMatchingUser(endpoint, userToken, out webUser))
            {
                if (_webUserService.Authorize(webUser, username, password))
                {
                    return true;
                }
            }

            return false;
        }

        private BasicAuthenticationIdentity ParseAuthorizationHeader(HttpActionContext actionContext)
        {
            string authHeader = null;

            var auth = actionContext.Request.Headers.Authorization;

            // The scheme match is case-sensitive: a header sent with scheme "basic" is treated as
            // missing and challenged.
            if (auth != null && auth.Scheme == "Basic")
                authHeader = auth.Parameter;

            if (string.IsNullOrEmpty(authHeader))
            {
                return null;
            }

            string[] tokens;

            try
            {
                if (!BasicAuthHelper.TryGetTokensFromBasicAuthHeaderParameter(authHeader, out tokens))
                {
                    return null;
                }
            }
            catch (FormatException)
            {
                // The parameter was not valid Base64, which gets the same challenge as a missing one.
                return null;
            }

            // This relies on a true result from the helper giving at least two tokens: index 0 is
            // the user name and index 1 the password.
            string userName = tokens[0];
            string password = tokens[1];

            return new BasicAuthenticationIdentity(userName, password);
        }

        private static void Challenge(HttpActionContext actionContext)
        {
            string host = actionContext.Request.RequestUri.DnsSafeHost;
            // Setting Response makes Web API stop before the action and return this 401. The realm
            // is the request's DNS-safe host name, so it follows whichever host the client used.
            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized);
            actionContext.Response.Headers.Add("WWW-Authenticate", $"Basic realm=\"{host}\"");
        }
    }
}
