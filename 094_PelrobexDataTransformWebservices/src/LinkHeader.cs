using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelrobex.Data.Transform.Webservices
{
    /// <summary>
    /// The links of a "Link" response header (RFC 8288), e.g.
    /// <c>&lt;https://host/items?page=2&gt;; rel="next", &lt;https://host/items?page=9&gt;; rel="last"</c>.
    /// HeaderLinkPager follows NextLink.
    /// </summary>
    public class LinkHeader
    {
        private static readonly Regex LinkValue = new Regex(@"<(?<url>[^>]*)>(?<params>[^<]*)", RegexOptions.Compiled);

        private static readonly Regex RelParam = new Regex(@";\s*rel\s*=\s*(""(?<rel>[^""]*)""|(?<rel>[^;,\s]+))",
            RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// The target of the first link whose relation types include "next"; null when there is none.
        /// </summary>
        public string NextLink { get; private set; }

        /// <summary>
        /// A null or empty header gives a LinkHeader without links.
        /// </summary>
        public static LinkHeader LinksFromHeader(string header)
        {
            var result = new LinkHeader();
            if (string.IsNullOrEmpty(header))
                return result;

            foreach (Match link in LinkValue.Matches(header))
            {
                var rel = RelParam.Match(link.Groups["params"].Value);
                if (result.NextLink == null && rel.Success
                    && rel.Groups["rel"].Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Contains("next", StringComparer.OrdinalIgnoreCase))
                {
                    result.NextLink = link.Groups["url"].Value.Trim();
                }
            }

            return result;
        }
    }
}
