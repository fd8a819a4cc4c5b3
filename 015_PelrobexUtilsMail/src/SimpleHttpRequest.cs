/*
 * Static helpers that POST a string body encoded as UTF-8 and return the response. Each
 * WebException becomes an EmailServiceHttpException, so callers such as ProxiedSmtpServer catch
 * one mail-specific type.
 */
using Pelrobex.Resources;
using Pelrobex.Services.MailSend.Model;
using Pelrobex.Utils.Net;
using Newtonsoft.Json;
using System.Net;
using System.Text;

namespace Pelrobex.Utils.Mail
{
    public class SimpleHttpRequest
    {
        private const string URL_FORM_ENCODED_HEADER = "application/x-www-form-urlencoded";

        public static IResponse<string> ExecutePostUrlEncodedRequest(string url, string body)
        {
            var httpRequest = new ResettableStringHttpRequest(url, Encoding.UTF8.WebName)
            {
                Method = "POST",
                ContentType = URL_FORM_ENCODED_HEADER
            };
            httpRequest.WriteContentToRequest(body);

            return ExecuteHttpRequest(httpRequest);
        }

        /// <summary>
        /// Unlike the form-encoded variant, this sets no content type.
        /// </summary>
        public static IResponse<string> ExecutePostRequest(string url, string body)
        {
            var httpRequest = new ResettableStringHttpRequest(url, Encoding.UTF8.WebName)
            {
                Method = "POST"
            };
            httpRequest.WriteContentToRequest(body);

            return ExecuteHttpRequest(httpRequest);
        }

		private static IResponse<string> ExecuteHttpRequest(ResettableStringHttpRequest request)
		{
			try
			{
				// Only WebException is wrapped; other exceptions pass through unchanged.
				return request.GetResponse();
			}
            catch (WebException ex)
            {
                throw new EmailServiceHttpException(ex);
            }
        }
    }
}
