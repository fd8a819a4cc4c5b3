/*
 * Handles an HTTP request by redirecting the client to an invoice image URL. A GET reads sysId and
 * invId from the request, passes them to ConcurClient.GetImageURL, and redirects to the result.
 * Any other method is rejected with 400. Every exception is written to the "conc.txt" trace.
 * Except for ThreadAbortException, it then becomes the response status: the code from an
 * HttpException, or 500 otherwise.
 */
using System;
using System.Linq;
using System.Web;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils;
using System.Collections.Specialized;

namespace Pelrobex.IManWebUI.HttpHandlers.Concur
{
    public class ConcurInvoiceImageHandler : IHttpHandler
    {
        /// <summary>
        /// Requests the processor.
        /// </summary>
        /// <param name="context">The context.</param>
        public void ProcessRequest(System.Web.HttpContext context)
        {
            try
            {
                LogProxy.WriteToTrace("conc.txt", "Enter");
                HttpRequest request = context.Request;
                HttpResponse response = context.Response;

                if (request.RequestType == "GET")
                {
                    string imageURL = GetImageURL(request);
                    // Response.Redirect ends the response by aborting the thread, which is why the
                    // catch below skips ThreadAbortException.
                    response.Redirect(imageURL);
                }
                else
                {
                    throw new HttpException(400, request.RequestType + " not supported");
                }
            }
            catch (Exception ex)
            {
                LogProxy.WriteToTrace("conc.txt", ex.ToString());
                // Setting a status after the redirect's thread abort would overwrite the 302, so
                // that case only gets logged.
                if (!(ex is System.Threading.ThreadAbortException))
                {
                    HttpException httpEx = ex as HttpException;
                    context.Response.StatusCode = httpEx != null ? httpEx.GetHttpCode() : 500;
                }
            }
        }

        public bool IsReusable
        {
            // Returning false makes ASP.NET create a new handler for each request.
            get { return false; }
        }

        /// <summary>
        /// Gets the url as text.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private string GetImageURL(HttpRequest request)
        {
            string imageURL = string.Empty;
            ConcurClient client = new ConcurClient();
            string[] parameters = GetParameters(request);
            // GetParameters fixes the order: index 0 is sysId and index 1 is invId.
            string systemId = parameters[0];
            string invoiceId = parameters[1];
            imageURL = client.GetImageURL(systemId, invoiceId);
            return imageURL;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        internal string[] GetParameters(HttpRequest request)
        {
            string[] parameters = { string.Empty, string.Empty };
            // Params merges the query string, form fields, cookies and server variables, so either
            // key may come from any of them.
            NameValueCollection urlParameters = request.Params;
            // The LINQ Contains check is case-sensitive and only tests that the key is present, so
            // "sysId=" with an empty value passes.
            if (!urlParameters.AllKeys.Contains("sysId"))
                throw new HttpException(400, "Error, the [sysId] parameter is required.");
            if (!urlParameters.AllKeys.Contains("invId"))
                throw new HttpException(400, "Error, the [invId] parameter is required.");
            // Get joins repeated keys with commas, so "?sysId=a&sysId=b" yields "a,b".
            string systemId = urlParameters.Get("sysId");
            string invoiceId = urlParameters.Get("invId");
            parameters[0] = systemId;
            parameters[1] = invoiceId;
            return parameters;
        }
    }
}
