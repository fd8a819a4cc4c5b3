using FluentValidation;
using System;
using System.Net;
using System.Net.Sockets;

namespace Pelrobex.Validation
{
    /// <summary>
    /// Policy that decides which outbound/stored URLs are safe to use.
    ///
    /// <para>
    /// This is a structural (syntactic) guard, not a DNS-level one. It rejects values
    /// that obviously target a loopback, link-local, multicast or cloud-metadata
    /// address, including the numeric/obfuscated forms (decimal, octal, hex and
    /// IPv4-mapped-IPv6) that a naive string check misses. It does not resolve a public
    /// hostname — such a name is treated as safe here.
    /// </para>
    /// </summary>
    public static class SsrfUrlPolicy
    {
        /// <summary>
        /// Default check: an absolute http/https URL whose host is not a blocked target.
        /// Empty/null is treated as valid (presence is the required-field validator's job).
        /// </summary>
        public static bool IsSafe(string url)
        {
            string ignored;
            return IsSafe(url, out ignored, false);
        }

        public static bool IsSafe(string url, out string reason)
        {
            return IsSafe(url, out reason, false);
        }

        /// <param name="requireHttps">When true only the https scheme is allowed.</param>
        public static bool IsSafe(string url, out string reason, bool requireHttps)
        {
            reason = null;

            // Blank input passes so that an optional field can stay empty. Presence has to be
            // enforced by a separate rule.
            if (string.IsNullOrWhiteSpace(url))
                return true;

            Uri uri;
            // Trimming first lets surrounding whitespace through instead of failing the parse. The
            // trimmed form is what gets checked.
            if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
            {
                reason = "must be a valid absolute URL";
                return false;
            }

            bool isHttp = string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase);
            bool isHttps = string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase);

            // With requireHttps, http is rejected outright. Otherwise only http and https are
            // allowed, so schemes such as file or ftp never pass.
            if (requireHttps)
            {
                if (!isHttps)
                {
                    reason = "must use https";
                    return false;
                }
            }
            else if (!isHttp && !isHttps)
            {
                reason = "must use http or https";
                return false;
            }

            // An absolute URI with a non-network scheme can parse with an empty host. This check
            // keeps a hostless value from reaching the blocked-host test, which treats blank as
            // not blocked.
            if (string.IsNullOrEmpty(uri.Host))
            {
                reason = "must include a host";
                return false;
            }

            // Uri.Port reports the scheme default (80/443) for portless URLs but passes an
            // explicit zero or out-of-range port straight through. An invalid port makes the
            // value unusable as a request target, so reject it rather than persist it.
            if (uri.Port < 1 || uri.Port > 65535)
            {
                reason = "must use a port between 1 and 65535";
                return false;
            }

            // DnsSafeHost drops IPv6 brackets. TryGetIpAddress still strips them in case a
            // bracketed form arrives.
            if (IsBlockedHost(uri.DnsSafeHost))
            {
                reason = "must not target a loopback, link-local or cloud-metadata address";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates a URL that may carry a literal {0} merge field. The merge field may
        /// appear only after the origin (in the path, query or fragment), never in the
        /// authority, and the origin must pass the same structural checks as a plain URL.
        /// A value without a scheme has no host and is accepted.
        /// </summary>
        public static bool IsExpandoTemplateSafe(string url, out string reason)
        {
            reason = null;

            if (string.IsNullOrWhiteSpace(url))
                return true;

            // Uri reads '\' as '/' in http(s) URLs, so the authority split below must do the same.
            string trimmed = url.Trim().Replace('\\', '/');

            // A leading "//" would let the value name a host without any scheme, which would slip
            // past the "://" split below.
            if (trimmed.StartsWith("//", StringComparison.Ordinal))
            {
                reason = "must not be protocol-relative";
                return false;
            }

            // Only the first "://" counts, so a later "://" in the path or query stays part of the
            // path.
            int schemeEnd = trimmed.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0)
            {
                // No scheme, so no host: the {0} is confined to the path/query by construction.
                return true;
            }

            int authorityStart = schemeEnd + 3;
            int authorityEnd = trimmed.Length;
            // The authority runs up to the first '/', '?' or '#', or to the end of the string when
            // none appears. The userinfo, host and port all fall inside it.
            for (int i = authorityStart; i < trimmed.Length; i++)
            {
                char c = trimmed[i];
                if (c == '/' || c == '?' || c == '#')
                {
                    authorityEnd = i;
                    break;
                }
            }

            string authority = trimmed.Substring(authorityStart, authorityEnd - authorityStart);

            // '%' is rejected to stop percent-encoding disguising the host; '{' is rejected so
            // the merge field cannot stand in for the host itself.
            if (authority.IndexOf('%') >= 0 || authority.IndexOf('{') >= 0)
            {
                reason = "must not use a merge field or encoded character in the host or port";
                return false;
            }

            // Only the origin is checked. The path, query and fragment may hold the merge field
            // unparsed. This call does not require https, so an http origin passes here.
            return IsSafe(trimmed.Substring(0, authorityEnd), out reason);
        }

