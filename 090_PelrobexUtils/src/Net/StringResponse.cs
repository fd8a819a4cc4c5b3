/*
 * Captures a finished HTTP response as plain data: headers, cookies, status code, and the body
 * read as a string with the given encoding. Everything is taken in the constructor, so the object
 * stays usable after the caller closes the response.
 */
using System;
using System.Net;
using System.Text;

namespace Pelrobex.Utils.Net
{
    [Serializable]
    public class StringResponse : IResponse<string>
    {
        public StringResponse(HttpWebResponse response, Encoding encoding)
        {
            response.CheckArgumentNotNull("response");
            encoding.CheckArgumentNotNull("encoding");


            Headers = response.Headers;
            CookieCollection = response.Cookies;
            StatusCode = response.StatusCode;

            Value = response.GetResponseString(encoding); ;

        }

        public WebHeaderCollection Headers { get; private set; }
        public CookieCollection CookieCollection { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public string Value { get; private set; }
            







    }


}
