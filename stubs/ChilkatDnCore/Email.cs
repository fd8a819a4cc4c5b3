// Stand-in for Chilkat (ChilkatDnCore), which is not served: Email (a message being composed or one
// fetched from a mailbox) and EmailBundle. Messages are built and parsed with MimeKit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MimeKit.Utils;

namespace Chilkat
{
    public class Email
    {
        /// <summary>An attachment or a related (inline, Content-ID) item.</summary>
        private sealed class Part
        {
            public string Name;
            public byte[] Data;
            public string ContentId;
        }

        private readonly List<MailboxAddress> _to = new List<MailboxAddress>();
        private readonly List<MailboxAddress> _cc = new List<MailboxAddress>();
        private readonly List<MailboxAddress> _bcc = new List<MailboxAddress>();
        private readonly List<Part> _attachments = new List<Part>();
        private readonly List<Part> _related = new List<Part>();
        private string _textBody;
        private string _htmlBody;
        private string _receivedHeader;

        /// <summary>
        /// The stub stores this value but never reads it when it builds or parses a message.
        /// Chilkat uses Charset as the charset of the message it composes.
        /// </summary>
        public string Charset { get; set; } = "utf-8";
        public string Subject { get; set; } = string.Empty;
        public string FromAddress { get; set; }
        public string FromName { get; set; }
        public string Uidl { get; internal set; }

        public string From
        {
            get { return string.IsNullOrEmpty(FromAddress) ? string.Empty : new MailboxAddress(FromName, FromAddress).ToString(); }
        }

        /// <summary>The header block: as received for a fetched message, else as it will be sent.</summary>
        public string Header
        {
            get
            {
                if (_receivedHeader != null) return _receivedHeader;
                using (var stream = new MemoryStream())
                {
                    ToMimeMessage().Headers.WriteTo(stream);
                    return Encoding.UTF8.GetString(stream.ToArray());
                }
            }
        }

        /// <summary>The plain-text body, or the HTML body where the message has no plain-text one.</summary>
        public string Body
        {
            get { return _textBody ?? _htmlBody ?? string.Empty; }
            set { _textBody = value; }
        }

        public int NumTo { get { return _to.Count; } }
        public int NumCC { get { return _cc.Count; } }
        public int NumBcc { get { return _bcc.Count; } }
        public int NumAttachments { get { return _attachments.Count; } }
        public int NumRelatedItems { get { return _related.Count; } }

        public string GetTo(int index) { return index < _to.Count ? _to[index].ToString() : null; }
        public string GetCC(int index) { return index < _cc.Count ? _cc[index].ToString() : null; }
        public string GetBcc(int index) { return index < _bcc.Count ? _bcc[index].ToString() : null; }

        public bool AddTo(string friendlyName, string emailAddress) { return AddAddress(_to, friendlyName, emailAddress); }
        public bool AddCC(string friendlyName, string emailAddress) { return AddAddress(_cc, friendlyName, emailAddress); }
        public bool AddBcc(string friendlyName, string emailAddress) { return AddAddress(_bcc, friendlyName, emailAddress); }

        public string GetHtmlBody()
        {
            return _htmlBody ?? string.Empty;
        }

        public byte[] GetMbHtmlBody(string charset)
        {
            return Encoding.GetEncoding(charset).GetBytes(_htmlBody ?? string.Empty);
        }

        public bool SetMbHtmlBody(string charset, byte[] inData)
        {
            _htmlBody = Encoding.GetEncoding(charset).GetString(inData);
            return true;
        }

        /// <summary>Sets the HTML body, sent as the alternative to any plain-text body.</summary>
        public bool AddHtmlAlternativeBody(string body)
        {
            _htmlBody = body;
            return true;
        }

        /// <summary>Adds an inline item and returns its Content-ID, for "cid:" references in the HTML.</summary>
        public string AddRelatedData(string fileName, byte[] inData)
        {
            var contentId = MimeUtils.GenerateMessageId();
            _related.Add(new Part { Name = fileName, Data = inData, ContentId = contentId });
            return contentId;
        }

        public string GetRelatedFilename(int index) { return index < _related.Count ? _related[index].Name : null; }

        public bool AddDataAttachment(string fileName, byte[] content)
        {
            _attachments.Add(new Part { Name = fileName, Data = content });
            return true;
        }

        public string GetAttachmentFilename(int index) { return index < _attachments.Count ? _attachments[index].Name : null; }
        public string GetAttachmentContentID(int index) { return index < _attachments.Count ? _attachments[index].ContentId : null; }
        public byte[] GetAttachmentData(int index) { return index < _attachments.Count ? _attachments[index].Data : null; }

