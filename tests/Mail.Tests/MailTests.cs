using System;
using System.Text;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.FileSystem.Imap;
using Pelrobex.Utils.Mail;
using Xunit;

namespace Mail.Tests
{
    public class MailTests
    {
        private static readonly IEmailFactory Emails = new EmailFactory(null);
        private static readonly byte[] Csv = Encoding.UTF8.GetBytes("sku,qty\r\nA-1,2\r\n");

        [Fact]
        public void MailSentThroughSmtpIsReadFilteredAndDeletedThroughPop3()
        {
            using var server = new MailServer();
            Send(server, "Invoice 1001");
            Send(server, "Newsletter");
            var factory = new EmailServerControllerFactory(null, Emails);

            using (var pop = factory.CreateEmailServerController(Account(EMailServerType.POP3, server.Pop3Port), new NullTracerSlim()))
            {
                var emails = pop.RetrieveEmails(new EmailConnectorFilter { SubjectFilter = "Invoice*" });

                var email = Assert.Single(emails);
                Assert.Equal("Invoice 1001", email.Subject);
                Assert.Contains("Total 42.00", email.Body);
                Assert.Equal("accounts@supplier.example", EmailAddress.Parse(email.ReplyTo).Address);
                var attachment = Assert.Single(email.Attachments);
                Assert.Equal("invoice.csv", attachment.Name);
                Assert.Equal(Csv, attachment.Data);
                pop.DeleteMails(emails);
            }

            // The deletion is committed when the session ends.
            using (var pop = factory.CreateEmailServerController(Account(EMailServerType.POP3, server.Pop3Port), new NullTracerSlim()))
                Assert.Equal(1, pop.Count());
        }

        [Fact]
        public void MailSentThroughSmtpIsReadThroughImapWhoseFoldersAreBrowsed()
        {
            using var server = new MailServer();
            Send(server, "Invoice 1002");
            Send(server, "Newsletter");
            var factory = new EmailServerControllerFactory(null, Emails);
            var imap = factory.CreateEmailServerController(Account(EMailServerType.IMAP, server.ImapPort), new NullTracerSlim());

            var email = Assert.Single(imap.RetrieveEmails(new EmailConnectorFilter { SubjectFilter = "Invoice*" }));
            Assert.Equal("Invoice 1002", email.Subject);
            Assert.Equal(Csv, Assert.Single(email.Attachments).Data);
            Assert.True(server.IsSeen("Invoice 1002"));
            Assert.False(server.IsSeen("Newsletter"));

            using var folders = new ImapFileSystem((IEmailFolders)imap);
            Assert.Equal(new[] { "/INBOX", "/Trash" }, folders.Directory.GetDirectories("/"));

            imap.DeleteMail(email);
            Assert.Equal(1, imap.Count());
        }

        private static void Send(MailServer server, string subject)
        {
            var dto = new SmtpDto { Type = SmtpServerType.Smtp, Host = "127.0.0.1", Port = server.SmtpPort };
            var smtp = new SmtpServerFactory(null, null).CreateSmtpServer(dto, new NullTracerSlim());
            var email = Emails.Create();
            email.ReplyTo = "Accounts <accounts@supplier.example>";
            email.To = "orders@example.com";
            email.Subject = subject;
            email.Body = "<p>Total 42.00</p>";
            email.Attachments.Add(new Attachment { Name = "invoice.csv", Data = Csv });
            smtp.SendMail(email);
            ((IDisposable)smtp).Dispose();
        }

        private static PopDto Account(EMailServerType type, int port)
        {
            return new PopDto
            {
                Id = "mailbox",
                Type = type,
                ServerAuthenticationType = PopServerAuthType.POPAuth,
                Host = "127.0.0.1",
                Port = port,
                UserName = MailServer.USER,
                Password = MailServer.PASSWORD,
                ConnectTimeout = 10,
                ReadTimeout = 10
            };
        }
    }
}
