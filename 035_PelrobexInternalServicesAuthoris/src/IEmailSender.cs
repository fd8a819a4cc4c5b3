/*
 * Abstraction for sending an HTML email with a subject to one address.
 */
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Authorisation;

public interface IEmailSender {
	Task SendEmailAsync(string email, string subject, string htmlMessage);
}
