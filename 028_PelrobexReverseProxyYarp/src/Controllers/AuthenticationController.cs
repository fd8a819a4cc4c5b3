using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using OpenIddict.Client.AspNetCore;
using static OpenIddict.Client.AspNetCore.OpenIddictClientAspNetCoreConstants;

namespace Pelrobex.ReverseProxy.Yarp;

/// <summary>
/// Signs users in and out of the cookie session through the authorization server (OpenIddict client),
/// and tells the Blazor UI who is signed in
/// </summary>
public class AuthenticationController : Controller
{
    /// <summary>
    /// Starts sign-in at the authorization server; the cookie handler sends unauthenticated users here
    /// </summary>
    [HttpGet( "~/login" )]
    public IActionResult LogIn( string returnUrl )
    {
        var properties = new AuthenticationProperties { RedirectUri = LocalUrlOrRoot( returnUrl ) };

        return Challenge( properties, OpenIddictClientAspNetCoreDefaults.AuthenticationScheme );
    }

    /// <summary>
    /// Ends the cookie session, then the session at the authorization server
    /// </summary>
    [HttpPost( "~/logout" ), ValidateAntiForgeryToken]
    public async Task<IActionResult> LogOut( string returnUrl )
    {
        var result = await HttpContext.AuthenticateAsync( CookieAuthenticationDefaults.AuthenticationScheme );

        await HttpContext.SignOutAsync( CookieAuthenticationDefaults.AuthenticationScheme );

        if ( result is not { Succeeded: true } )
        {
            return Redirect( LocalUrlOrRoot( returnUrl ) );
        }

        var properties = new AuthenticationProperties( new Dictionary<string, string>
        {
            [ Properties.IdentityTokenHint ] = result.Properties.GetTokenValue( Tokens.BackchannelIdentityToken )
        } )
        {
            RedirectUri = LocalUrlOrRoot( returnUrl )
        };

        return SignOut( properties, OpenIddictClientAspNetCoreDefaults.AuthenticationScheme );
    }

    /// <summary>
    /// The redirection endpoint (registration RedirectUri "callback/login/local"): turns the authorization
    /// server's answer into the cookie session, keeping the tokens the proxy forwards and refreshes
    /// </summary>
    [HttpGet( "~/callback/login/{provider}" ), HttpPost( "~/callback/login/{provider}" ), IgnoreAntiforgeryToken]
    public async Task<IActionResult> LogInCallback()
    {
        var result = await HttpContext.AuthenticateAsync( OpenIddictClientAspNetCoreDefaults.AuthenticationScheme );

        // A refused or failed sign-in ends as a bare 403, which the status code pages hand to /OpenIdDictError.
        if ( result.Principal is not ClaimsPrincipal { Identity.IsAuthenticated: true } )
        {
            return StatusCode( StatusCodes.Status403Forbidden );
        }

        var identity = new ClaimsIdentity( result.Principal.Claims,
                                           CookieAuthenticationDefaults.AuthenticationScheme,
                                           OpenIddictConstants.Claims.Name,
                                           OpenIddictConstants.Claims.Role );

        var properties = new AuthenticationProperties( result.Properties.Items )
        {
            RedirectUri = result.Properties.RedirectUri ?? "/"
        };

        properties.StoreTokens( result.Properties.GetTokens().Where( token => token.Name is Tokens.BackchannelAccessToken
                                                                                      or Tokens.BackchannelAccessTokenExpirationDate
                                                                                      or Tokens.BackchannelIdentityToken
                                                                                      or Tokens.RefreshToken ) );

        return SignIn( new ClaimsPrincipal( identity ), properties, CookieAuthenticationDefaults.AuthenticationScheme );
    }

    /// <summary>
    /// The post-logout redirection endpoint (registration PostLogoutRedirectUri "callback/logout/local")
    /// </summary>
    [HttpGet( "~/callback/logout/{provider}" ), HttpPost( "~/callback/logout/{provider}" ), IgnoreAntiforgeryToken]
    public async Task<IActionResult> LogOutCallback()
    {
        var result = await HttpContext.AuthenticateAsync( OpenIddictClientAspNetCoreDefaults.AuthenticationScheme );

        return Redirect( LocalUrlOrRoot( result.Properties?.RedirectUri ) );
    }

    /// <summary>
    /// The signed-in user for the Blazor UI (HostAuthenticationStateProvider reads "api/User"): claims of
    /// one type are grouped, their values in a list
    /// </summary>
    [HttpGet( "~/api/User" )]
    [ResponseCache( Duration = 0, Location = ResponseCacheLocation.None, NoStore = true )]
    public IActionResult CurrentUser()
    {
        if ( User.Identity is not ClaimsIdentity { IsAuthenticated: true } identity )
        {
            return Ok( new { IsAuthenticated = false } );
        }

        return Ok( new
        {
            IsAuthenticated = true,
            identity.NameClaimType,
            identity.RoleClaimType,
            Claims = identity.Claims.GroupBy( claim => claim.Type )
                                    .Select( group => new { Type = group.Key, Value = group.Select( claim => claim.Value ).ToList() } )
        } );
    }

    private string LocalUrlOrRoot( string url ) => Url.IsLocalUrl( url ) ? url : "/";
}
