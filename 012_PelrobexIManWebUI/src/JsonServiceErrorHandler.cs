/*
 * Turns any exception from a WCF service operation into a JSON reply with HTTP status 400.
 * ProvideFault builds the reply body from an ErrorMessage, and HandleError marks the error as
 * handled.
 */
using System;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Web;
using System.Net;

namespace Pelrobex.IManWebUI
{
    public class JsonServiceErrorHandler : IErrorHandler
    {

        [DataContract]
        public class ErrorMessage
        {
            public ErrorMessage(Exception error)
            {
                Message = error.Message;
                // Only the short type name is kept, e.g. "ArgumentException" rather than
                // "System.ArgumentException".
                Exception = error.GetType().Name;
            }
            [DataMember(Name = "stacktrace")]
            public String StackTrace { get; set; }
            [DataMember(Name = "message")]
            public String Message { get; set; }
            [DataMember(Name = "exception-name")]
            public String Exception { get; set; }

        }

        public bool HandleError(Exception error)
        {
            // Returning true tells the dispatcher the error is handled, so it does not abort the
            // session or instance context.
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            fault = Message.CreateMessage(version, string.Empty, new ErrorMessage(error), new DataContractJsonSerializer(typeof(ErrorMessage)));
            // Without this property the web encoder would not write the body as JSON.
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            HttpResponseMessageProperty httpRMP = new HttpResponseMessageProperty();
            httpRMP.StatusCode = HttpStatusCode.BadRequest;
            httpRMP.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            httpRMP.Headers["jsonerror"] = "true";
            fault.Properties.Add(HttpResponseMessageProperty.Name, httpRMP);

            // This needs HttpContext.Current, so the service must run inside an ASP.NET request.
            // It keeps IIS from replacing the 400 body with its own error page.
            HttpContext.Current.Response.TrySkipIisCustomErrors = true;
        }
    }
}
