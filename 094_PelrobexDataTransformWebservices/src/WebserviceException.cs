/*
 * Exception carrying the outcome of a failed web service call. It holds the WebExceptionStatus
 * and, when the server answered, the response typed for the caller as IResponse of W. It can be
 * built from a WebException, wrapping the HTTP response as text or bytes, or from explicit values.
 * It serializes both extra values alongside the base exception data.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// KnownType declares the concrete response types that may be stored in Response, for
    /// serializers that need them listed.
    /// </summary>
    [KnownType(typeof(StringResponse))]
    [KnownType(typeof(ByteResponse))]
    [Serializable]
    public class WebserviceException<W> : Exception, ISerializable, IWebserviceException
    {
        private const string SERIALIZE_STATUS_KEY = "serializestatus";
        private const string SERIALIZE_RESPONSE_KEY = "serializeresponsestatus";

        public WebserviceException(WebException ex) : base(ex.Message)
        {
            WebStatus = ex.Status;
            var response = ex.Response as HttpWebResponse;
            // A WebException without an HTTP response, such as a timeout, leaves Response null.
            if (response != null)
            {
                // When W is string the response becomes a UTF-8 StringResponse; any other W gets a
                // ByteResponse. The as cast leaves Response null if that wrapper does not
                // implement IResponse of W.
                if (typeof(W) == typeof(String))
                    Response = new StringResponse(response, System.Text.Encoding.UTF8) as IResponse<W>;
                else
                    Response = new ByteResponse(response) as IResponse<W>;
            }
        }

        public WebserviceException(String message, WebExceptionStatus status, IResponse<W> response) : base(message)
        {
            Response = response;
            WebStatus = status;
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="info">Info.</param>
        /// <param name="context">Context.</param>
        protected WebserviceException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the two values GetObjectData writes under the same keys, with the status
            // stored as its integer value.
            WebStatus = (WebExceptionStatus)info.GetInt32(SERIALIZE_STATUS_KEY);
            Response = (IResponse<W>)info.GetValue(SERIALIZE_RESPONSE_KEY, typeof(IResponse<W>));
        }

        public WebExceptionStatus WebStatus { get; }

        public IResponse<W> Response { get; }

        /// <summary>
        /// Null when there is no response.
        /// </summary>
        public HttpStatusCode? ResponseStatusCode => Response?.StatusCode;

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Let the base class do the serializing.
            // This is an Exception object, so we use the base class for 
            // all exceptions: Exception.GetObjectData.
            base.GetObjectData(info, context);

            info.AddValue(SERIALIZE_STATUS_KEY, (int)WebStatus);
            info.AddValue(SERIALIZE_RESPONSE_KEY, Response);
        }
    }
}
