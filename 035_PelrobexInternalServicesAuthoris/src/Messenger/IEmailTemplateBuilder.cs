/*
 * Builds email bodies for password reset and email confirmation from a user name and link.
 */
namespace Pelrobex.InternalServices.Authorisation.Messenger;

public interface IEmailTemplateBuilder {
    string BuildPasswordResetEmail(string userName, string resetLink);
    string BuildEmailConfirmationEmail(string userName, string confirmLink);
}
