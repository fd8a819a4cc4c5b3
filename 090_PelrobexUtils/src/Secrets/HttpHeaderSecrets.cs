/*
 * Masks, detects and restores the secret entries of a serialised dictionary by sending every
 * public operation through Rewrite with a Leaf callback that receives each entry's name, its value
 * and the stored value of the same name, and returns the text to keep. Rewrite parses either JSON,
 * walked recursively, or header lines and key=value pairs, and rebuilds the text in the same form.
 * The stored serialisation is parsed alongside and matched by trimmed, case-insensitive name, or
 * by property and array position in JSON. Text that does not parse is treated as one unnamed
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Pelrobex.Utils.Secrets
{
    /// <summary>
    /// Masking of the secret entries of a serialised dictionary: HTTP headers (key=value pairs or
    /// "Name: value" lines), form bodies (key=value pairs) and JSON configuration. An entry is
    /// secret when its name says so (password, secret, token, key, authorization...); its value
    /// leaves as the <see cref="SecretMask"/> placeholder and is restored from the stored value
    /// when the placeholder comes back unchanged.
    /// </summary>
    public static class HttpHeaderSecrets
    {
        private const char HEADER_SEPARATOR = ':';
        private const string HEADER_LINE_SEPARATOR = "\n";

        private static readonly string[] SECRET_NAME_PARTS =
            { "password", "pwd", "secret", "token", "key", "authorization", "signature", "credential" };

        private delegate string Leaf(string name, string value, string storedValue);

        /// <summary>True when an entry of this name holds credential material.</summary>
        public static bool IsSecretName(string name)
        {
            // Matching is by substring, so names such as "X-Api-Key" or "AccessToken" count as
            // secret.
            return name != null && SECRET_NAME_PARTS.Any(part => name.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>True when any entry of an edited dictionary still carries a placeholder.</summary>
        public static bool HasMasked(IDictionary<string, string> entries, SecretDictionaryKind kind)
        {
            return entries != null && entries.Values.Any(SecretMask.IsMasked);
        }

        /// <summary>True when any entry of the serialisation carries a placeholder.</summary>
        public static bool IsMaskedSerialised(string serialised, SecretDictionaryColumn map)
        {
            bool masked = false;
            // The leaf returns each value unchanged and only records whether it saw a placeholder;
            // the rewritten text is discarded.
            Rewrite(serialised, null, map, (name, value, stored) =>
            {
                masked |= SecretMask.IsMasked(value);
                return value;
            });
            return masked;
        }

        /// <summary>The serialisation with every secret entry replaced by its placeholder.</summary>
        public static string MaskSerialised(string plainText, SecretDictionaryColumn map)
        {
            // Empty values stay empty, so a blank secret never turns into a placeholder.
            return Rewrite(plainText, null, map,
                (name, value, stored) => IsSecretName(name) && value.Length > 0 ? SecretMask.Hinted(value) : value);
        }

        /// <summary>
        /// The incoming serialisation with each placeholder replaced by the stored entry of the same
        /// name; a placeholder with no stored entry stays, and is refused when protected.
        /// </summary>
        public static string RestoreSerialised(string incoming, string stored, SecretDictionaryColumn map)
        {
            // storedValue is null when the stored text has no entry of that name, so the
            // placeholder is kept.
            return Rewrite(incoming, stored, map,
                (name, value, storedValue) => SecretMask.IsMasked(value) && storedValue != null ? storedValue : value);
        }

        /// <summary>Reads one entry of a serialised (unescaped) header dictionary.</summary>
        public static bool TryReadEntry(string serialised, string key, out string value)
        {
            value = null;
            if (string.IsNullOrEmpty(serialised) || key == null) return false;

            List<KeyValuePair<string, string>> entries;
            bool lines;
            if (!TryParse(serialised, SecretDictionaryKind.Headers, false, out entries, out lines)) return false;

            foreach (KeyValuePair<string, string> entry in entries)
            {
                // Keys are trimmed and compared case-insensitively, and the first matching entry
                // wins.
                if (string.Equals(entry.Key.Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    value = entry.Value;
                    return true;
                }
            }
            return false;
        }

        private static string Rewrite(string serialised, string stored, SecretDictionaryColumn map, Leaf leaf)
        {
            // Null or empty text comes back as it is, without calling the leaf.
            if (string.IsNullOrEmpty(serialised)) return serialised;

            if (map.Kind == SecretDictionaryKind.Json)
            {
                JsonNode node;
                try
                {
                    node = JsonNode.Parse(serialised);
                }
                catch (System.Text.Json.JsonException)
                {
                    // Unparsable JSON becomes one unnamed value; with an empty name IsSecretName
                    // is false, so masking leaves it alone, but a whole-value placeholder can
                    // still be restored.
                    return leaf(string.Empty, serialised, stored);
                }
                JsonNode storedNode = null;
                try
                {
                    // Stored text that fails to parse leaves storedNode null, so nothing is
                    // restored but the incoming text is still rewritten.
                    storedNode = string.IsNullOrEmpty(stored) ? null : JsonNode.Parse(stored);
                }
                catch (System.Text.Json.JsonException)
                {
                }
                RewriteJson(node, storedNode, null, leaf);
                // Parse returns null for the JSON literal null, and the original text is then
                // returned.
                return node == null ? serialised : node.ToJsonString();
            }

            List<KeyValuePair<string, string>> entries;
            bool lines;
            // Text that is not a dictionary at all is handled as one unnamed value.
            if (!TryParse(serialised, map.Kind, map.Escaped, out entries, out lines))
                return leaf(string.Empty, serialised, stored);

            List<KeyValuePair<string, string>> storedEntries = null;
            bool storedLines;
            // If the stored text does not parse, storedEntries stays null and Find returns null
            // for every key.
            if (!string.IsNullOrEmpty(stored)) TryParse(stored, map.Kind, map.Escaped, out storedEntries, out storedLines);

            List<KeyValuePair<string, string>> result = entries.Select(entry => new KeyValuePair<string, string>(entry.Key,
                leaf(entry.Key.Trim(), entry.Value, Find(storedEntries, entry.Key)))).ToList();

            // Output keeps the form that was read. Lines are joined with "\n" as "Name: value".
            // Pairs go through a case-insensitive dictionary, so two keys that differ only in case
            // make ToDictionary throw.
            return lines
                ? string.Join(HEADER_LINE_SEPARATOR, result.Select(entry => entry.Key + HEADER_SEPARATOR + " " + entry.Value))
                : result.ToDictionary(entry => entry.Key, entry => entry.Value, StringComparer.InvariantCultureIgnoreCase).ToKeyValueString(map.Escaped);
        }

        private static string Find(List<KeyValuePair<string, string>> entries, string key)
        {
            if (entries == null) return null;
            foreach (KeyValuePair<string, string> entry in entries)
            {
                // Both sides are trimmed, because header lines are stored trimmed while pair keys
                // may carry spaces.
                if (string.Equals(entry.Key.Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase)) return entry.Value;
            }
            return null;
        }

        /// <summary>
        /// Headers come as "Name: value" lines or as key=value pairs; bodies as key=value pairs.
        /// </summary>
        private static bool TryParse(string text, SecretDictionaryKind kind, bool escaped,
                                     out List<KeyValuePair<string, string>> entries, out bool lines)
        {
            // Headers use the line form when the text has a colon and either a newline or no '='.
            // For example, "Authorization: Bearer x" is read as lines, while "a=b;c=d:e" is read
            // as pairs.
            lines = kind == SecretDictionaryKind.Headers && text.IndexOf(HEADER_SEPARATOR) >= 0
                && (text.IndexOf('\n') >= 0 || text.IndexOf('=') < 0);

            entries = new List<KeyValuePair<string, string>>();
            if (lines)
            {
                // Splitting on both characters makes "\r\n" yield an empty piece, which
                // RemoveEmptyEntries drops together with blank lines.
                foreach (string line in text.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int separator = line.IndexOf(HEADER_SEPARATOR);
                    // A line with no colon, or one that starts with a colon, makes the whole text
                    // count as not a dictionary.
                    if (separator <= 0) return false;
                    // Only the first colon separates the parts, so "Host: a:80" gives the value
                    // "a:80".
                    entries.Add(new KeyValuePair<string, string>(line.Substring(0, separator).Trim(), line.Substring(separator + 1).Trim()));
                }
                return true;
            }

            try
            {
                // A FormatException or ArgumentException from the parser means the text is not
                // key=value form.
                entries.AddRange(ConnectionStringParser.ParseStringIntoTokens(text, escaped));
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static void RewriteJson(JsonNode node, JsonNode stored, string name, Leaf leaf)
        {
            if (node is JsonObject obj)
            {
                // The properties are copied first because the setter assigns obj[key] while they
                // are being walked.
                foreach (KeyValuePair<string, JsonNode> property in obj.ToList())
                {
                    JsonNode storedChild = null;
                    // A stored child is looked up by the same property name at the same depth.
                    if (stored is JsonObject storedObj) storedObj.TryGetPropertyValue(property.Key, out storedChild);
                    string key = property.Key;
                    RewriteJsonChild(property.Value, storedChild, key, text => obj[key] = JsonValue.Create(text), leaf);
                }
            }
            else if (node is JsonArray array)
            {
                for (int i = 0; i < array.Count; i++)
                {
                    // The lambda captures its own copy of the index rather than the shared loop
                    // variable.
                    int index = i;
                    // Array elements are matched to stored elements by position, and a shorter
                    // stored array gives null.
                    JsonNode storedChild = stored is JsonArray storedArray && i < storedArray.Count ? storedArray[i] : null;
                    // Array elements inherit the parent's name, so strings inside a "tokens" array
                    // are judged by "tokens".
                    RewriteJsonChild(array[i], storedChild, name, text => array[index] = JsonValue.Create(text), leaf);
                }
            }
        }

        private static void RewriteJsonChild(JsonNode child, JsonNode stored, string name, Action<string> set, Leaf leaf)
        {
            string text;
            // Only string values reach the leaf; numbers, booleans and nulls pass through
            // untouched.
            if (child is JsonValue value && value.TryGetValue(out text))
            {
                string storedText;
                // A stored value that is missing or not a string counts as null.
                if (!(stored is JsonValue storedValue && storedValue.TryGetValue(out storedText))) storedText = null;

                string result = leaf(name, text, storedText);
                // A node is replaced only when the text changed, so untouched values keep their
                // original node.
                if (!string.Equals(result, text, StringComparison.Ordinal)) set(result);
            }
            else if (child != null)
            {
                RewriteJson(child, stored, name, leaf);
            }
        }
    }
}
