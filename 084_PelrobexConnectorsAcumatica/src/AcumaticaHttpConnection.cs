/*
 * Wraps an HttpConnection with one web behaviour and one transform id so callers can send JSON GET
 * and PUT requests through it. Any failure from a request is rethrown as AcumaticaException, with
 * the original exception formatted into the message. Disposing logs the session out, but only
 * after at least one request was attempted, so a wrapper that was never used sends nothing on
 * dispose.
 */
using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform.Webservices;
using System;
using System.Collections.Generic;
using System.Text;
using Pelrobex.Resources;
using Pelrobex.Utils.Net;

namespace Pelrobex.Connectors.Acumatica
{
    public class AcumaticaHttpConnection : IDisposable
    {
        private readonly HttpConnection _htttpConnection;
        private readonly WebBehaviourDto _webbehaviourDto;
        private bool _disposed = false;
        private string _transformId = string.Empty;
        private bool _requestMade = false;

        public AcumaticaHttpConnection(HttpConnection htttpConnection, WebBehaviourDto webbehaviourDto, string transformId)
        {
            _htttpConnection = htttpConnection;
            _webbehaviourDto = webbehaviourDto;
            _transformId = transformId;
        }

        public IResponse<string> Get(string url)
        {
            try
            {
                // The flag is set before the call, so even a request that fails still leads to a
                // logout on dispose.
                _requestMade = true;
                return _htttpConnection.Get(url, _webbehaviourDto, Encoding.UTF8.WebName, "application/json",
                    "application/json", null, _transformId);
            }
            catch (Exception ex)
            {
                throw new AcumaticaException(string.Format(AcumaticaRsrc.LOOKUP_HTTP_GET_ERROR, ex));
            }
        }

        public IResponse<string> Put(string url)
        {
            try
            {
                _requestMade = true;
                // The body is always an empty JSON object, so this PUT carries no record data.
                return _htttpConnection.Write(url, _webbehaviourDto, HttpVerb.ePut, "{}", Encoding.UTF8.BodyName,
                    "application/json", "application/json", new Dictionary<string, string>(), _transformId);
            }
            catch (Exception ex)
            {
                throw new AcumaticaException(string.Format(AcumaticaRsrc.LOOKUP_HTTP_GET_ERROR, ex));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if(!_requestMade)
                return;
            if (!_disposed)
            {
                if (disposing)
                {
                    Logout(_htttpConnection, _webbehaviourDto, _transformId);
                    _disposed = true;
                }
            }
        }

        public static void Logout(HttpConnection htttpConnection, WebBehaviourDto webBehaviourDto, string transformId)
        {
            // Any failure while logging out is swallowed, so disposal does not throw from here.
            try
            {
                var logoutUrl = AcumaticaIOController.LogoutUrl(webBehaviourDto.BaseUrl);
                // This clears BaseUrl on the caller's own behaviour object, so that object should
                // not be used for further requests after logout.
                webBehaviourDto.BaseUrl = null; // the correct URL is in logoutUrl
                htttpConnection.Write(logoutUrl, webBehaviourDto, HttpVerb.eDelete, new byte[0], null, transformId);
            }
            catch (Exception)
            {
            }
        }
    }
}
