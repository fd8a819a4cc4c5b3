/*
 * Adds HTTP basic authentication headers to a request as one link in a handler chain, then passes
 * the request to NextHandler. The credentials are either an entity passed in directly or, when an
 * id was given, a BasicHttpAuthEntity reloaded from storage on every request. The Authorization
 * header value is encoded through HttpBasicAuthCredentialSerializer, and every other header is
 * copied as stored.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.OM;

namespace Pelrobex.Data.Transform
{
  public class HttpBasicAuthentication : IHttpAuthorisation
  {
    public const string AuthenticationHeader = "Authorization";
    private string _authenticationId;
    private BasicHttpAuthEntity _authEntity;

    public void Initialise(string authenticationId)
    {
      _authenticationId = authenticationId;
    }

    /// <summary>
    /// Throws ArgumentException when the object is not a BasicHttpAuthEntity.
    /// </summary>
    public void Initialise(object authorisationObject)
    {
      ExceptionExtensions.Check<ArgumentException>(authorisationObject is BasicHttpAuthEntity, TransformRsrc.BASIC_AUTH_NOT_BAS_HTTP_AUTH_OBJECT);
      _authEntity = authorisationObject as BasicHttpAuthEntity;
    }

    public bool IsCurrentAuthVersion 
    { 
      get 
      {
        // Reports current when there is nothing to compare; otherwise compares the held version
        // with a freshly loaded one.
        if (_authEntity == null || string.IsNullOrEmpty(_authenticationId)) return true;
        return StreamUtil.AreEqual(_authEntity.Version, GetAuthorisation(_authenticationId).Version);
      }
    }

    public IHttpExecuteHandler NextHandler { get; set; }

    public IResponse<W> OnRequest<R,W>(ResettableHttpRequest<R, W> request)
    {
      // Needs an id or an entity. When an id is set, the reloaded entity replaces any entity
      // passed in earlier.
      ExceptionExtensions.Check<HttpBasicAuthenticationException>(! string.IsNullOrEmpty(_authenticationId) || _authEntity != null, TransformRsrc.BASIC_AUTH_NO_AUTHENTICATION);
      if (! string.IsNullOrEmpty(_authenticationId))
      {
        var basicAuthCred = GetAuthorisation(_authenticationId);
        _authEntity = basicAuthCred;
      }
      SetHeaders(request, _authEntity);
      // NextHandler must have been set before the request arrives.
      return NextHandler.OnRequest(request);
    }

    public static void Authenticate<R,W>(BasicHttpAuthEntity authorisationSettings, ResettableHttpRequest<R,W> request)
    {
      SetHeaders(request, authorisationSettings);
    }

    private static void SetHeaders<R,W>(ResettableHttpRequest<R,W> request, BasicHttpAuthEntity authSettings)
    {
      foreach(var key in authSettings.Headers.Keys)
      {
        // Only the header named exactly "Authorization" is encoded; the comparison is
        // case-sensitive.
        if (key == AuthenticationHeader)
        {
          request.SetHeader(key, new HttpBasicAuthCredentialSerializer(authSettings.Headers[key]).EncodedToken);
        }
        else
        {
          request.SetHeader(key, authSettings.Headers[key]);
        }
      }
    }

    private BasicHttpAuthEntity GetAuthorisation(string authenticationId)
    {
      return HibernateQuery.Retrieve<BasicHttpAuthEntity>(SessionBuilderFactory.CurrentBuilder, authenticationId, true);
    }

    private static string DecryptValue(string encryptedValue, string basicAuthField)
    {
      var decryptedValue = Encryption.DecryptString(encryptedValue, string.Empty);
      ExceptionExtensions.Check<HttpBasicAuthenticationException>(decryptedValue != null, TransformRsrc.BASIC_AUTH_ENCRYPTED_VALUE_ERROR, new object[] { basicAuthField });
      return decryptedValue;
    }
  }
}
