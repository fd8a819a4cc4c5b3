using System;
using System.Net;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.EntityPersistence.Services
{
	/// <summary>
	/// Thrown by HttpListenerPartnerClient. StatusCode is null for network failures and set for
	/// protocol failures.
	/// </summary>
	[Serializable]
	public class HttpListenerPartnerClientException : Exception
	{
		public HttpListenerPartnerClientException(string message, HttpStatusCode? statusCode = null)
			: base(message)
		{
			StatusCode = statusCode;
		}

		public HttpListenerPartnerClientException(string message, Exception inner, HttpStatusCode? statusCode = null)
			: base(message, inner)
		{
			StatusCode = statusCode;
		}

		/// <summary>
		/// The serialization constructor does not restore StatusCode, so it is null after
		/// deserialization.
		/// </summary>
		protected HttpListenerPartnerClientException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// HTTP status code from the Authorisation service when the failure was protocol-level
		/// (for example 403 Forbidden when the caller lacks admin permission); null for transport
		/// errors where no HTTP response was produced.
		/// </summary>
		public HttpStatusCode? StatusCode { get; }
	}
}