        public static bool IsBlockedHost(string host)
        {
            // Blank is reported as not blocked. Callers reject a missing host separately.
            if (string.IsNullOrWhiteSpace(host))
                return false;

            // A trailing dot marks a fully qualified name and names the same host.
            host = host.TrimEnd('.');

            // "localhost" and "*.localhost" always resolve to the loopback address.
            if (string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || host.EndsWith(".localhost", StringComparison.OrdinalIgnoreCase))
                return true;

            IPAddress address;
            // A host that is neither localhost nor an IP literal counts as unblocked. Names are
            // not resolved.
            return TryGetIpAddress(host, out address) && IsBlockedAddress(address);
        }

        private static bool TryGetIpAddress(string host, out IPAddress ip)
        {
            // IPv6 literals may arrive bracketed (e.g. "[::1]").
            string literal = host;
            if (literal.Length > 1 && literal[0] == '[' && literal[literal.Length - 1] == ']')
                literal = literal.Substring(1, literal.Length - 2);

            if (IPAddress.TryParse(literal, out ip))
                return true;

            // IPv4 written as a single 32-bit number (decimal, octal or hex) — several HTTP
            // stacks accept these and they are a classic SSRF bypass against the plain
            // dotted-quad shape.
            return TryParseNumericIPv4(literal, out ip);
        }

