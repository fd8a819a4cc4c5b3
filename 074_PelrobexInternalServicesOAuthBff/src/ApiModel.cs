/*
 * Eight string constants in register and merge pairs, one pair each for OAuth, connector, POP3 and
 * SMTP authentication. Each constant's value is its own name in PascalCase, prefixed with Register
 * or Merge.
 */
namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class ApiModel
    {
        public const string REGISTER_OAUTH = "RegisterOauthAuthentication";
        public const string MERGE_OAUTH = "MergeOauthAuthentication";
        public const string REGISTER_CONNECTOR = "RegisterConnectorAuthentication";
        public const string MERGE_CONNECTOR = "MergeConnectorAuthentication";
        public const string REGISTER_POP3 = "RegisterPop3Authentication";
        public const string MERGE_POP3 = "MergePop3Authentication";
        public const string REGISTER_SMTP = "RegisterSmtpAuthentication";
        public const string MERGE_SMTP = "MergeSmtpAuthentication";
    }
}
