/*
 * Contract for supplying an email template as one string.
 */
namespace Pelrobex.Utils.Mail
{
	public interface IEmailTemplateProvider
    {
		string GetTemplate();
    }
}
