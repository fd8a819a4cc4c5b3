/*
 * Builds and sends an SMTP test message: the alt value picks one of three resource texts, each
 * followed by a linked image, and the email group's addresses fill the recipients before the
 * supplied server sends it.
 */
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Mail
{
	public class TestEmail
	{
		public static void SendTestMail(ISmtpServer smtpSvr, EmailGroupDto emailGroup, int alt, IEmailFactory emailFactory)
		{
			string body = string.Empty;

			// Only 1 and 2 select the alternate bodies; any other value, including 0 or a
			// negative, falls to the standard test text.
			switch (alt)
			{
				case 1:
					body = HtmlEmailBuilder.FormatText(MailRsrc.SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_SOUP, "body");
					body += HtmlEmailBuilder.FormatText("<a href=\"https://en.wikipedia.org/wiki/The_Soup_Nazi\"><img src=\"http://www.vendor.example/IManTestEml/soupnazi.jpg\" /></a>", "body");
					break;
				case 2:
					body = HtmlEmailBuilder.FormatText(MailRsrc.SMTP_SERVER_TEST_EML_BODY_EASTER_EGG_JACKIE, "body");
					body += HtmlEmailBuilder.FormatText("<a href=\"https://en.wikipedia.org/wiki/Jackie_Chiles\"><img src=\"http://www.vendor.example/IManTestEml/jackiechiles.jpg\" /></a>", "body");
					break;
				default:
					body = HtmlEmailBuilder.FormatText(MailRsrc.SMTP_SERVER_TEST_EML_BODY, "body");
					body += HtmlEmailBuilder.FormatText("<a href=\"http://www.vendor.example\"><img src=\"http://www.vendor.example/IManTestEml/PelrobexInverseLogo.png\" /></a>", "body");
					break;
			}

			// The factory's email comes pre-loaded with an inline stylesheet, which
			// UseInternalStyleSheet below turns on.
			Email testEmail = emailFactory.Create();
			// The group's FromAddress is used as ReplyTo, not as a sender field.
			testEmail.ReplyTo = emailGroup.FromAddress;
			testEmail.To = emailGroup.ToAddress;
			testEmail.CC = emailGroup.CCAddress;
			testEmail.Bcc = emailGroup.BCCAddress;
			testEmail.Subject = MailRsrc.SMTP_SERVER_TEST_EML_SUBJECT;
			testEmail.UseInternalStyleSheet = true;
			testEmail.Body = body;

			// Send mail
			smtpSvr.SendMail(testEmail);
		}
	}
}
