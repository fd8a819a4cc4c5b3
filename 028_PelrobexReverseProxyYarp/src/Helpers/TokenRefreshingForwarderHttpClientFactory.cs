using System;
using System.Net.Http;
using Microsoft.Extensions.Logging;
using OpenIddict.Client;
using Yarp.ReverseProxy.Forwarder;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// HttpClient factory that adds automatic OpenIddict token refresh
/// to all outbound requests from the YARP reverse proxy.
/// </summary>
internal sealed class TokenRefreshingForwarderHttpClientFactory : ForwarderHttpClientFactory
{
    private readonly OpenIddictClientService _service;
    private readonly ILoggerFactory           _loggerFactory;

    /// <summary>
    /// Constructs a new instance
    /// </summary>
    public TokenRefreshingForwarderHttpClientFactory( OpenIddictClientService service, ILoggerFactory loggerFactory ) 
    {
        _service       = service       ?? throw new ArgumentNullException( nameof( service ) );
        _loggerFactory = loggerFactory ?? throw new ArgumentNullException( nameof( loggerFactory ) );
    }

    /// <summary>
    /// Wraps the actual HTTP handler when the factory 
    /// has been asked to create one
    /// </summary>
    /// <returns>wrapped handler</returns>
    protected override HttpMessageHandler WrapHandler( ForwarderHttpClientContext context, HttpMessageHandler handler ) 
    {
        ArgumentNullException.ThrowIfNull( context );
        ArgumentNullException.ThrowIfNull( handler );
        
        // Cluster IDs are compared case-insensitively. Only these two clusters get the raw
        // handler, so their calls never refresh tokens; a renamed cluster falls through and gets
        // wrapped.
        if ( String.Equals( context.ClusterId, "blazorui-cluster", StringComparison.OrdinalIgnoreCase ) ||
             String.Equals( context.ClusterId, "whatsNew-cluster", StringComparison.OrdinalIgnoreCase ) )
        {
            // Do not wrap our anonymous endpoints
            
            return handler;
        }
   
        // Every other cluster's outbound calls pass through the refreshing handler, which gets the
        // same OpenIddict client service and its own logger.
        ILogger< TokenRefreshingDelegatingHandler > logger = _loggerFactory.CreateLogger< TokenRefreshingDelegatingHandler >();
        return new TokenRefreshingDelegatingHandler( _service, handler, logger );
    }
}
