using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Pop
{
    /// <summary>
    /// Standard IANA ports for POP3 and IMAP4 email servers.
    /// </summary>
    public static class EMailServerPorts
    {
        /// <summary>POP3 standard port — wire traffic unencrypted after connection.</summary>
        public const int POP3_UNSECURED = 110;

        /// <summary>POP3S — implicit TLS from the first byte (RFC 8314).</summary>
        public const int POP3_SECURE = 995;

        /// <summary>IMAP4 standard port — wire traffic unencrypted after connection.</summary>
        public const int IMAP_UNSECURED = 143;

        /// <summary>IMAP4S — implicit TLS from the first byte (RFC 8314).</summary>
        public const int IMAP_SECURE = 993;

        /// <summary>
        /// Default port for the supplied (server type, protocol) pair.
        /// </summary>
        public static int Default(EMailServerType type, PopServerProtocol protocol)
        {
            // Only TLS selects a secure port; every other protocol value gets the unencrypted
            // port.
            bool security = protocol == PopServerProtocol.TLS;

            // Any server type other than IMAP falls through to the POP3 ports.
            if (type == EMailServerType.IMAP)
            {
                // For example, IMAP with TLS gives 993, and IMAP with any other protocol gives
                // 143.
                return security ? IMAP_SECURE : IMAP_UNSECURED;
            }

            // For example, POP3 with TLS gives 995, and POP3 with any other protocol gives 110.
            return security ? POP3_SECURE : POP3_UNSECURED;
        }

        /// <summary>
        /// True when the protocol is TLS, for which Default gives the implicit-TLS port of either
        /// server type (995 or 993).
        /// </summary>
        public static bool UsesImplicitTls(EMailServerType type, PopServerProtocol protocol)
        {
            return protocol == PopServerProtocol.TLS;
        }
    }
}
