/*
 * Recognises absolute HTTP(S) URLs and joins a base URL with a path or query fragment. An absolute
 * HTTP(S) second fragment replaces the first outright. Otherwise trailing '/' and '&' are trimmed
 * from the first fragment, and the join depends on which side holds a '?'.
 */
using System;
using System.Linq;

namespace Pelrobex.Utils.Net
{
    public class UriUtility
    {
        public static bool IsBaseURL(string url)
        {
            Uri uriResult;
            return Uri.TryCreate(url, UriKind.Absolute, out uriResult)
                && (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }


        public static string ConditionalURLBuild(string firstFragment, string secondFragment)
        {
            firstFragment = firstFragment ?? string.Empty;
            secondFragment = secondFragment ?? string.Empty;

            // Null fragments count as empty, and when both are empty this throws
            // ArgumentNullException.
            ExceptionExtensions.Check<ArgumentNullException>(!string.IsNullOrEmpty(firstFragment) || !string.IsNullOrEmpty(secondFragment),
                UtilsRsrc.URI_UTIL_BUILD_URL_BOTH_NULL);


            if (IsBaseURL(secondFragment))
                return secondFragment;

            firstFragment = firstFragment.TrimEnd(new[] { '/' }).TrimEnd(new[] { '&' });


            if (string.IsNullOrEmpty(secondFragment))
                return firstFragment;

            if (string.IsNullOrEmpty(firstFragment))
                return secondFragment;

            if (firstFragment.Contains("?") && secondFragment.Contains("?") && secondFragment[0] != '?')
                throw new ArgumentException(string.Format(UtilsRsrc.URI_BUILD_SECOND_FRAG_CONTAINS_QUERY, firstFragment,
                                                          secondFragment));

            if (firstFragment.Contains("?") && secondFragment[0] == '?')
                return firstFragment + "&" + secondFragment.TrimStart(new[] { '?' });

            if (firstFragment[firstFragment.Length - 1] == '?' && secondFragment[0] == '&')
                return firstFragment + secondFragment.TrimStart(new[] { '&' });

            if (!firstFragment.Contains("?") && secondFragment[0] == '?')
                return firstFragment + secondFragment;

            if (firstFragment.Contains("?") && secondFragment[0] == '&')
                return firstFragment + secondFragment;

            if (firstFragment.Contains("?"))
                return firstFragment + "&" + secondFragment;

            return firstFragment.TrimEnd(new[] { '/' }) + "/" + secondFragment.TrimStart(new[] { '/' });

        }
    }
}
