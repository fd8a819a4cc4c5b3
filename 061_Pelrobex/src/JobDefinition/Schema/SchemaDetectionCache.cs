/*
 * Keeps one natural snapshot per transform hash along with the stamp it was detected under. A
 * lookup hits only when the caller's stamp equals the stored one, so callers pass the same
 * ComputeStamp value to TryGet and Store. Store replaces any earlier entry for that hash.
 */
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace Pelrobex.JobDefinition.Schema
{
    // Caches the natural (unprojected) detection result keyed by transform hash and stamped with
    // a SHA-256 of the definition's XML, so configuration changes miss.
    public class SchemaDetectionCache
    {
        /// <summary>
        /// The stamp is the Base64 SHA-256 of the definition's XML encoded as UTF-8, so any change
        /// to the serialised XML produces a different stamp.
        /// </summary>
        public static string ComputeStamp(TransformDefinition tfmDef)
        {
            using (var sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(tfmDef.GetXmlNode().OuterXml)));
        }

        public bool TryGet(string transformHash, string stamp, out SchemaSnapshot natural)
        {
            // A stale stamp returns false but leaves the old entry in place until Store overwrites
            // it.
            if (_entries.TryGetValue(transformHash, out Entry entry) && entry.Stamp == stamp)
            {
                natural = entry.Natural;
                return true;
            }
            natural = null;
            return false;
        }

        public void Store(string transformHash, string stamp, SchemaSnapshot natural)
        {
            // When two stores race for one hash, the last write wins.
            _entries[transformHash] = new Entry { Stamp = stamp, Natural = natural };
        }

        private sealed class Entry
        {
            public string Stamp;
            public SchemaSnapshot Natural;
        }

        private readonly ConcurrentDictionary<string, Entry> _entries = new ConcurrentDictionary<string, Entry>(StringComparer.Ordinal);
    }
}
