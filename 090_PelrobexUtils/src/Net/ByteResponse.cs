// ------------------------------------------------------------------------------------------------
// <summary>
//   Defines the ByteResponse type.
// </summary>
// ------------------------------------------------------------------------------------------------
namespace Pelrobex.Utils.Net
{
    using System.Net;

    /// <summary>
    ///   Defines the <see cref="ByteResponse"/> class. This contains all the information that will be returned from an <see cref="HttpWebRequest" />.
    /// </summary>
    [System.Serializable]
    public class ByteResponse : IResponse<byte[]>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ByteResponse"/> class.
        /// </summary>
        /// <param name="response">The HTTP response which contains the calls details.</param>
        public ByteResponse(HttpWebResponse response)
        {
            // A null response fails here, before any property is read.
            response.CheckArgumentNotNull("response");

            // Headers, cookies and status are copied before the body is consumed.
            this.Headers = response.Headers;
            this.CookieCollection = response.Cookies;
            this.StatusCode = response.StatusCode;

            // Get the body of the response.
            this.Value = response.GetResponseByte();
        }

        /// <summary>
        ///   Gets the response headers.
        /// </summary>
        public WebHeaderCollection Headers { get; private set; }

        /// <summary>
        ///   Gets the response cookies.
        /// </summary>
        public CookieCollection CookieCollection { get; private set; }

        /// <summary>
        ///   Gets the status code of the HTTP Response.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        ///   Gets the response body
        /// </summary>
        public byte[] Value { get; private set;  }
    }
}
