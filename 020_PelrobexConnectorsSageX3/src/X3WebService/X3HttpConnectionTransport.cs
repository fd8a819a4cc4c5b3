/*
 * Sends each SOAP envelope as a UTF-8 HTTP POST to one fixed Sage X3 URL through an
 * HttpConnection. Every call reuses the same behaviour object, which the constructor builds, and
 * UseBasicAuthentication adds headers to it, so those headers reach only the calls made after it
 * runs. If the connection raises a webservice error that still carries a response body, Send
 * returns that body instead of throwing, and X3SoapReader then turns any SOAP Fault inside it into
 * an exception. Dispose closes the connection only when this instance was given ownership of it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Pelrobex.Data.Model.WebBehaviours;
using Pelrobex.Data.Transform.Webservices;
using Pelrobex.Resources;
using Pelrobex.Utils.Net;

namespace Pelrobex.Connectors.SageX3.X3WebService
{
	/**************************************************************************
 *  Implements IX3SoapTransport by POSTing each SOAP envelope to the Sage X3 
 *  endpoint through the shared HTTP connection.
 * ************************************************************************/

	internal class X3HttpConnectionTransport : IX3SoapTransport, IDisposable
	{
		/// <summary>
		/// Filled with the URL's host in the constructor: a URL whose host is erp01 gives the
		/// behaviour id SageX3_erp01.
		/// </summary>
		private const string BEHAVIOUR_ID_FMT = "SageX3_{0}";

		private const string CONTENT_TYPE = "text/xml; charset=utf-8";
		private const string ENCODING_METHOD = "utf-8";

		private const string HDR_SOAP_ACTION = "SOAPAction";
		private const string HDR_SOAP_ACTION_VALUE = "\"\"";
		private const string HDR_AUTHORIZATION = "Authorization";
		private const string HDR_USER_AGENT = "User-Agent";
		private const string HDR_USER_AGENT_VALUE = "Mozilla/4.0 (compatible; MSIE 6.0; MS Web Services Client Protocol 4.0.30319.42000)";
		private const string HDR_COOKIE = "Cookie";
		private const string HDR_COOKIE_VALUE = "BCSI-CS-2rtyueru7546356=1";
		private const string HDR_COOKIE2 = "Cookie2";
		private const string HDR_COOKIE2_VALUE = "$Version=1";

		private const string BASIC_PREFIX = "Basic ";

		private readonly HttpConnection _httpConnection;
		private readonly WebBehaviourDto _webBehaviour;
		private readonly string _url;
		private readonly string _transformId;
		private readonly int _timeoutMilliseconds;
		private readonly bool _ownsConnection;
		private bool _disposed;

		public X3HttpConnectionTransport(HttpConnection httpConnection, bool ownsConnection, string url, int timeoutSeconds, bool trace, string transformId)
		{
			_httpConnection = httpConnection;
			_ownsConnection = ownsConnection;
			_url = url;
			_transformId = transformId;
			_timeoutMilliseconds = timeoutSeconds * 1000;
			// new Uri(url) throws UriFormatException for a relative or malformed URL, so a bad URL
			// fails at construction rather than at the first Send.
			_webBehaviour = new WebBehaviourDto() {
				BehaviourId = String.Format(BEHAVIOUR_ID_FMT, new Uri(url).Host),
				AuthenticationType = HttpAuthenticationType.eNone,
				HttpThrottleType = HttpThrottle.eNone,
				PagingType = Paging.eNone,
				Trace = trace,
				Headers = new Dictionary<string, string>() {
					{ HDR_SOAP_ACTION, HDR_SOAP_ACTION_VALUE }
				}
			};
		}

		public void UseBasicAuthentication(string userId, string password)
		{
			// The user id and password are joined as user:password and Base64-encoded from UTF-8;
			// user A with password b gives Basic QTpi. The indexer replaces existing entries, so a
			// second call swaps the credentials instead of adding duplicate headers.
			_webBehaviour.Headers[HDR_AUTHORIZATION] = BASIC_PREFIX + Convert.ToBase64String(Encoding.UTF8.GetBytes(userId + ":" + password));
			_webBehaviour.Headers[HDR_USER_AGENT] = HDR_USER_AGENT_VALUE;
			_webBehaviour.Headers[HDR_COOKIE] = HDR_COOKIE_VALUE;
			_webBehaviour.Headers[HDR_COOKIE2] = HDR_COOKIE2_VALUE;
		}

		public string Send(string envelope)
		{
			try
			{
				IResponse<string> response = _httpConnection.Write(_url, _webBehaviour, HttpVerb.ePost, envelope, ENCODING_METHOD, CONTENT_TYPE, CONTENT_TYPE, null, _transformId);

				return response.Value;
			}
			catch (WebserviceException<string> ex)
			{
				// A non-empty error body is handed back as if it were a normal reply, so a fault
				// envelope inside it is reported by the reader with its own text. Only an empty or
				// missing body throws here, and the status shown is 0 when there was no response
				// at all.
				string body = ex.Response?.Value;

				if (String.IsNullOrEmpty(body))
					throw new SageX3TransactionException(String.Format(SageX3Rsrc.SOAP_REQUEST_FAILED, ex.Response == null ? 0 : (int)ex.Response.StatusCode, ex.Message), ex);

				return body;
			}
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			// The flag is set before the connection is disposed, so a repeated Dispose returns
			// early even if the first one threw.
			_disposed = true;

			if (_ownsConnection)
				_httpConnection.Dispose();
		}
	}
}
