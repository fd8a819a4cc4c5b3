using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.FileProviders;
using System.Text.Json;

namespace Pelrobex.ReverseProxy.Yarp.Helpers;

/// <summary>
/// Builds the browser import map for seam bootstrap modules.
/// </summary>
/// <remarks>
/// Each script module in the web root's script directory is mapped to its fingerprinted URL, so a
/// module that imports another one by its plain path resolves to the versioned file.
/// </remarks>
public static class BlazorScriptImportMap
{
	/// <summary>
	/// Content root path segment for seam-hosted script modules.
	/// </summary>
	public const string SCRIPT_DIRECTORY = "js";

	private const string SCRIPT_EXTENSION = ".js";
	private const string DOCUMENT_RELATIVE_PREFIX = "./";

	/// <summary>
	/// Build the import map, mapping each document-relative script path to its fingerprinted URL.
	/// </summary>
	/// <remarks>
	/// Keys and targets are relative to the document rather than rooted at the host. A target comes
	/// from the static-assets manifest when it lists the script, otherwise from the file version provider.
	/// </remarks>
	public static string Build(
		IFileProvider webRootFileProvider,
		IFileVersionProvider fileVersionProvider,
		PathString requestPathBase,
		ResourceAssetCollection staticAssets = null)
	{
		ArgumentNullException.ThrowIfNull(webRootFileProvider);
		ArgumentNullException.ThrowIfNull(fileVersionProvider);

		// Ordinal sorting gives a stable key order, so the serialized map is identical across runs
		// for the same files.
		var imports = new SortedDictionary<string, string>(StringComparer.Ordinal);

		// Only direct children of the script directory are mapped; subdirectories are skipped, not
		// searched.
		foreach (var file in webRootFileProvider.GetDirectoryContents(SCRIPT_DIRECTORY))
		{
			if (file.IsDirectory || !file.Name.EndsWith(SCRIPT_EXTENSION, StringComparison.OrdinalIgnoreCase))
				continue;

			var relativePath = $"{SCRIPT_DIRECTORY}/{file.Name}";
			// The indexer returns the fingerprinted URL for a listed asset; any other result, or
			// no collection, falls back to the plain path.
			var manifestPath = staticAssets?[relativePath] ?? relativePath;
			// A differing manifest path means the manifest fingerprinted the file; otherwise a
			// version query is added, e.g. js/app.js?v=abc.
			var versioned = manifestPath != relativePath
				? manifestPath
				: fileVersionProvider.AddFileVersionToPath(requestPathBase, relativePath);

			// Both sides get "./", so keys and targets resolve against the document, e.g.
			// "./js/app.js" maps to "./js/app.abc123.js".
			imports[DOCUMENT_RELATIVE_PREFIX + relativePath] = DOCUMENT_RELATIVE_PREFIX + versioned;
		}

		return JsonSerializer.Serialize(new Dictionary<string, SortedDictionary<string, string>> { ["imports"] = imports });
	}
}
