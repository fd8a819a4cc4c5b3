/*
 * Minimal SMTP sender contract: report connection state and send an Email.
 */
namespace Pelrobex.Utils.Mail
{
	public interface ISmtpServer
	{
		bool IsConnected { get; }
		void SendMail(Email email);
	}
}
