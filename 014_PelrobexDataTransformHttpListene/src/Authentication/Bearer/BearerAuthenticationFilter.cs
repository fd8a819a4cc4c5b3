/*
 * Authorizes Web API requests by mapping an already authenticated claims principal to a web user
 * of the request's endpoint. The filter does not read or validate a token itself. It relies on an
 * earlier stage having placed an authenticated ClaimsPrincipal on the System.Web context or the
 * current thread. OnAuthorization checks whether authentication is needed, takes the client id
 * from claims, then resolves and checks the web user. It then replaces the principal with one that
 * carries the web user id. Each failure sends a 401 Bearer challenge.
 */
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Data.Transform.HttpListener.Controllers;
using Pelrobex.Data.Transform.HttpListener.Interfaces;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Claims;
using System.Threading;
using System.Web;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Bearer
{
    /// <summary>
    /// Bearer authentication filter.
    /// Resolves the web user from the client id claim of the authenticated principal.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class BearerAuthenticationFilter : AuthorizationFilterAttribute
    {
        /// <summary>
        /// Fallback claim type, read only when no client_id claim exists at all.
        /// </summary>
        private const string PRIVATE_CLIENT_ID_CLAIM = "oi_clt_id";

        private readonly IHttpListenerEndpointService _httpListenerEndpointService;
        private readonly IHttpRequestMessageService _httpRequestMessageService;
        private readonly IWebUserService _webUserService;
        private readonly IHttpActionContextService _httpActionContextService;

        public BearerAuthenticationFilter(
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
            // The schema controller is exempt before any other rule, exactly as in the Basic
            // filter.
            if (actionContext.ControllerContext?.ControllerDescriptor?.ControllerType == typeof(OpenApiController))
            {
                return;
            }

            if (!IsAuthenticationRequired(actionContext))
            {
                return;
            }

            ClaimsPrincipal principal = GetAuthenticatedPrincipal();
            if (principal == null)
            {
                Challenge(actionContext);
                return;
            }

            // client_id wins when both claims exist. A client_id claim with an empty value is not
            // replaced by the fallback, because ?? only skips a missing claim, so that request is
            // challenged below.
            string clientId = principal.FindFirst("client_id")?.Value
                ?? principal.FindFirst(PRIVATE_CLIENT_ID_CLAIM)?.Value;

            if (string.IsNullOrEmpty(clientId))
            {
                Challenge(actionContext);
                return;
            }

            if (!TryResolveWebUser(actionContext, clientId, out WebUser webUser))
            {
                Challenge(actionContext);
                return;
            }

            // A matched user must also pass the OAuth2 check, or the request is challenged.
            if (!_webUserService.AuthorizeOAuth2(webUser))
            {
                Challenge(actionContext);
                return;
            }

            SetAuthenticatedPrincipal(principal, webUser);
            base.OnAuthorization(actionContext);
        }

        private bool IsAuthenticationRequired(HttpActionContext actionContext)
        {
            // Same precedence as the Basic filter: the allow-anonymous marker first, then static
            // credentials, then the endpoint flag. An unknown endpoint id requires authentication,
            // and then fails in TryResolveWebUser.
            if (_httpActionContextService.IsAllowAnonymousAuth(actionContext))
            {
                return false;
            }

            if (_httpActionContextService.IsUseStaticCredentials(actionContext))
            {
                return true;
            }

            string endpointId = _httpRequestMessageService.GetEndpointId(actionContext.Request);

            if (!_httpListenerEndpointService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                return true;
            }

            return !endpoint.AllowAnonymous;
        }

        private bool TryResolveWebUser(HttpActionContext actionContext, string clientId, out WebUser webUser)
        {
            webUser = null;

            string endpointId = _httpRequestMessageService.GetEndpointId(actionContext.Request);

            if (!_httpListenerEndpointService.Endpoints.TryGetValue(endpointId, out var endpoint))
            {
                return false;
            }

            // The client id goes where the Basic filter passes the request user token, so users
            // are matched by endpoint and client id.
            return _webUserService.TryGetMatchingUser(endpoint, clientId, out webUser);
        }

        private static ClaimsPrincipal GetAuthenticatedPrincipal()
        {
            // HttpContext.Current wins when present; outside System.Web hosting only the thread
            // principal is read. A principal that is not a ClaimsPrincipal counts as missing.
            ClaimsPrincipal principal = (HttpContext.Current?.User as ClaimsPrincipal)
                ?? (Thread.CurrentPrincipal as ClaimsPrincipal);

            // An unauthenticated identity yields null, so the caller challenges instead of
            // trusting its claims.
            if (principal?.Identity == null || !principal.Identity.IsAuthenticated)
            {
                return null;
            }

            return principal;
        }

        private static void SetAuthenticatedPrincipal(ClaimsPrincipal introspectedPrincipal, WebUser webUser)
        {
            // Claims from every identity of the introspected principal are copied into one
            // identity. The non-empty authentication type "Bearer" makes IsAuthenticated true.
            ClaimsIdentity identity = new ClaimsIdentity(introspectedPrincipal.Claims, "Bearer");
            // The web user id is appended after the copied claims. If those already hold a
            // NameIdentifier, FindFirst on that type returns the copied one.
            identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, webUser.WebUserId.ToString()));

            ClaimsPrincipal principal = new ClaimsPrincipal(identity);

            // Both stores are replaced, so later code sees the new principal rather than the
            // introspected one.
            Thread.CurrentPrincipal = principal;
            if (HttpContext.Current != null)
            {
                HttpContext.Current.User = principal;
            }
        }

        private static void Challenge(HttpActionContext actionContext)
        {
            string host = actionContext.Request.RequestUri.DnsSafeHost;
            actionContext.Response = actionContext.Request.CreateResponse(HttpStatusCode.Unauthorized);
            // Same 401 as the Basic filter, except the WWW-Authenticate scheme is Bearer.
            actionContext.Response.Headers.Add("WWW-Authenticate", $"Bearer realm=\"{host}\"");
        }
    }
}
