using Microsoft.AspNetCore;
using Microsoft.AspNetCore.Mvc;
using OpenIddict.Abstractions;
using OpenIddict.Client.AspNetCore;
using Pelrobex.Authorization.OpenIdDict.Utils;

namespace Pelrobex.ReverseProxy.Yarp.Controllers;

/// <summary>
/// Implements the error logic of the OpenIdDict client
/// </summary>
/// <remarks>
/// Constructor
/// </remarks>
/// <param name="serviceUrlBuilder">A service returning the main service url</param>
public class OpenIdDictErrorController( ServiceUrlBuilder serviceUrlBuilder ) : Controller
{
    private readonly ServiceUrlBuilder _serviceUrlBuilder = serviceUrlBuilder;

    /// <summary>
    /// Respond to an incoming error from OpenIdDict
    /// </summary>
    /// <returns>An appropriate response</returns>
    [Route( "~/OpenIdDictError" )]
    [ResponseCache( Duration = 0, Location = ResponseCacheLocation.None, NoStore = true )]
    public IActionResult OpenIdDictError() 
    {
        OpenIddictResponse? response = HttpContext.GetOpenIddictClientResponse();

        if ( response != null )
        {
            // Any OpenIddict response, whatever its error, ends the session at the authorization
            // server without confirmation. AuthorizationServiceUrl must end with a slash, since
            // the path is appended directly.
            return Redirect( _serviceUrlBuilder.AuthorizationServiceUrl + "connect/logout?skipConfirmation=true" );
        }

        // Without an OpenIddict response, such as a direct visit, an empty 200 is returned.
        return Ok(); 
    }
}
