/*
 * Factory contract that builds an IEmailServerController from a POP server id and tracer,
 * optionally with explicit MailReaderSettings.
 */
using Pelrobex.Log;

namespace Pelrobex.Utils.Mail
{
	public interface IEmailServerControllerFactory
	{
		IEmailServerController CreateEmailServerController(string popServerId, ITracerSlim tracer);
		IEmailServerController CreateEmailServerController(string popServerId, MailReaderSettings settings, ITracerSlim tracer);
	}
}
