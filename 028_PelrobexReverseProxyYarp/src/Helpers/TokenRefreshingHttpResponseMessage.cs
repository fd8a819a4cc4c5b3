using System;
using System.Collections.Generic;
using System.Net.Http;
using OpenIddict.Client;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// HTTP response message that exposes the
/// refreshed authentication result
/// </summary>
internal sealed class TokenRefreshingHttpResponseMessage : HttpResponseMessage 
{
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="result">result of the authentication refreshing</param>
    /// <param name="response">response</param>
    /// <exception cref="ArgumentNullException">response is null</exception>
    /// <exception cref="ArgumentNullException">result is nul</exception>    
    public TokenRefreshingHttpResponseMessage( OpenIddictClientModels.RefreshTokenAuthenticationResult result, HttpResponseMessage response )
    {
        ArgumentNullException.ThrowIfNull( response );
        ArgumentNullException.ThrowIfNull( result );
        
        // Content is the same instance as the original's, so disposing either message disposes the
        // shared body.
        RefreshTokenAuthenticationResult = result;
        Content                          = response.Content;
        // Only status, version, body and response headers are taken over; ReasonPhrase,
        // RequestMessage and trailing headers keep their defaults.
        StatusCode                       = response.StatusCode;
        Version                          = response.Version;

        foreach ( KeyValuePair< String, IEnumerable< String > > header in response.Headers )
        {
            // Content headers need no copy here because they travel with the shared Content.
            Headers.Add( header.Key, header.Value );
        }
    }

    /// <summary>
    /// Contains information expressing 
    /// whether the OpenIddict client can resume 
    /// its interaction with the remote host
    /// </summary>
    public OpenIddictClientModels.RefreshTokenAuthenticationResult RefreshTokenAuthenticationResult { get; }
}
