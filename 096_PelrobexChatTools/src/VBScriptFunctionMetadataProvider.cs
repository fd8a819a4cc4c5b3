/*
 * Loads the embedded list of VBScript function records once and serves it as JSON. Load
 * deserialises the resource and builds a case-insensitive name map. It also precomputes a sorted
 * index string whose descriptions are cut to one sentence. Both are held in one lazily created
 * LoadedMetadata shared by all public methods: GetDetailsJson looks names up in the map,
 * GetIndexJson returns the cached string and GetAllFunctionNames exposes the map keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Pelrobex.Chat.Tools
{
    /// <summary>
    /// Embedded catalogue of the VBScript host's built-in functions, loaded from the
    /// VBScriptFunctionMetadata.json resource.
    /// </summary>
    public static class VBScriptFunctionMetadataProvider
    {
        /// <summary>
        /// Must match the manifest name of the embedded file; Load throws when it is absent.
        /// </summary>
        private const string ResourceName = "Pelrobex.Chat.Tools.Resources.VBScriptFunctionMetadata.json";

        /// <summary>
        /// Camel-case naming maps JSON keys such as name and syntax onto the PascalCase properties
        /// read here.
        /// </summary>
        private static readonly JsonSerializerOptions ReadOptions =
            new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, ReadCommentHandling = JsonCommentHandling.Skip };

        private static readonly JsonSerializerOptions WriteOptions =
            new JsonSerializerOptions
            {
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
                Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };

        /// <summary>
        /// ExecutionAndPublication makes concurrent first callers wait for a single Load; an
        /// exception from Load is cached and rethrown on later access.
        /// </summary>
        private static readonly Lazy<LoadedMetadata> Cache =
            new Lazy<LoadedMetadata>(Load, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Compact index of every function: name, category, syntax and a trimmed
        /// one-sentence description.
        /// </summary>
        public static string GetIndexJson()
        {
            return Cache.Value.IndexJson;
        }

        /// <summary>
        /// Full detail records for the requested function names (case-insensitive); any that
        /// are not in the catalogue are reported in a separate list.
        /// </summary>
        public static string GetDetailsJson(IEnumerable<string> names)
        {
            // Null entries and names blank after trimming are skipped; the rest are matched
            // ignoring case, and a repeated name appears in the result once per request.
            Dictionary<string, FunctionDetail> byName = Cache.Value.ByName;
            var found = new List<FunctionDetail>();
            var unknown = new List<string>();

            foreach (string entry in names)
            {
                string requested = entry?.Trim() ?? string.Empty;
                if (requested.Length == 0)
                {
                    continue;
                }

                if (byName.TryGetValue(requested, out FunctionDetail detail))
                {
                    found.Add(detail);
                }
                else
                {
                    unknown.Add(requested);
                }
            }

            // Output has two arrays, functions with full records and unknown with the trimmed
            // names that matched nothing.
            return JsonSerializer.Serialize(new { functions = found, unknown = unknown }, WriteOptions);
        }

        /// <summary>
        /// Complete set of catalogued function names (matching is case-insensitive).
        /// </summary>
        public static IReadOnlyCollection<string> GetAllFunctionNames()
        {
            // The map ignores case, so names differing only in case appear here once.
            return Cache.Value.ByName.Keys;
        }

        // --- triage descriptions --------------------------------------------

        private static LoadedMetadata Load()
        {
            Assembly assembly = typeof(VBScriptFunctionMetadataProvider).Assembly;
            using (Stream stream = assembly.GetManifestResourceStream(ResourceName)
                ?? throw new InvalidOperationException(
                    $"Embedded resource '{ResourceName}' not found. Available: " + string.Join(", ", assembly.GetManifestResourceNames())))
            {
                List<FunctionDetail> functions = JsonSerializer.Deserialize<List<FunctionDetail>>(stream, ReadOptions)
                    ?? new List<FunctionDetail>();

                // A later record whose name equals an earlier one ignoring case replaces it in the
                // map; records without a name are left out of the map.
                var byName = new Dictionary<string, FunctionDetail>(functions.Count, StringComparer.OrdinalIgnoreCase);
                foreach (FunctionDetail function in functions)
                {
                    if (!string.IsNullOrEmpty(function.Name))
                    {
                        byName[function.Name] = function;
                    }
                }

                // The index is built from the full list, so records left out of the map or
                // replaced in it still appear, sorted by name ignoring case.
                string indexJson = JsonSerializer.Serialize(
                    functions
                        .OrderBy(r => r.Name, StringComparer.OrdinalIgnoreCase)
                        .Select(r => new FunctionSummary
                        {
                            Name = r.Name,
                            Category = r.Category,
                            Syntax = r.Syntax,
                            Description = TrimToOneSentence(r.Description)
                        })
                        .ToList(),
                    WriteOptions);

                return new LoadedMetadata(byName, indexJson);
            }
        }

        // First sentence only, capped at 240 characters. The full description is kept in
        // the catalogue itself; this is the trimmed variant for the index.
        private static string TrimToOneSentence(string description)
        {
            // Null or blank descriptions pass through unchanged; a null one is then omitted from
            // the index.
            if (string.IsNullOrWhiteSpace(description))
            {
                return description;
            }

            string text = description.Trim();
            // Cuts after the first ". " not at position 0 and keeps the period, so "Returns a
            // value. Use with care." becomes "Returns a value.".
            int sentenceEnd = text.IndexOf(". ", StringComparison.Ordinal);
            if (sentenceEnd > 0)
            {
                text = text.Substring(0, sentenceEnd + 1);
            }

            // Longer text is cut to 237 characters plus "...", so the result is at most 240
            // characters.
            if (text.Length > 240)
            {
                text = text.Substring(0, 237) + "...";
            }

            return text;
        }

        /// <summary>
        /// Pairs the lookup map with the precomputed index string so both come from the same Load.
        /// </summary>
        private sealed class LoadedMetadata
        {
            public LoadedMetadata(Dictionary<string, FunctionDetail> byName, string indexJson)
            {
                ByName = byName;
                IndexJson = indexJson;
            }

            public Dictionary<string, FunctionDetail> ByName { get; }
            public string IndexJson { get; }
        }
    }
}
