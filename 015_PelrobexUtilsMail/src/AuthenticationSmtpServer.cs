/*
 * A ProxiedSmtpServer variant that only supplies the remote method name and function code; the
 * base class builds the request URL from them and posts the mail.
 */
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Mail
{
    public class AuthenticationSmtpServer : ProxiedSmtpServer
    {
        private const string MAIL_SEND_METHOD = "SendAuthenticationMail";
        private const string FUNCTION_CODE = "<AZURE_FUNCTION_CODE>";

        public AuthenticationSmtpServer(BaseUrlProvider urlProvider, ConfigurationServices configurationServices) 
            : base(urlProvider, configurationServices)
        {

        }
        protected override string SendMethod => MAIL_SEND_METHOD;

        protected override string FunctionCode => FUNCTION_CODE;
    }
}
