/*
 * Pass-through throttle handler used for HttpThrottle.eNone. It ignores its settings, rejects a
 * null request and hands the request straight to the next handler.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class ThrottleNone : IThrottleHandler
    {
        public void Initialise(string serializedSettings)
        {
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            ExceptionExtensions.Check<ArgumentException>(request != null, "request is null");

            return NextHandler.OnRequest(request, transformId);

        }
    }
}
