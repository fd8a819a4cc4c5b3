namespace Pelrobex.Utils.FileSystem.Ftp
{
    using System.Text.RegularExpressions;

    /// <summary>
    /// Matching of an entry name against a search pattern, reusing the shared
    /// <see cref="Wildcard"/> translation.
    /// </summary>
    internal static class FtpPattern
    {
        private const string MATCH_ALL = "*";

        /// <summary>
        /// A null, empty or "*" pattern matches every name without building a Wildcard.
        /// </summary>
        internal static bool Matches(string name, string searchPattern)
        {
            if (string.IsNullOrEmpty(searchPattern) || searchPattern == MATCH_ALL)
            {
                return true;
            }

            // Matching ignores case, unlike the ordinal lookups in FtpSession; a null name is
            // matched as an empty string.
            return new Wildcard(searchPattern, RegexOptions.IgnoreCase).IsMatch(name ?? string.Empty);
        }
    }
}
