// A monitor (MONITOR row naming a job's e-mail reader) listens to the reader's mailbox; a mail there makes the
// service run the job through IntManEng, which reads the mail's attachment.
using System.IO;
using System.Text;
using Mail.Tests;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Mail;
using Xunit;

namespace Scheduler.Tests
{
    [Collection(nameof(SchedulerFixture))]
    public sealed class MonitorTests
    {
        private readonly SchedulerFixture _fixture;

        public MonitorTests(SchedulerFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public void MailForAMonitoredEmailReaderRunsItsJob()
        {
            using var mail = new MailServer();
            // The row the reader names by its ID 'MAILBOX': host and port point at the local
            // MailServer's POP3 listener, and the password is stored encrypted the same way the
            // fixture stores its connection string.
            _fixture.Execute("INSERT INTO EMAILSERVERS (ID, TENANTID, DESCRIPTION, TYPE, HOST, PORT, USERNAME, PASSWORD, SVRTYPE) " +
                             "VALUES ('MAILBOX', @tenant, 'orders', @pop3, '127.0.0.1', @port, @user, @password, @auth)",
                ("@tenant", SchedulerFixture.TenantId), ("@pop3", (int)EMailServerType.POP3), ("@port", mail.Pop3Port),
                ("@user", MailServer.USER), ("@password", Encryption.EncryptString(MailServer.PASSWORD)), ("@auth", (int)PopServerAuthType.POPAuth));
            string data = Directory.CreateDirectory(Path.Combine(_fixture.Root, "monjob")).FullName;
            JobDefinition job = _fixture.CopyJob("MONJOB", data);
            // CopyJob names its reader jobId plus "R", so this is the CSV reader, switched here
            // from the folder to the mailbox.
            TransformDefinition reader = job.TransformDefinitionByHash("MONJOBR");
            reader.IOController.Type = IOControllerType.eEmailController;
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST, "MAILBOX");
            // The filter Orders* matches the subject "Orders 7" sent below, and with data as
            // attachment the CSV lines are read from orders.csv rather than the mail body.
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER, "Orders*");
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_EMAIL_IO_DATA_AS_ATTACHMENT, "True");
            reader.IOController.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, "utf-8");
            _fixture.AddJob(job);
            // The monitor is found by job ID and the reader's hash code, and its TYPE matches the
            // reader's email controller type.
            _fixture.Execute("INSERT INTO MONITOR (TENANTID, ENABLED, JOB_ID, TFM_HASH, TYPE) VALUES (@tenant, 1, 'MONJOB', @hash, @email)",
                ("@tenant", SchedulerFixture.TenantId), ("@hash", reader.HashCode), ("@email", (int)IOControllerType.eEmailController));
            _fixture.StartService();

            // The mail is sent only after the service has been started; its two CSV lines come
            // back quoted by the writer, one per line of out.csv.
            Send(mail, "Orders 7", "M001\r\nM002\r\n");

            // The listener polls its mailbox every minute.
            Assert.Equal(new[] { "\"M001\"", "\"M002\"" }, SchedulerFixture.WaitForFile(Path.Combine(data, "out.csv"), 150));
        }

        /// <summary>
        /// Sends one mail through the local MailServer's SMTP port, with the CSV as a UTF-8
        /// attachment named orders.csv; the SMTP server is disposed after sending.
        /// </summary>
        private static void Send(MailServer server, string subject, string csv)
        {
            var emails = new EmailFactory(null);
            var smtp = new SmtpServerFactory(null, null).CreateSmtpServer(new SmtpDto { Type = SmtpServerType.Smtp, Host = "127.0.0.1", Port = server.SmtpPort }, new NullTracerSlim());
            var email = emails.Create();
            email.ReplyTo = "Supplier <supplier@example.com>";
            email.To = "orders@example.com";
            email.Subject = subject;
            email.Body = "orders attached";
            email.Attachments.Add(new Attachment { Name = "orders.csv", Data = Encoding.UTF8.GetBytes(csv) });
            smtp.SendMail(email);
            ((System.IDisposable)smtp).Dispose();
        }
    }
}
