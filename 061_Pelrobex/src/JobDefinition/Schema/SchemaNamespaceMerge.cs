using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    /// <summary>
    /// Merges detected XML namespace declarations into a transform's saved definition. Declarations are keyed by
    /// their prefix; the existing definition's order and entries are preserved and detected declarations with a
    /// new prefix are appended.
    /// </summary>
    public static class SchemaNamespaceMerge
    {
        /// <summary>
        /// The quote class accepts a double quote, a single quote or a comma on either side, and
        /// the two sides need not match. An unprefixed declaration leaves the prefix group
        /// unmatched.
        /// </summary>
        private static readonly Regex DECLARATION_PATTERN = new Regex("^xmlns(?::(?<prefix>[^=]+))?=[\"',](?<uri>.*?)[\"',]$", RegexOptions.Compiled);

        /// <summary>
        /// Parses a single <c>xmlns:</c> declaration into its prefix and URI. The prefix is empty for
        /// the default namespace (<c>xmlns="…"</c>).
        /// </summary>
        public static bool TryParse(string declaration, out string prefix, out string uri)
        {
            prefix = null;
            uri = null;

            // A null declaration is treated as empty and simply fails to match, so callers never
            // need a null check.
            Match match = DECLARATION_PATTERN.Match((declaration ?? string.Empty).Trim());

            if (!match.Success)
                return false;

            prefix = match.Groups["prefix"].Success ? match.Groups["prefix"].Value : string.Empty;
            uri = match.Groups["uri"].Value;
            return true;
        }

        /// <summary>
        /// Merges detected declarations into an existing list; existing entries keep their order and detected
        /// declarations with a prefix not already present are appended. Declarations without a prefix are not
        /// added from the detected list.
        /// </summary>
        public static List<string> Merge(List<string> existing, List<string> detected)
        {
            List<string> merged = new List<string>(existing ?? new List<string>());
            // Blank entries are dropped before the prefixes are gathered, so they are never
            // counted as known and never carried into the result.
            merged.RemoveAll(string.IsNullOrEmpty);

            HashSet<string> knownPrefixes = new HashSet<string>(StringComparer.Ordinal);

            foreach (string declaration in merged)
                if (TryParse(declaration, out string prefix, out _) && prefix.Length > 0)
                    knownPrefixes.Add(prefix);

            // HashSet.Add returns false for a prefix already seen, so a prefix repeated within the
            // detected list is appended only once. Default-namespace and unparseable declarations
            // are never appended.
            foreach (string declaration in detected ?? new List<string>())
                if (TryParse(declaration, out string prefix, out _) && prefix.Length > 0 && knownPrefixes.Add(prefix))
                    merged.Add(declaration);

            return merged;
        }

        /// <summary>
        /// Loads the saved namespace declarations, returning an empty list when the transform has none.
        /// The stored form is a list of full <c>xmlns</c> declarations.
        /// </summary>
        public static List<string> Load(TransformDefinition tfmDef)
        {
            if (!tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT))
                return new List<string>();

            List<string> declarations = tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT);
            // Blank stored entries are removed so that the count compared in MergeIntoTransform
            // matches what Merge keeps.
            declarations.RemoveAll(string.IsNullOrEmpty);
            return declarations;
        }

        /// <summary>
        /// Persists namespace declarations onto the definition.
        /// </summary>
        public static void Persist(TransformDefinition tfmDef, List<string> declarations)
        {
            List<string> list = new List<string>(declarations ?? new List<string>());
            list.RemoveAll(string.IsNullOrEmpty);

            // With no stored value, each declaration is added one at a time with the append flag.
            // An empty list therefore writes nothing.
            if (!tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT))
            {
                foreach (string declaration in list)
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT, declaration, true);
            }
            else
            {
                // Convert the stored value to list form before replacing it.
                tfmDef.Options.ConvertPropertyToList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT);
                tfmDef.Options.SetPropertyList(GlobalResources.XML_ATTR_XML_READ_SELECT_NAMESPACE_OPT, list, true);
            }
        }

        /// <summary>
        /// Merges a detected snapshot into the transform definition. Returns true when the definition
        /// changed and therefore needs to be saved.
        /// </summary>
        public static bool MergeIntoTransform(TransformDefinition tfmDef, SchemaSnapshot snapshot)
        {
            if (snapshot?.NamespaceDeclarations == null || snapshot.NamespaceDeclarations.Count == 0)
                return false;

            List<string> existing = Load(tfmDef);
            List<string> merged   = Merge(existing, snapshot.NamespaceDeclarations);

            // Merge only ever appends, so an unchanged count means nothing was added and nothing
            // needs saving.
            if (merged.Count == existing.Count)
                return false;

            Persist(tfmDef, merged);
            return true;
        }
    }
}
