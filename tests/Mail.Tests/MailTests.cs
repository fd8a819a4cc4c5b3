/*
 * End-to-end tests that send mails through the SMTP controller to a local MailServer and read them
 * back through the POP3 and IMAP controllers that EmailServerControllerFactory builds. Each test
 * narrows the read with a subject wildcard, checks the subject, body, reply-to and attachment
 * bytes, and then deletes the matching mail. A third test runs the same read through the email IO
 * controller adapter of a CSV reader transform, which finds its server by id through a minimal
 * IMediator. The last test checks how a template wraps an HTML body. Each test that needs a server
 * starts its own MailServer and disposes it at the end, so no mailbox is shared between tests.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Repository.Pop;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOControllers;
using Pelrobex.JobDefinition;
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
        /// <summary>
        /// Built with a null template provider. Send uses it to build outgoing mails, and every
        /// controller factory in these tests receives it too.
        /// </summary>
        private static readonly IEmailFactory Emails = new EmailFactory(null);
        /// <summary>
        /// Attached to every sent mail and compared byte for byte with what each reader returns, so
        /// the CRLF line ends are part of the expected value.
        /// </summary>
        private static readonly byte[] Csv = Encoding.UTF8.GetBytes("sku,qty\r\nA-1,2\r\n");

        [Fact]
        public void MailSentThroughSmtpIsReadFilteredAndDeletedThroughPop3()
        {
            using var server = new MailServer();
            // Two mails are sent and only one matches the filter, so Assert.Single below proves
            // that the "Newsletter" mail was left out.
            Send(server, "Invoice 1001");
            Send(server, "Newsletter");
            var factory = new EmailServerControllerFactory(null, Emails);

            using (var pop = factory.CreateEmailServerController(Account(EMailServerType.POP3, server.Pop3Port), new NullTracerSlim()))
            {
                // The "Invoice*" wildcard matches subjects that start with "Invoice", which is
                // "Invoice 1001" but not "Newsletter".
                var emails = pop.RetrieveEmails(new EmailConnectorFilter { SubjectFilter = "Invoice*" });

                var email = Assert.Single(emails);
                Assert.Equal("Invoice 1001", email.Subject);
                Assert.Contains("Total 42.00", email.Body);
                Assert.Equal("accounts@supplier.example", EmailAddress.Parse(email.ReplyTo).Address);
                var attachment = Assert.Single(email.Attachments);
                Assert.Equal("invoice.csv", attachment.Name);
                Assert.Equal(Csv, attachment.Data);
                // The whole retrieved list, here one mail, is deleted inside the first session.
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

            // The IsSeen checks below expect the IMAP read to mark only the matched mail as seen
            // on the server, while the unmatched "Newsletter" stays unseen.
            var email = Assert.Single(imap.RetrieveEmails(new EmailConnectorFilter { SubjectFilter = "Invoice*" }));
            Assert.Equal("Invoice 1002", email.Subject);
            Assert.Equal(Csv, Assert.Single(email.Attachments).Data);
            Assert.True(server.IsSeen("Invoice 1002"));
            Assert.False(server.IsSeen("Newsletter"));

            // The controller the factory returns for IMAP must also implement IEmailFolders for
            // this cast to succeed. Its folders are then listed like directories under the root
            // "/".
            using var folders = new ImapFileSystem((IEmailFolders)imap);
            Assert.Equal(new[] { "/INBOX", "/Trash" }, folders.Directory.GetDirectories("/"));

            // Unlike POP3, the count already drops to 1 in the same IMAP session after deleting
            // one of the two mails.
            imap.DeleteMail(email);
            Assert.Equal(1, imap.Count());
        }

        [Fact]
        public void EmailReaderDeletesEachMailItReadFromThePop3Server()
        {
            using var server = new MailServer();
            Send(server, "Orders 7");
            Send(server, "Newsletter");
            var job = new JobDefinition { JobId = "ORDERS" };
            TransformDefinition reader = job.CreateTransform(null, "ORDERS0", TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
            // Switches the reader's input to the email controller. The properties below set the
            // server id, the subject filter and deletion after reading.
            reader.IOController.Type = IOControllerType.eEmailController;
            // "mailbox" is the Id that Account gives the PopDto, and it is the only id for which
            // PopServers returns the account.
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST, "mailbox");
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER, "Orders*");
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_DELETE_FROM_SERVER, bool.TrueString);
            // This factory receives PopServers instead of null, so looking up a server by id, as
            // at the end of the test, goes through PopServers.Send.
            var factory = new EmailServerControllerFactory(new PopServers(Account(EMailServerType.POP3, server.Pop3Port)), Emails);
            var adapter = new EMailIOControllerAdapter(reader, reader.IOController.Options,
                new TransformAuditController(job.JobId, 1, "test", false, null, new NoTraces()), factory, null);

            // One "Orders 7" mail matches the filter, so the adapter expects data before any
            // fetch.
            Assert.False(adapter.EOF);
            // The first fetch yields the CSV attachment of the single matching mail, and EOF turns
            // true after it, so one mail gives one binary payload.
            Assert.Equal(Csv, adapter.FetchNextBinaryData());
            Assert.True(adapter.EOF);

            // A fresh session opened by id finds only "Newsletter", which shows the read mail was
            // deleted from the server and the unmatched one was kept.
            using (var pop = factory.CreateEmailServerController("mailbox", new NullTracerSlim()))
                Assert.Equal("Newsletter", Assert.Single(pop.RetrieveEmails()).Subject);
        }

        [Fact]
        public void HtmlBodyIsPlacedWholeBeforeTheTemplatesClosingBodyTag()
        {
            // With a template whose body is empty, the assigned HTML is expected unchanged
            // directly before </body>, with nothing else added.
            var email = new EmailFactory(new Template("<html><body></body></html>")).Create();
            email.UseInternalStyleSheet = true;
            email.Body = "<p>Total 42.00</p>";

            Assert.Equal("<html><body><p>Total 42.00</p></body></html>", email.Body);
        }

        /// <summary>
        /// Sends one mail through a fresh SMTP controller on the server's SMTP port and disposes
        /// the controller afterwards. Every mail gets the same reply-to, recipient, body and
        /// attachment, so tests tell the mails apart by subject only.
        /// </summary>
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

        /// <summary>The stored mail server the mediator hands out (038's GetByIdRequest).</summary>
        private sealed class PopServers : IMediator
        {
            /// <summary>
            /// The only server this mediator knows.
            /// </summary>
            private readonly PopDto _account;

            public PopServers(PopDto account) => _account = account;

            /// <summary>
            /// Casts any typed request to GetByIdRequest and returns the account when its
            /// PopServerId equals the account's Id, otherwise null. Any other request type fails
            /// the cast with InvalidCastException.
            /// </summary>
            public Task<TResponse> Send<TResponse>(IRequest<TResponse> request, CancellationToken cancellationToken = default)
                => Task.FromResult((TResponse)(object)(((GetByIdRequest)(object)request).PopServerId == _account.Id ? _account : null));

            /// <summary>
            /// The remaining members throw NotSupportedException, so the code under test may use
            /// only the typed Send.
            /// </summary>
            public Task<object> Send(object request, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task Publish(object notification, CancellationToken cancellationToken = default) => throw new NotSupportedException();
            public Task Publish<TNotification>(TNotification notification, CancellationToken cancellationToken = default) where TNotification : INotification => throw new NotSupportedException();
        }

        /// <summary>The configured email template (015's EmailTemplateProvider reads it from the configuration folder).</summary>
        private sealed class Template : IEmailTemplateProvider
        {
            private readonly string _html;

            public Template(string html) => _html = html;

            /// <summary>
            /// Returns the same fixed HTML on every call.
            /// </summary>
            public string GetTemplate() => _html;
        }

        /// <summary>
        /// Discards every trace and holds nothing to release.
        /// </summary>
        private sealed class NoTraces : Pelrobex.JobDefinition.Data.ITraceWriter
        {
            public void WriteTrace(string jobId, Pelrobex.JobDefinition.Data.TraceEventArgs tracerDto) { }
            public void Dispose() { }
        }
    }
}
