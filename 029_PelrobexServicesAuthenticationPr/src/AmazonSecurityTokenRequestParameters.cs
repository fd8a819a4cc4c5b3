/*
 * String key constants for Amazon security-token requests; instances hold no state, so only the
 * constants matter.
 */
namespace Pelrobex.Services.AuthenticationProxy.Model
{
	 public class AmazonSecurityTokenRequestParameters
    {
        public const string SERIAL_NUMBER = "ser";
        public const string REGION = "region";
        public const string HOST = "host";

        public AmazonSecurityTokenRequestParameters()
        {
        }
    }
}
