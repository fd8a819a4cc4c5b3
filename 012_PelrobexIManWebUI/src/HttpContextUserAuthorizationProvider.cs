using System;
using Pelrobex.InternalServices.Client;
using System.Web;

namespace Pelrobex.IManWebUI
{
  public class HttpContextUserAuthorizationProvider : IClientAuthenticationHeaderProvider
  {
    private const string AUTHORIZATION_HEADER = "Authorization";
    private const string BEARER_PREFIX = "Bearer ";
    // The request the provider was made in: Global's GetConnector sends the metadata call through AsyncHelpers.RunSync,
    // whose pool thread has no HttpContext.Current.
    private readonly HttpContext _context = HttpContext.Current;

    public string AuthorizationHeader { 
      get
      {
        // Every occurrence of "Bearer " is stripped, not only a leading one; this is null when the
        // header is absent.
        return (HttpContext.Current ?? _context).Request?.Headers[AUTHORIZATION_HEADER]?.Replace(BEARER_PREFIX, string.Empty);
      }
    }
  }

}
