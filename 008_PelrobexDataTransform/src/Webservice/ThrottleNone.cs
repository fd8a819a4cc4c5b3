/*
 * Pass-through throttle that ignores its settings and forwards each non-null request straight to
 * the next handler without delay or retry.
 */
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservice
{
    internal class ThrottleNone : IThrottleHandler
    {
        public void Initialise(string serializedSettings)
        {
            
        }
        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
        {
            ExceptionExtensions.Check<System.ArgumentException>(request != null, "request is null");

            return NextHandler.OnRequest(request);
        }

    }
}
