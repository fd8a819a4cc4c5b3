using Microsoft.AspNetCore.Components;
using System.Globalization;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// One HTTP Link-header preload entry for a Blazor framework asset.
/// </summary>
public sealed record BlazorResourcePreload(string Url, string Rel, string As, string FetchPriority, string CrossOrigin, string Integrity);

/// <summary>
/// Selects Blazor framework resource-preload metadata for host response headers.
/// </summary>
/// <remarks>
/// Asset grouping and preload hints are Blazor's normal publish behavior.
/// This helper only reads metadata already emitted to the publish static-assets manifest.
/// </remarks>
public static class BlazorResourcePreloads
{
	/// <summary>
	/// Blazor WebAssembly framework asset preload group (manifest <c>preloadgroup</c>).
	/// </summary>
	public const string WEBASSEMBLY_GROUP = "webassembly";

	/// <summary>
	/// Manifest property names are matched case-insensitively in Property, so these casings need
	/// not match the manifest exactly.
	/// </summary>
	private const string GROUP_PROPERTY = "preloadgroup";
	private const string REL_PROPERTY = "preloadrel";
	private const string AS_PROPERTY = "preloadas";
	private const string PRIORITY_PROPERTY = "preloadpriority";
	private const string CROSSORIGIN_PROPERTY = "preloadcrossorigin";
	private const string ORDER_PROPERTY = "preloadorder";
	private const string INTEGRITY_PROPERTY = "integrity";

	/// <summary>
	/// Blazor WebAssembly framework preload metadata, in declared startup order.
	/// </summary>
	public static IReadOnlyList<BlazorResourcePreload> ForWebAssembly(ResourceAssetCollection staticAssets)
	{
		// A null collection yields an empty list instead of throwing, so hosts without a manifest
		// emit no preloads.
		if (staticAssets is null)
			return [];

		// Assets with null Properties are excluded first, because Property enumerates them without
		// a null check.
		return staticAssets
			.Where(asset => asset.Properties is not null && Property(asset, GROUP_PROPERTY) == WEBASSEMBLY_GROUP)
			.OrderBy(Order)
			.Select(ToPreload)
			.ToList();
	}

	private static BlazorResourcePreload ToPreload(ResourceAsset asset)
		=> new(
			asset.Url,
			Property(asset, REL_PROPERTY),
			Property(asset, AS_PROPERTY),
			Property(asset, PRIORITY_PROPERTY),
			Property(asset, CROSSORIGIN_PROPERTY),
			Property(asset, INTEGRITY_PROPERTY));

	/// <summary>
	/// A missing or non-numeric preloadorder sorts as 0, placing it among explicit zeros; OrderBy
	/// is stable, so ties keep manifest order.
	/// </summary>
	private static int Order(ResourceAsset asset)
		=> int.TryParse(Property(asset, ORDER_PROPERTY), CultureInfo.InvariantCulture, out var order) ? order : 0;

	private static string Property(ResourceAsset asset, string name)
	{
		foreach (var property in asset.Properties)
		{
			if (!property.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				continue;

			// The first matching name wins; an empty value becomes null, so callers see absent and
			// empty alike.
			return string.IsNullOrEmpty(property.Value) ? null : property.Value;
		}

		return null;
	}
}
