/*
 * Throttles requests for one behaviour once the service signals it is overloaded. The JSON
 * settings give a requests-per-second rate and the HTTP status code that means too many requests.
 * The rate sets the interval handed to an ExecutionThrottle, which starts disabled. Every attempt
 * registers with the throttle. When a call fails with the configured status, the request is reset,
 * the throttle is enabled and the call is retried, up to 60 times before TooManyRequestsException.
 * ThrottleFactory calls Initialise on each lookup, which applies changed settings and disables the
 * throttle after 30 seconds without requests.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Xml;

namespace Pelrobex.Data.Transform.Webservices
{
    internal class ThrottleLeakyBucket : IThrottleHandler, IDisposable
    {
        private const Int32 BUCKET_OVERFLOW_ATTEMPT_RETRIES = 60;
        private const Int32 BUCKET_SIZE = 1;
        private const Int32 RESET_TIME_MS = 30000;  //30 seconds

        private ThrottleLeakyBucketSettings _settings;
        private ExecutionThrottle _throttle;
        private Int32 _msWait;
        private DateTime _lastExecution;

        public void Initialise(string serializedSettings)
        {
            // If more than RESET_TIME_MS has passed since the last request, throttling is switched
            // off until the next throttling status arrives.
            if (_throttle != null && _lastExecution.AddMilliseconds(RESET_TIME_MS) < DateTime.Now)
                _throttle.Enable = false;

            // An empty settings string gives the defaults: 1 request per second, on status 429.
            ThrottleLeakyBucketSettings settings = string.IsNullOrEmpty(serializedSettings) ? new ThrottleLeakyBucketSettings() : JSONConverter.DeserializeObject<ThrottleLeakyBucketSettings>(serializedSettings);

            ExceptionExtensions.Check<ArgumentException>(settings != null, WebservicesRsrc.WS_THROTTLE_SETTINGS_INVALID);
            // Requiring a positive rate also keeps the division below from dividing by zero.
            ExceptionExtensions.Check<ArgumentException>(settings.RequestsPerSecond > 0, WebservicesRsrc.WS_THROTTLE_SETTINGS_INVALID);

            // Unchanged settings keep the existing throttle and its enabled state.
            if (_settings != null && _settings.AreEqual(settings))
                return;

            if (_throttle != null)
            {
                _throttle.Dispose();
                _throttle = null;
            }

            _settings = settings;
            // This is integer division. 4 requests per second gives 250 ms, 3 gives 333 ms, and
            // any rate above 1000 gives 0.
            _msWait = 1000 / _settings.RequestsPerSecond;
            _throttle = new ExecutionThrottle(1, _msWait);
            _throttle.Enable = false;

        }

        public IHttpExecuteHandler NextHandler { get; set; }

        public IResponse<W> OnRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {
            ExceptionExtensions.Check<ArgumentException>(request != null, nameof(request) + " is null");
           
            return ProcessRequest(request, transformId);


        }

        private IResponse<W> ProcessRequest<R, W>(ResettableHttpRequest<R, W> request, string transformId)
        {

            // Initialise reads this to decide whether an idle throttle should be disabled.
            _lastExecution = DateTime.Now;
            var attempts = 0;

            while (attempts < BUCKET_OVERFLOW_ATTEMPT_RETRIES)
            {
                try
                {
                    _throttle.RegisterAction();
                    return NextHandler.OnRequest(request, transformId);
                }
                catch (WebserviceException<W> ex)
                {
                    // Only the configured status code is retried. A failure with no response, or
                    // with another code, propagates unchanged.
                    if (ex.Response != null && (Int32)ex.Response.StatusCode == _settings.HttpCode)
                    {
                        request.Reset();
                        _throttle.Enable = true;
                        _throttle.RegisterAction();
                        // Only throttled failures are counted. After 60 of them the loop ends and
                        // TooManyRequestsException names the request URI.
                        attempts++;
                    }
                    else
                        throw;
                }
            }
            
            throw new TooManyRequestsException(string.Format(WebservicesRsrc.WS_THROTTLE_TOO_MANY_REQUEST, request.RequestUri));
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _throttle?.Dispose();
                _throttle = null;
            }
        }

        ~ThrottleLeakyBucket()
        {
            Dispose(false);
        }

        #endregion
    }
}
