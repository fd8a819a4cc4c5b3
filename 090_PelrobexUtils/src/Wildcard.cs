using System.Text.RegularExpressions;

namespace Pelrobex.Utils
{
    /// <summary>
    /// A file-name pattern ('*' any run of characters, '?' one character) as a regular expression
    /// over the whole name; every other character is literal.
    /// </summary>
    public class Wildcard : Regex
    {
        public Wildcard(string pattern) : this(pattern, RegexOptions.None)
        {
        }

        public Wildcard(string pattern, RegexOptions options)
            : base(WildcardToRegex(pattern), options | RegexOptions.Singleline)
        {
        }

        /// <summary>"*.csv" gives "^.*\.csv$".</summary>
        private static string WildcardToRegex(string pattern)
        {
            return "^" + Escape(pattern ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
        }
    }
}
