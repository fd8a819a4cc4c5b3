/*
 * Internal tag separating SMTP and POP requests; zero is no member.
 */
namespace Pelrobex.Utils.Mail
{
	internal enum RequestType
	{
		Smtp = 1,
		Pop = 2
	}
}
