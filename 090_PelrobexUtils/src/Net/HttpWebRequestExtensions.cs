// ------------------------------------------------------------------------------------------------
// <summary>
//   Defines the HttpWebRequestExtensions type.
// </summary>
// ------------------------------------------------------------------------------------------------
namespace Pelrobex.Utils.Net
{
    using System.IO;
    using System.Net;
    using System.Text;

    /// <summary>
    /// Defines <see cref="HttpWebRequestExtensions" />. These extensions will assist in dealing with <see cref="HttpWebRequest" /> and
    /// <see cref="HttpWebResponse" />. These help in dealing with other encoding of the contents such as JSON and XML.
    /// </summary>
    public static class HttpWebRequestExtensions
    {
        /// <summary>
        /// Defines the READ_BUFFER_SIZE.
        /// </summary>
        private const int READ_BUFFER_SIZE = 4096;

        /// <summary>
        /// The get response byte.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>A byte representation of the content.</returns>
        public static byte[] GetResponseByte(this WebRequest request)
        {
            // The response is disposed once the body is read. Errors from GetResponse, such as
            // WebException, reach the caller.
            using (WebResponse response = request.GetResponse())
            {
                return GetResponseByte(response);
            }
        }

        /// <summary>
        /// Gets the response data as byte[].
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns>The response as a byte array or null if no response body was found.</returns>
        public static byte[] GetResponseByte(this WebResponse response)
        {
            // The stream is disposed here, but the response itself is not. The caller still owns
            // it.
            using (Stream stream = response.GetResponseStream())
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The body is read in 4096-byte chunks until Read returns 0. A body of unknown
                    // length works, and an empty body gives a zero-length array.
                    byte[] read = new byte[READ_BUFFER_SIZE];
                    int len;
                    while ((len = stream.Read(read, 0, read.Length)) > 0)
                    {
                        ms.Write(read, 0, len);
                    }

                    return ms.ToArray();
                }
            }
        }

        /// <summary>
        /// Gets the response data as a string.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="encoding">The encoding method to use.</param>
        /// <returns>The response body</returns>
        public static string GetResponseString(this WebResponse response, Encoding encoding)
        {
            // The StreamReader uses this encoding unless the bytes start with a byte-order mark,
            // which takes priority.
            using (MemoryStream stream = new MemoryStream(GetResponseByte(response)))
            {
                using (StreamReader sr = new StreamReader(stream, encoding))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Gets the response as a string processed as UTF8.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>The contents of the response.</returns>
        public static string GetResponseString(this WebRequest request)
        {
            // UTF-8 is the default, whatever charset the response declares.
            return GetResponseString(request, Encoding.UTF8);
        }

        /// <summary>
        /// Gets the response as string.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="encoding">The encoding.</param>
        /// <returns>Returns the HTML response from the given request and processed with the encoding passed in.</returns>
        public static string GetResponseString(this WebRequest request, Encoding encoding)
        {
            using (MemoryStream stream = new MemoryStream(GetResponseByte(request)))
            {
                using (StreamReader sr = new StreamReader(stream, encoding))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Writes the content to request.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="data">The data.</param>
        public static void WriteContentToRequest(this HttpWebRequest request, byte[] data)
        {
            // ContentLength has to be set before GetRequestStream. After that it can no longer be
            // changed.
            request.AllowWriteStreamBuffering = true;
            // The length must equal the number of bytes written. A null array throws here, before
            // any stream is opened.
            request.ContentLength = data.Length;

            using (var dataStream = request.GetRequestStream())
            {
                // Disposing the request stream completes the body. The response can be read only
                // after that.
                dataStream.Write(data, 0, data.Length);
                dataStream.Flush();
            }
        }
    }
}