        private static bool TryParseNumericIPv4(string host, out IPAddress ip)
        {
            ip = null;

            long value;
            try
            {
                // Each branch is tried in turn. "0x7f000001" is read as hex, "017700000001" as
                // octal and "2130706433" as decimal, and all three map to 127.0.0.1.
                if (host.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                {
                    // A bare "0x" or one with non-hex digits is not numeric, so it is treated as
                    // an ordinary name.
                    if (host.Length == 2 || !IsAllHex(host, 2))
                        return false;
                    value = Convert.ToInt64(host.Substring(2), 16);
                }
                else if (host.Length > 1 && host[0] == '0' && IsAllInRange(host, '0', '7'))
                {
                    value = Convert.ToInt64(host, 8);
                }
                else if (IsAllInRange(host, '0', '9'))
                {
                    // A digit run too long for a long throws OverflowException. That is caught
                    // below and treated as a name.
                    value = long.Parse(host);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            // A 32-bit space only; anything wider is not an IPv4 address. Out-of-range
            // decimals such as "2130706433000" fall through to an ordinary public host.
            if (value < 0 || value > 0xFFFFFFFFL)
                return false;

            // GetBytes is host-endian. Reversing on little-endian gives network order, so
            // 0x7F000001 becomes 127,0,0,1.
            byte[] addressBytes = BitConverter.GetBytes((uint)value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(addressBytes);

            ip = new IPAddress(addressBytes);
            return true;
        }

        private static bool IsBlockedAddress(IPAddress ip)
        {
            // IPv4-mapped IPv6 (::ffff:127.0.0.1) reaches the same loopback as IPv4.
            IPAddress address = UnwrapMapped(ip);

            // Only loopback, link-local and unspecified ranges are blocked. Private ranges such as
            // 10/8 and 192.168/16 pass.
            if (address.AddressFamily == AddressFamily.InterNetwork)
            {
                byte[] b = address.GetAddressBytes();
                if (b[0] == 127) return true;                       // 127.0.0.0/8 loopback
                if (b[0] == 169 && b[1] == 254) return true;        // 169.254.0.0/16 link-local / metadata
                if (b[0] == 0) return true;                         // 0.0.0.0/8 unspecified
                return false;
            }

            if (address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                if (IPAddress.IPv6Loopback.Equals(address)) return true;   // ::1
                // IsIPv6LinkLocal covers fe80::/10. Unique-local fc00::/7 is not blocked.
                if (address.IsIPv6LinkLocal) return true;                  // fe80::/10
                if (IPAddress.IPv6Any.Equals(address)) return true;        // ::
                return false;
            }

            return false;
        }

        /// <summary>
        /// This returns the embedded IPv4 address only for the ::ffff:a.b.c.d layout. Any other
        /// IPv6 address is returned unchanged.
        /// </summary>
        private static IPAddress UnwrapMapped(IPAddress ip)
        {
            if (ip.AddressFamily != AddressFamily.InterNetworkV6)
                return ip;

            byte[] b = ip.GetAddressBytes();
            // The first ten bytes must all be zero for the mapped layout.
            for (int i = 0; i < 10; i++)
            {
                if (b[i] != 0)
                    return ip;
            }

            // bytes 10..11 = 0xffff for the IPv4-mapped layout.
            if (b[10] == 0xff && b[11] == 0xff)
                return ip.MapToIPv4();

            return ip;
        }

        /// <summary>
        /// For an empty string this returns true. The callers reach it only with non-empty hosts,
        /// or guard with Length &gt; 1.
        /// </summary>
        private static bool IsAllInRange(string s, char min, char max)
        {
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] < min || s[i] > max)
                    return false;
            }
            return true;
        }

        private static bool IsAllHex(string s, int start)
        {
            for (int i = start; i < s.Length; i++)
            {
                char c = s[i];
                bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
                if (!hex)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// FluentValidation support for the SSRF policy so it can be applied uniformly to
    /// any URL field.
    /// </summary>
    public static class SsrfUrlValidationExtensions
    {
        public static IRuleBuilderOptions<T, string> SsrfSafeUrl<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            return BuildRule(ruleBuilder, requireHttps: false);
        }

        public static IRuleBuilderOptions<T, string> SsrfSafeHttpsUrl<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            return BuildRule(ruleBuilder, requireHttps: true);
        }

        /// <summary>
        /// For URLs that may carry a {0} merge field after the origin.
        /// Use this instead of SsrfSafeHttpsUrl on fields that may hold such a template;
        /// the ordinary URLs keep SsrfSafeHttpsUrl so they stay on the strict check.
        /// </summary>
        public static IRuleBuilderOptions<T, string> SsrfSafeExpandoUrl<T>(this IRuleBuilder<T, string> ruleBuilder)
        {
            // Failure text comes from the policy's reason, for example "AuthoriseURL must not be
            // protocol-relative."
            return ruleBuilder
                .Must((rootObject, url, context) =>
                {
                    string reason;
                    bool valid = SsrfUrlPolicy.IsExpandoTemplateSafe(url, out reason);
                    if (!valid)
                        context.MessageFormatter.AppendArgument("SsrfReason", reason);
                    return valid;
                })
                .WithMessage("{PropertyName} {SsrfReason}.");
        }

        /// <summary>
        /// The SsrfReason argument is set only on failure, which is the only time the message is
        /// formatted.
        /// </summary>
        private static IRuleBuilderOptions<T, string> BuildRule<T>(IRuleBuilder<T, string> ruleBuilder, bool requireHttps)
        {
            return ruleBuilder
                .Must((rootObject, url, context) =>
                {
                    string reason;
                    bool valid = SsrfUrlPolicy.IsSafe(url, out reason, requireHttps);
                    if (!valid)
                        context.MessageFormatter.AppendArgument("SsrfReason", reason);
                    return valid;
                })
                .WithMessage("{PropertyName} {SsrfReason}.");
        }
    }
}
