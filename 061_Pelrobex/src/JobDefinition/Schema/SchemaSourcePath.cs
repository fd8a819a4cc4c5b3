namespace Pelrobex.JobDefinition.Schema
{
    // Canonical composition and comparison of source-path strings, so every consumer builds and
    // compares the same keys.
    public static class SchemaSourcePath
    {
        // Append a clean relative path to a parent group key.
        public static string Compose(string parentKey, string relativePath)
        {
            string rel = (relativePath ?? string.Empty).Trim('/');
            // A null, empty or "/" parent gives just the trimmed relative path, e.g. ("/",
            // "/a/b/") gives "a/b".
            if (string.IsNullOrEmpty(parentKey) || parentKey == "/")
                return rel;
            // Only the relative path is trimmed, so a parent ending in "/" produces "//".
            return parentKey + "/" + rel;
        }

        // Key comparison strips the "[]" array markers.
        public static string NormaliseGroupKey(string key)
        {
            // A null key normalises to empty, so all null keys compare equal.
            return (key ?? string.Empty).Replace("[]", string.Empty);
        }
    }
}
