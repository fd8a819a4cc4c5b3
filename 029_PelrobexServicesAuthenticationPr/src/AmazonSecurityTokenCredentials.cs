/*
 * Mutable holder for temporary Amazon security-token credentials with their region and host;
 * Expiration is nullable, so it can stay unset.
 */
using System;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
	 public class AmazonSecurityTokenCredentials
	 {
		public string SessionToken { get; set; }
		public string SecretAccessKey { get; set; }
		public string AccessKeyId { get; set; }
		public DateTime? Expiration { get; set; }
        public string Region { get; set; }
        public string Host { get; set; }
	 }
}
