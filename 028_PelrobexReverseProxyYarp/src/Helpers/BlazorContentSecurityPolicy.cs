using Microsoft.AspNetCore.Http;
using System.Security.Cryptography;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// Builds the Content-Security-Policy value for the seam's Blazor WebAssembly pages.
/// </summary>
public static class BlazorContentSecurityPolicy
{
	/// <summary>
	/// The response header name.
	/// </summary>
	public const string HEADER_NAME = "Content-Security-Policy";

	/// <summary>
	/// Key used by the Blazor page model to share the nonce with the Razor layout.
	/// </summary>
	public const string NONCE_ITEM_KEY = "csp-nonce";

	/// <summary>
	/// Update-check and release-note image origin (allowed for <c>img-src</c> only).
	/// </summary>
	public const string RELEASE_NOTE_IMAGE_ORIGIN = "https://www.product-site.example";

	/// <summary>
	/// 16 random bytes give a 24-character base64 nonce, two of which are '=' padding.
	/// </summary>
	private const int NONCE_BYTE_LENGTH = 16;

	/// <summary>
	/// Create a base64 nonce accepted in a CSP <c>script-src</c> 'nonce-...' source.
	/// </summary>
	public static string CreateNonce() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(NONCE_BYTE_LENGTH));

	/// <summary>
	/// Build the page CSP for a host on <paramref name="authorizationServiceUri"/>.
	/// </summary>
	/// <remarks>
	/// <para><c>script-src 'self' 'wasm-unsafe-eval' 'nonce-...'</c> permits the Blazor script and
	/// module bundles plus the WebAssembly runtime compiler, with no blanket unsafe-inline script path.</para>
	/// <para><c>style-src 'self' 'unsafe-inline'</c> allows inline styles only, so it has no scripting path.</para>
	/// </remarks>
	public static string Build(Uri authorizationServiceUri, string scriptNonce)
	{
		// Both guards run before any string is built, so a null or empty nonce throws instead of
		// producing 'nonce-' with no value.
		ArgumentNullException.ThrowIfNull(authorizationServiceUri);
		ArgumentException.ThrowIfNullOrEmpty(scriptNonce);

		var origin = authorizationServiceUri.GetLeftPart(UriPartial.Authority);

		// Directive order has no effect on the policy; each directive ends with "; " so the parts
		// join cleanly.
		return "default-src 'self'; " +
			   $"script-src 'self' 'wasm-unsafe-eval' 'nonce-{scriptNonce}'; " +
			   "style-src 'self' 'unsafe-inline'; " +
			   $"img-src 'self' data: {RELEASE_NOTE_IMAGE_ORIGIN}; " +
			   "font-src 'self' data:; " +
			   "connect-src 'self'; " +
			   "worker-src 'self'; " +
			   "frame-src 'self'; " +
			   "object-src 'none'; " +
			   "base-uri 'self'; " +
			   $"form-action 'self' {origin}; " +
			   "frame-ancestors 'self'; " +
			   "upgrade-insecure-requests;";
	}
}
