/*
 * Leaky-bucket options deserialized from JSON: HttpCode is the status that triggers a retry, 429
 * by default, and RequestsPerSecond defaults to 1.
 */
namespace Pelrobex.Data.Transform.Webservice
{
    public class ThrottleLeakyBucketSettings
    {
        private const int DEFAULT_HTTP_CODE = 429;
        private const int DEFAULT_REQUESTS_SEC = 1;
        
        public ThrottleLeakyBucketSettings()
        {
            HttpCode = DEFAULT_HTTP_CODE;
            RequestsPerSecond = DEFAULT_REQUESTS_SEC;
        }

        public int HttpCode
        {
            get; set;
        }

        /// <summary>
        /// ThrottleLeakyBucket uses this as the divisor of 1000 ms, so it must be above zero.
        /// </summary>
        public int RequestsPerSecond
        {
            get; set;
        }

        /// <summary>
        /// Both values must match; a true result lets ThrottleLeakyBucket keep its existing
        /// throttle.
        /// </summary>
        public bool AreEqual(ThrottleLeakyBucketSettings compareTo)
        {
            if(ReferenceEquals(this, compareTo))
            {
                return true;
            }

            if (compareTo == null)
            {
                return false;
            }
            return HttpCode == compareTo.HttpCode && RequestsPerSecond == compareTo.RequestsPerSecond;
        }
    }
}
