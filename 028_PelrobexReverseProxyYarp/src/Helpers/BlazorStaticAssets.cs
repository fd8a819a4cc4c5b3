using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Net.Http.Headers;
using System.Text.Json;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// Static content for seam hosts.
/// </summary>
public static class BlazorStaticAssets
{
	/// <summary>
	/// Publish static-assets manifest in the web app content root (parent of <c>wwwroot</c>).
	/// </summary>
	public const string MANIFEST_FILE_NAME = "Pelrobex.IManWebUI.Blazor.staticwebassets.endpoints.json";

	private const string MANIFEST_TYPE_PROPERTY = "ManifestType";
	private const string PUBLISH_MANIFEST_TYPE = "Publish";
	/// <summary>
	/// Unlisted files are cached for 172800 s (2 days) and may be served stale for a further
	/// 1209600 s (14 days) while revalidating.
	/// </summary>
	private const string UNLISTED_FILE_CACHE_CONTROL = "public, max-age=172800, stale-while-revalidate=1209600";

	/// <summary>
		/// Find the publish manifest sibling of <paramref name="webRootPath"/>, if published.
		/// </summary>
		/// <remarks>
		/// A development run can leave a stale <c>*.staticwebassets.endpoints.json</c> beside <c>wwwroot</c>;
		/// only a manifest whose type is the publish format is returned, so stale Build manifests cannot change
		/// startup behavior.
		/// </remarks>
	public static string FindPublishManifest(string webRootPath)
	{
		// Null or empty paths throw before any file-system call.
		ArgumentException.ThrowIfNullOrEmpty(webRootPath);

		// Trimming the trailing separator first makes "C:\app\wwwroot\" give "C:\app" rather than
		// the web root itself.
		var contentRoot = Path.GetDirectoryName(Path.TrimEndingDirectorySeparator(webRootPath));

		// GetDirectoryName returns null for a root path, which has no parent to hold the manifest.
		if (contentRoot is null)
			return null;

		var manifestPath = Path.Combine(contentRoot, MANIFEST_FILE_NAME);

		// The existence check runs first, so parsing is attempted only on a present file;
		// malformed JSON still throws from IsPublishManifest.
		if (!File.Exists(manifestPath) || !IsPublishManifest(manifestPath))
			return null;

		return manifestPath;
	}

		/// <summary>
		/// Serve static files outside the published fingerprint manifest.
		/// </summary>
		/// <remarks>
		/// <c>MapStaticAssets</c> serves only manifest entries. Files outside that set, such as
		/// runtime-created files, are served here with a fixed <c>Cache-Control</c> header.
		/// </remarks>
	public static IApplicationBuilder UseStaticFilesOutsideManifest(this IApplicationBuilder app)
		=> Microsoft.AspNetCore.Builder.StaticFileExtensions.UseStaticFiles(
			app,
			new StaticFileOptions
			{
				OnPrepareResponse = ctx =>
				{
					// Append adds to, not replaces, any Cache-Control already set for the
					// response.
					ctx.Context.Response.Headers.Append(HeaderNames.CacheControl, UNLISTED_FILE_CACHE_CONTROL);
				}
			});

	/// <summary>
	/// Map the Blazor publish manifest while preserving its normal cache behavior.
	/// </summary>
	public static IEndpointConventionBuilder MapBlazorStaticAssets(this IEndpointRouteBuilder endpoints, string manifestPath)
		=> StaticAssetsEndpointRouteBuilderExtensions.MapStaticAssets(endpoints, manifestPath).ShortCircuit();

	/// <summary>
	/// Reads the whole file; the stream and document are disposed on return or when parsing throws.
	/// </summary>
	private static bool IsPublishManifest(string manifestPath)
	{
		using var stream = File.OpenRead(manifestPath);
		using var document = JsonDocument.Parse(stream);
		var root = document.RootElement;

		// A missing ManifestType or any value other than exactly "Publish" (case-sensitive) counts
		// as not published.
		return root.TryGetProperty(MANIFEST_TYPE_PROPERTY, out var manifestType) && manifestType.ValueEquals(PUBLISH_MANIFEST_TYPE);
	}
}
