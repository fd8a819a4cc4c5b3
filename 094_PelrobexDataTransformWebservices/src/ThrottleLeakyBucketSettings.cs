/*
 * Settings for ThrottleLeakyBucket, defaulting to status 429 and one request per second for values
 * the JSON omits.
 */
using System;
namespace Pelrobex.Data.Transform.Webservices
{
    public class ThrottleLeakyBucketSettings
    {
        private const Int32 DEFAULT_HTTP_CODE = 429;
        private const Int32 DEFAULT_REQUESTS_SEC = 1;

        public ThrottleLeakyBucketSettings()
        {
            HttpCode = DEFAULT_HTTP_CODE;
            RequestsPerSecond = DEFAULT_REQUESTS_SEC;
        }

        public Int32 HttpCode { get; set; }

        public Int32 RequestsPerSecond { get; set; }

        /// <summary>
        /// ThrottleLeakyBucket uses this to keep its existing throttle when both values are
        /// unchanged.
        /// </summary>
        public bool AreEqual(ThrottleLeakyBucketSettings compareTo)
        {
            if (this == compareTo)
                return true;

            if (compareTo == null)
                return false;

            return HttpCode == compareTo.HttpCode
                   && RequestsPerSecond == compareTo.RequestsPerSecond;
        }

    }

}
