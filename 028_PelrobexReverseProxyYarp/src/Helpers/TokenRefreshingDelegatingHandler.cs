using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using OpenIddict.Client;
using static OpenIddict.Client.AspNetCore.OpenIddictClientAspNetCoreConstants;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// Attaches the signed-in user's access token to a proxied request, first refreshing it
/// with the refresh token when it has expired
/// </summary>
internal sealed class TokenRefreshingDelegatingHandler : DelegatingHandler
{
    // The request transform in Program sets these options under the cookie's token names.
    private static readonly HttpRequestOptionsKey< String? > AccessTokenKey           = new( Tokens.BackchannelAccessToken );
    private static readonly HttpRequestOptionsKey< String? > AccessTokenExpirationKey = new( Tokens.BackchannelAccessTokenExpirationDate );
    private static readonly HttpRequestOptionsKey< String? > RefreshTokenKey          = new( Tokens.RefreshToken );

    private readonly OpenIddictClientService                     _service;
    private readonly ILogger< TokenRefreshingDelegatingHandler > _logger;

    /// <summary>
    /// Constructs a new instance
    /// </summary>
    public TokenRefreshingDelegatingHandler( OpenIddictClientService service, HttpMessageHandler innerHandler, ILogger< TokenRefreshingDelegatingHandler > logger )
        : base( innerHandler )
    {
        _service = service ?? throw new ArgumentNullException( nameof( service ) );
        _logger  = logger  ?? throw new ArgumentNullException( nameof( logger ) );
    }

    /// <summary>
    /// Sends the request with a bearer token; a response sent with a refreshed token is a
    /// <see cref="TokenRefreshingHttpResponseMessage"/> carrying the new tokens
    /// </summary>
    protected override async Task< HttpResponseMessage > SendAsync( HttpRequestMessage request, CancellationToken cancellationToken )
    {
        // An anonymous request has no token and is forwarded as it came.
        if ( !request.Options.TryGetValue( AccessTokenKey, out String? accessToken ) || String.IsNullOrEmpty( accessToken ) )
        {
            return await base.SendAsync( request, cancellationToken );
        }

        request.Options.TryGetValue( AccessTokenExpirationKey, out String? expirationDate );
        request.Options.TryGetValue( RefreshTokenKey, out String? refreshToken );

        OpenIddictClientModels.RefreshTokenAuthenticationResult? refreshed = null;

        if ( IsExpired( expirationDate ) && !String.IsNullOrEmpty( refreshToken ) )
        {
            try
            {
                refreshed = await _service.AuthenticateWithRefreshTokenAsync( new OpenIddictClientModels.RefreshTokenAuthenticationRequest
                {
                    RefreshToken      = refreshToken,
                    CancellationToken = cancellationToken
                } );

                accessToken = refreshed.AccessToken;
            }
            catch ( Exception ex ) when ( ex is not OperationCanceledException )
            {
                // The expired token is sent on; the backend answers 401 and the UI signs in again.
                _logger.LogWarning( ex, "The access token of {Path} could not be refreshed.", request.RequestUri?.AbsolutePath );
            }
        }

        request.Headers.Authorization = new AuthenticationHeaderValue( "Bearer", accessToken );

        HttpResponseMessage response = await base.SendAsync( request, cancellationToken );

        return refreshed is null ? response : new TokenRefreshingHttpResponseMessage( refreshed, response );
    }

    /// <summary>
    /// A missing or unreadable expiration date leaves the token as it is
    /// </summary>
    private static Boolean IsExpired( String? expirationDate )
        => DateTimeOffset.TryParse( expirationDate, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out DateTimeOffset expiresAt )
           && expiresAt <= DateTimeOffset.UtcNow;
}
