/*
 * Fills embedded HTML email templates for password reset and email confirmation. Each one loads
 * its resource, applies the shared user-name and year replacements, then inserts its own link.
 */
using Pelrobex.Utils;
using System.Text.Encodings.Web;

namespace Pelrobex.InternalServices.Authorisation.Messenger
{
    public class EmailTemplateBuilder : IEmailTemplateBuilder
    {
        private const string PASSWORD_RESET_TEMPLATE = "PasswordResetTemplate.html";
        private const string EMAIL_CONFIRMATION_TEMPLATE = "EmailConfirmationTemplate.html";
        private const string RESOURCE_NAMESPACE = "Pelrobex.InternalServices.Authorisation.Resources";

        public string BuildPasswordResetEmail(string userName, string resetLink)
        {
            string template = LoadTemplate(PASSWORD_RESET_TEMPLATE);
            // The link is inserted after the common replacements, so placeholder text inside it is
            // left unchanged.
            return ApplyCommonReplacements(template, userName)
                .Replace("{RESET_LINK}", resetLink);
        }

        public string BuildEmailConfirmationEmail(string userName, string confirmLink)
        {
            string template = LoadTemplate(EMAIL_CONFIRMATION_TEMPLATE);
            return ApplyCommonReplacements(template, userName)
                .Replace("{CONFIRM_LINK}", confirmLink);
        }

        /// <summary>
        /// The resource name is the namespace plus the file name, for example
        /// Pelrobex.InternalServices.Authorisation.Resources.PasswordResetTemplate.html, looked up
        /// in this assembly.
        /// </summary>
        private static string LoadTemplate(string templateName)
        {
            using Stream stream = ResourceHelper.GetEmbeddedResource(RESOURCE_NAMESPACE + "." + templateName, typeof(EmailTemplateBuilder).Assembly);
            using StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        private static string ApplyCommonReplacements(string template, string userName)
        {
            string displayName = userName.Contains('@') ? userName.Split('@')[0] : userName;
            // The name is HTML-encoded before it is inserted; the year comes from local time, not
            // UTC.
            return template
                .Replace("{USER_NAME}", HtmlEncoder.Default.Encode(displayName))
                .Replace("{YEAR}", DateTime.Now.Year.ToString());
        }
    }
}
