/*
 * Factory contract yielding ISmtpServer instances via GetFirst, by server id, or from SmtpDto
 * settings.
 */
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Log;

namespace Pelrobex.Utils.Mail
{
	public interface ISmtpServerFactory
	{
		ISmtpServer GetFirst();
		ISmtpServer CreateSmtpServerController(string smtpServerId, ITracerSlim tracer);
		ISmtpServer CreateSmtpServer(SmtpDto smtpDto, ITracerSlim tracer);
	}
}
