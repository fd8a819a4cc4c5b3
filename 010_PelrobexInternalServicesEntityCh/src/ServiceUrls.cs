/*
 * Holds thirteen string constants, one per kind of check, each a bare name with no host or path
 * separator.
 */
namespace Pelrobex.InternalServices.EntityCheck.Model
{
    /// <summary>
    /// Constant names and values differ, for example SMTP_CHECK is "SmtpServerCheck", so search by
    /// value too; being const, each value is compiled into its callers, which must be rebuilt if it
    /// changes.
    /// </summary>
    public class ServiceUrls
    {
        public const string LOOKUP_CHECK = "LookupCheck";
        public const string WEBSERVICE_LOOKUP_CHECK = "WebserviceLookupCheck";
        public const string WEBSERVICE_BEHAVIOUR_CHECK = "WebserviceBehaviourCheck";
        public const string DATABASE_CHECK = "DatabaseCheck";
        public const string CUSTOM_SCRIPT_CHECK = "CustomScriptCheck";
        public const string SMTP_CHECK = "SmtpServerCheck";
        public const string POP3_CHECK = "PopServerCheck";
        public const string BASIC_AUTH_CHECK = "HttpBasicAuthCheck";
        public const string OAUTH_CHECK = "HttpOAuthCheck";
        public const string EMAIL_GROUP_CHECK = "EmailGroupCheck";
        public const string SIMPLE_EMAIL_GRP_CHECK = "SimpleEmailGroupConnectionCheck";
        public const string SYSTEM_CONNECTOR_CHECK = "SystemConnectorCheck";
        public const string FTP_CHECK = "FTPServerCheck";
    }
}
