// The request body that ProxiedSmtpServer posts to the hosted mail relay (its model assembly is not in the tree):
// the members ProxiedSmtpServer sets, serialized by Json.NET under these names.
using System.Collections.Generic;

namespace Pelrobex.Services.MailSend.Model
{
    public class SendMailRequest
    {
        public string SerialNumber { get; set; }
        public Mail Email { get; set; }
    }

    public class Mail
    {
        public string To { get; set; }
        public string CC { get; set; }
        public string BCC { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<EmailAttachment> Attachments { get; set; }
    }

    public class EmailAttachment
    {
        public string Name { get; set; }
        public string Cid { get; set; }
        public string Base64Content { get; set; }
    }
}
