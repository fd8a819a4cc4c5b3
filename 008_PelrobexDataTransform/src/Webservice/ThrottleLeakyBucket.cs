/*
 * Request handler that retries when the server answers with the configured rate-limit status and
 * spaces requests through an ExecutionThrottle. The throttle starts disabled and is switched on
 * only after the first rate-limit reply. It stays on until Initialise runs after 30 seconds
 * without a request. Each rejected attempt resets the request and counts toward a limit of five,
 * after which TooManyRequestsException is thrown. Initialise must run before OnRequest, since the
 * throttle and settings are created there.
 */
using System;
using System.Web;
using System.Xml.Schema;
using Pelrobex.Jobdata.Entities;
using Pelrobex.Utils;
using Pelrobex.Utils.Collections;
using Pelrobex.Utils.Exceptions;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.File;
using Pelrobex.Utils.Http;

using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservice
{
    internal class ThrottleLeakyBucket : IThrottleHandler, IDisposable
    {
        /// <summary>
        /// Five matching error replies in one call end the retries.
        /// </summary>
        private const int BUCKET_OVERFLOW_ATTEMPT_RETRIES = 5;
        private const int BUCKET_SIZE = 1;
        private const int RESET_TIME_MS = 30000;
        
        private ThrottleLeakyBucketSettings _settings;
        private ExecutionThrottle _throttle;
        private int _msWait;
        /// <summary>
        /// Stamped at the start of every request and read by Initialise to detect 30 seconds of
        /// idleness.
        /// </summary>
        private DateTime _lastExecution;
        
        public void Initialise(string serializedSettings)
        {
            // This check runs before the settings comparison, so even with unchanged settings an
            // idle throttle is switched back off.
            if(_throttle != null && _lastExecution.AddMilliseconds(RESET_TIME_MS) < DateTime.Now)
            {
                _throttle.Enable = false;
            }

            var settings = JSONConverter.DeserializeObject<ThrottleLeakyBucketSettings>(serializedSettings);
            ExceptionExtensions.Check<ArgumentException>(settings != null,
                TransformRsrc.WS_THROTTLE_SETTINGS_INVALID);

            // Equal settings keep the existing throttle and its current Enable state.
            if (_settings != null && _settings.AreEqual(settings))
            {
                return;
            }
            if (_throttle != null)
            {
                _throttle.Dispose();
                _throttle = null;
            }
            _settings = settings;
            // Integer division: 4 requests per second gives 250 ms, 3 gives 333 ms, more than 1000
            // gives 0, and 0 throws DivideByZeroException.
            _msWait = 1000 / _settings.RequestsPerSecond;
            _throttle = new ExecutionThrottle(BUCKET_SIZE, _msWait);
            _throttle.Enable = false;
        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request)
        {
            ExceptionExtensions.Check<ArgumentException>(request != null, "request is null");
            return ProcessRequest(request);
        }

        /// <summary>
        /// Success breaks out with the response. A WebserviceException whose status code equals
        /// HttpCode counts as one attempt and loops. Any other exception is rethrown at once. Five
        /// matching errors leave count at 5, which triggers TooManyRequestsException.
        /// </summary>
        private IResponse<W> ProcessRequest<R, W>(ResettableHttpRequest<R, W> request)
        {
            _lastExecution = DateTime.Now;
            var count = 0;
            IResponse<W> response = null;
            do
            {
                try
                {
                    _throttle.RegisterAction();
                    response = NextHandler.OnRequest(request);
                }
                catch (WebserviceException<W> ex)
                {
                    if (ex.Response != null && (int) ex.Response.StatusCode == _settings.HttpCode)
                    {
                        // The request is reset so it can be sent again on the next pass.
                        request.Reset();
                        _throttle.Enable = true;
                        // Once enabled, the throttle is registered with here and again at the top
                        // of the loop before the retry is sent.
                        _throttle.RegisterAction();
                        count++;
                        // In a do-while loop, continue jumps to the count test.
                        continue;
                    }
                    throw;
                }
                break;
            }
            while (count < BUCKET_OVERFLOW_ATTEMPT_RETRIES);
            if (count == BUCKET_OVERFLOW_ATTEMPT_RETRIES)
            {
                throw new TooManyRequestsException(string.Format(TransformRsrc.WS_THROTTLE_TOO_MANY_REQUEST, request.RequestUri));
            }
            return response;
        }

        #region IDisposable Pattern
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Only the managed path disposes the throttle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _throttle.Dispose();
                _throttle = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, so it releases nothing.
        /// </summary>
        ~ThrottleLeakyBucket()
        {
            Dispose(false);
        }
        #endregion
    }

   
}