        public void DropAttachments()
        {
            _attachments.Clear();
        }

        public bool DropSingleAttachment(int index)
        {
            if (index < 0 || index >= _attachments.Count) return false;
            _attachments.RemoveAt(index);
            return true;
        }

        private static bool AddAddress(List<MailboxAddress> list, string friendlyName, string emailAddress)
        {
            MailboxAddress mailbox;
            if (!MailboxAddress.TryParse(emailAddress, out mailbox)) return false;
            list.Add(new MailboxAddress(friendlyName, mailbox.Address));
            return true;
        }

        internal MimeMessage ToMimeMessage()
        {
            var message = new MimeMessage { Subject = Subject ?? string.Empty };
            if (!string.IsNullOrEmpty(FromAddress))
                message.From.Add(new MailboxAddress(FromName, FromAddress));
            message.To.AddRange(_to);
            message.Cc.AddRange(_cc);
            message.Bcc.AddRange(_bcc);

            var builder = new BodyBuilder { TextBody = _textBody, HtmlBody = _htmlBody };
            foreach (var item in _related)
            {
                builder.LinkedResources.Add(new MimePart(MimeTypes.GetMimeType(item.Name))
                {
                    Content = new MimeContent(new MemoryStream(item.Data)),
                    ContentId = item.ContentId,
                    ContentTransferEncoding = ContentEncoding.Base64
                });
            }
            foreach (var item in _attachments)
            {
                var attachment = builder.Attachments.Add(item.Name, item.Data);
                if (item.ContentId != null) attachment.ContentId = item.ContentId;
            }
            message.Body = builder.ToMessageBody();
            return message;
        }

        internal static Email FromMimeMessage(MimeMessage message, string uidl)
        {
            var email = new Email { Uidl = uidl, Subject = message.Subject ?? string.Empty };
            var from = message.From.Mailboxes.FirstOrDefault();
            if (from != null)
            {
                email.FromAddress = from.Address;
                email.FromName = from.Name;
            }
            email._to.AddRange(message.To.Mailboxes);
            email._cc.AddRange(message.Cc.Mailboxes);
            email._bcc.AddRange(message.Bcc.Mailboxes);
            email._textBody = message.TextBody;
            email._htmlBody = message.HtmlBody;
            foreach (var entity in message.Attachments)
                email._attachments.Add(new Part { Name = entity.ContentDisposition?.FileName ?? entity.ContentType.Name, Data = Decode(entity), ContentId = entity.ContentId });
            foreach (var part in message.BodyParts.OfType<MimePart>().Where(p => !p.IsAttachment && p.ContentId != null))
                email._related.Add(new Part { Name = part.FileName ?? part.ContentLocation?.ToString(), Data = Decode(part), ContentId = part.ContentId });
            using (var stream = new MemoryStream())
            {
                message.Headers.WriteTo(stream);
                email._receivedHeader = Encoding.UTF8.GetString(stream.ToArray());
            }
            return email;
        }

        /// <summary>A message of which only the header block was fetched.</summary>
        internal static Email FromHeaders(HeaderList headers, string uidl)
        {
            using (var stream = new MemoryStream())
            {
                headers.WriteTo(stream);
                stream.Write(new byte[] { 13, 10 }, 0, 2);
                stream.Position = 0;
                return FromMimeMessage(MimeMessage.Load(stream), uidl);
            }
        }

        private static byte[] Decode(MimeEntity entity)
        {
            using (var stream = new MemoryStream())
            {
                if (entity is MimePart part)
                    part.Content?.DecodeTo(stream);
                else if (entity is MessagePart attached)
                    attached.Message?.WriteTo(stream);
                else
                    entity.WriteTo(stream);
                return stream.ToArray();
            }
        }
    }

    public class EmailBundle : IEnumerable<Email>
    {
        private readonly List<Email> _emails = new List<Email>();

        internal void Add(Email email)
        {
            _emails.Add(email);
        }

        public int MessageCount
        {
            get { return _emails.Count; }
        }

        public Email GetEmail(int index)
        {
            return index >= 0 && index < _emails.Count ? _emails[index] : null;
        }

        public StringArray GetUidls()
        {
            var uidls = new StringArray();
            foreach (var email in _emails)
                uidls.Append(email.Uidl);
            return uidls;
        }

        public IEnumerator<Email> GetEnumerator()
        {
            return _emails.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
