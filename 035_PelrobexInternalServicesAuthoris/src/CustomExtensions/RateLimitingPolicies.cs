/*
 * Names of rate-limiting policies, kept as constants so that registering a policy and applying it
 * to endpoints use the same string.
 */
using System.Threading.RateLimiting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

#nullable disable

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions;

public static class RateLimitingPolicies {
	public const string LOGIN               = "iman-login";
	public const string FORGOT_PASSWORD     = "iman-forgot-password";
	public const string AUTHENTICATOR       = "iman-authenticator";
}
