namespace Pelrobex.IManWebUI.Blazor.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Text.Json;
    using System.Text.Json.Nodes;

    /// <summary>
    /// Converts a flat path-keyed OAuth body (e.g. { "data": "...",
    /// "data/env": "local", "data/attrib/getEnv": "@env" }) into a
    /// nested JSON object suitable for POSTing to the OAuth authority.
    ///
    /// Keys use '/' as the path separator.
    /// </summary>
    public static class OAuthJsonBodyBuilder
    {
        private const char PATH_SEPARATOR = '/';

        /// <summary>
        /// Builds a JSON string from a flat key/value dictionary.
        /// Returns an empty string if the input is null or empty.
        /// </summary>
        public static string Assemble(Dictionary<string, string> flatBody)
        {
            if (flatBody == null || flatBody.Count == 0)
            {
                return string.Empty;
            }

            var root = new JsonObject();

            foreach (var entry in flatBody)
            {
                // Empty segments are removed, so "data//env" and "/data/env/" resolve to the same
                // path as "data/env".
                var segments = entry.Key?.Split(PATH_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
                // Null keys, and keys made only of separators, are skipped rather than raising an
                // error.
                if (segments == null || segments.Length == 0)
                {
                    continue;
                }

                JsonObject parent = root;
                // Every segment except the last names an object; the last one holds the value.
                for (int i = 0; i < segments.Length - 1; i++)
                {
                    string segment = segments[i];

                    // Walk down, creating intermediate objects as needed.
                    // If a node already exists at this path, it must be an object —
                    // otherwise there's a collision (e.g. both 'data' and 'data/env' defined).
                    if (!parent.ContainsKey(segment))
                    {
                        var newChild = new JsonObject();
                        parent[segment] = newChild;
                        parent = newChild;
                    }
                    else if (parent[segment] is JsonObject existingObj)
                    {
                        parent = existingObj;
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            $"Path collision: '{entry.Key}' requires '{segment}' to be an object, " +
                            $"but another key already defined it as a value.");
                    }
                }

                // Final segment becomes the value; overwriting an object is also a collision.
                string leafKey = segments[segments.Length - 1];
                // A leaf may replace an earlier leaf, and the later entry in dictionary order
                // wins, but it may not replace an object. Defining "data" after "data/env"
                // therefore throws here, and the reverse order throws above.
                if (parent.ContainsKey(leafKey) && parent[leafKey] is JsonObject)
                {
                    throw new InvalidOperationException(
                        $"Path collision: '{entry.Key}' would overwrite an object with a value.");
                }

                // A null value is written as an empty string, so no JSON null is ever produced.
                parent[leafKey] = JsonValue.Create(entry.Value ?? string.Empty);
            }

            return root.ToJsonString(new JsonSerializerOptions { WriteIndented = false });
        }

        /// <summary>
        /// Reverses Assemble: the flat path-keyed body of a JSON object. Returns an empty
        /// dictionary for empty input.
        /// </summary>
        public static Dictionary<string, string> Flatten(string json)
        {
            var result = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(json))
            {
                return result;
            }

            FlattenObject(JsonNode.Parse(json).AsObject(), string.Empty, result);
            return result;
        }

        /// <summary>
        /// Reverses Assemble by joining nested keys with '/'. For example {"data":{"env":"local"}}
        /// becomes "data/env" = "local". Empty objects produce no entry, and arrays throw.
        /// </summary>
        private static void FlattenObject(JsonObject obj, string prefix, Dictionary<string, string> result)
        {
            foreach (var kvp in obj)
            {
                string path = string.IsNullOrEmpty(prefix)
                    ? kvp.Key
                    : $"{prefix}{PATH_SEPARATOR}{kvp.Key}";

                if (kvp.Value is JsonObject nested)
                {
                    FlattenObject(nested, path, result);
                }
                else if (kvp.Value is JsonArray)
                {
                    throw new NotSupportedException(
                        $"The OAuth JSON body contains a JSON array at '{path}'. " +
                        $"Arrays are not supported.");
                }
                else
                {
                    // A JSON null becomes an empty string, matching how Assemble writes null
                    // values.
                    result[path] = kvp.Value?.ToString() ?? string.Empty;
                }
            }
        }
    }
}
