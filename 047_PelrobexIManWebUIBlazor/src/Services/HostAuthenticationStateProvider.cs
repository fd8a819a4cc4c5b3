/*
 * Supplies the Blazor authentication state by asking the host's "api/User" endpoint who is signed
 * in and turning the answer into a ClaimsPrincipal. GetAuthenticationStateAsync goes through
 * GetUser with caching on. GetUser reuses the stored principal for sixty seconds, then calls
 * FetchUser again and records when it checked. A failed request or an unauthenticated answer
 * becomes an anonymous principal. SignIn sends the browser to the login path with the return
 * address escaped into the query string.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using System.Security.Claims;
using System.Net.Http;
using System.Net.Http.Json;
using Pelrobex.IManWebUI.Blazor.Authorization;

namespace Pelrobex.IManWebUI.Blazor.Services
{
    public class HostAuthenticationStateProvider : AuthenticationStateProvider
    {
        /// <summary>
        /// For this long after a fetch, cached lookups return the stored principal without sending
        /// a request.
        /// </summary>
        static readonly TimeSpan _userCacheRefreshInterval = TimeSpan.FromSeconds(60);

        const string LogInPath = "login";
        const string LogOutPath = "logout";

        private readonly NavigationManager _navigation;
        private readonly HttpClient _client;
        private readonly ILogger<HostAuthenticationStateProvider> _logger;

        public HostAuthenticationStateProvider(NavigationManager navigation, HttpClient client, ILogger<HostAuthenticationStateProvider> logger)
        {
            _navigation = navigation;
            _client = client;
            _logger = logger;
        }

        /// <summary>
        /// Starting at the Unix epoch means the first cached lookup is always stale and triggers a
        /// fetch.
        /// </summary>
        private DateTimeOffset _userLastCheck = DateTimeOffset.FromUnixTimeSeconds(0);
        /// <summary>
        /// A ClaimsIdentity with no authentication type reports IsAuthenticated as false, so until
        /// the first fetch the user counts as signed out.
        /// </summary>
        private ClaimsPrincipal _cachedUser = new ClaimsPrincipal(new ClaimsIdentity());

        private async Task<ClaimsPrincipal> FetchUser()
        {
            UserInfo user = null;

            try
            {
                var options = new System.Text.Json.JsonSerializerOptions();
                options.Converters.Add(new UserInfoJsonConverter());

                user = await _client.GetFromJsonAsync<UserInfo>("api/User", options);
            }
            catch (Exception ex)
            {
                // The error is logged and treated as signed out rather than thrown to callers.
                _logger.LogError(ex, "Error fetching user info from API");
                return new ClaimsPrincipal(new ClaimsIdentity());
            }

            if (!user.IsAuthenticated)
            {
                return new ClaimsPrincipal(new ClaimsIdentity());
            }

            // Giving an authentication type marks the identity as authenticated. Using the
            // server's name and role claim types makes Identity.Name and IsInRole read the claims
            // the server named.
            var identity = new ClaimsIdentity(nameof(HostAuthenticationStateProvider), user.NameClaimType, user.RoleClaimType);

            foreach (var claim in user.Claims)
            {
                // Each claim type carries several values, and each value becomes its own claim.
                foreach (var value in claim.Value)
                {
                    if (claim.Type == user.RoleClaimType)
                    {
                        // Role values are split on spaces, so "admin  editor" yields two role
                        // claims, "admin" and "editor", with the empty entry dropped.
                        foreach (var splitRole in value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        {
                            identity.AddClaim(new Claim(claim.Type, splitRole));
                        }
                    }
                    else
                    {
                        identity.AddClaim(new Claim(claim.Type, value));
                    }
                }
            }

            return new ClaimsPrincipal(identity);
        }

        /// <summary>
        /// Starts sign-in at the proxy's login endpoint, which returns to the given (or the current) page
        /// </summary>
        public void SignIn(string customReturnUrl = null, bool forceLoad = true)
        {
            var returnUrl = customReturnUrl != null ? _navigation.ToAbsoluteUri(customReturnUrl).ToString() : _navigation.Uri;
            // The whole return address goes into one query value, so "?" and "=" are escaped as
            // %3F and %3D.
            var encodedReturnUrl = Uri.EscapeDataString(returnUrl);
            // Passing forceLoad as true makes a full page load, so the request reaches the
            // server's login endpoint instead of the client router.
            _navigation.NavigateTo($"{LogInPath}?returnUrl={encodedReturnUrl}", forceLoad);
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            var user = await GetUser(useCache: true);
            var state = new AuthenticationState(user);

            // The change event is raised on every read, including reads served from the cache.
            NotifyAuthenticationStateChanged(Task.FromResult(state));

            return state;
        }

        private async ValueTask<ClaimsPrincipal> GetUser(bool useCache = false)
        {
            var now = DateTimeOffset.Now;
            // The cache is used only when the caller asks for it and the entry is fresh. The
            // default of useCache false always fetches.
            if (useCache && now < _userLastCheck + _userCacheRefreshInterval)
            {
                return _cachedUser;
            }

            _cachedUser = await FetchUser();
            // The time stored is the time before the fetch, so the interval runs from when the
            // request started.
            _userLastCheck = now;

            return _cachedUser;
        }
    }
}
