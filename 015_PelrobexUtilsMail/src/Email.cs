/*
 * Wraps a Chilkat.Email and exposes address, subject and body properties over it; the wrapped
 * message is the only store of state. Address setters parse semicolon-separated lists through
 * EmailAddress and add each entry with the matching Chilkat add call. The Body setter depends on
 * flags set beforehand. With IsHtml it wraps the text in the template when UseInternalStyleSheet
 * is on. With EmbedReferencedImagesAsMime it then downloads each referenced image, adds it as
 * related content and rewrites the img src to a cid: reference. All three flags must therefore be
 * set before Body is assigned, and the Body getter reads back through the same flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Chilkat;
using HtmlAgilityPack;

using Pelrobex.Utils.Mail.Resources;

namespace Pelrobex.Utils.Mail
{
    public class Email
    {
        private static Encoding Utf8Encoding = Encoding.UTF8;
        private readonly Chilkat.Email _mail;
        private string _body;
        private string _header;
        private IEmailTemplateProvider _emailTemplateProvider;
        private string _fakeUidl;

        /// <summary>
        /// Starts a new empty message whose charset is UTF-8's web name.
        /// </summary>
        public Email(IEmailTemplateProvider emailTemplateProvider) : this(new Chilkat.Email { Charset = Utf8Encoding.WebName}, emailTemplateProvider) { }

        internal Email(Chilkat.Email mail, IEmailTemplateProvider emailTemplateProvider)
        {
            _mail = mail;
            // A snapshot taken at construction; the Header property reads from _mail each time
            // instead.
            _header = mail.Header;
            // HTML is the default body mode, so IsHtml must be set to false before Body for plain
            // text.
            IsHtml = true;
            Attachments = new Attachments(_mail);
            _emailTemplateProvider = emailTemplateProvider;
        }

        public string To
        {
            get
            {
                // Joins recipients with ';', so recipients a and b give "a;b"; with no recipients
                // the result is empty.
                var _to = string.Empty;
                for(int i = 0; i< _mail.NumTo; i++)
                {
                    _to += string.IsNullOrEmpty(_to) ? string.Empty : ";";
                    _to += _mail.GetTo(i);
                }
                return _to;
            }
            set
            {
                // To rejects blank input, while CC and Bcc ignore it because SetAddressesToEmail
                // returns early.
                if (string.IsNullOrWhiteSpace(value))
                    throw new InvalidEmailAddressException(string.Format(MailRsrc.ERROR_EMPTY_EMAIL, "To"));

                // Adds to the existing recipients; nothing here clears those already on the
                // message.
                SetAddressesToEmail(value, _mail.AddTo, "To");
            }
        }

        public string CC
        {
            get
            {
                var _cc = string.Empty;
                for (int i = 0; i < _mail.NumCC; i++)
                {
                    _cc += string.IsNullOrEmpty(_cc) ? string.Empty : ";";
                    _cc += _mail.GetCC(i);
                }
                return _cc;
            }
            set
            {
                SetAddressesToEmail(value, _mail.AddCC, "CC");
            }
        }

        public string Bcc
        {
            get
            {
                var _bcc = string.Empty;
                for (int i = 0; i < _mail.NumBcc; i++)
                {
                    _bcc += string.IsNullOrEmpty(_bcc) ? string.Empty : ";";
                    _bcc += _mail.GetBcc(i);
                }
                return _bcc;
            }
            set
            {
                SetAddressesToEmail(value, _mail.AddBcc, "Bcc");
            }
        }

        public string ReplyTo
        {
            get
            {
                // Returns the message's From value, which the setter below fills from the parsed
                // address.
                return _mail.From;
            }
            set
            {
                // The exception filters choose the message. Blank or null input reports an empty
                // address, whether it fails in Trim or at the '@' check. Anything else that fails
                // to parse reports the invalid value.
                try
                {
                    var email = EmailAddress.Parse(value);
                    _mail.FromAddress = email.Address;
                    _mail.FromName = email.FriendlyName;
                }
                catch (Exception ex) when (string.IsNullOrWhiteSpace(value))
                {
                    throw new InvalidEmailAddressException(string.Format(MailRsrc.ERROR_EMPTY_EMAIL, "FromAddress"));
                }
                catch (Exception ex)
                {
                    throw new InvalidEmailAddressException(string.Format(MailRsrc.ERROR_INVALID_EMAIL_OR_EMAILS, "FromAddress", value));
                }
            }
        }

        public string Subject
        {
            get { return _mail.Subject; }
            set { _mail.Subject = value; }
        }

        public string Header
        {
            get
            {
                return _mail.Header;
            }
        }

        public string Body
        {
            get
            {
                // Must take the same branch the setter used. Embedded mode reads the multipart
                // HTML body; otherwise the stored HTML bytes are decoded explicitly as UTF-8.
                if (IsHtml)
                    if (EmbedReferencedImagesAsMime)
                        return _mail.GetHtmlBody();
                    else
                        return Utf8Encoding.GetString(_mail.GetMbHtmlBody(Utf8Encoding.WebName));  //force utf-8
                else
                    return _mail.Body;
            }
            set
            {
                if (IsHtml)
                {
                    // Template wrapping runs before embedding, so images referenced by the
                    // template itself are embedded too.
                    var _body = ComposeEmailHTML(value);
                    if (EmbedReferencedImagesAsMime)
                    {
                        _body = EmbedMime(_body);
                        // In this mode the HTML goes in as an alternative body next to the related
                        // image items added by EmbedMime.
                        _mail.AddHtmlAlternativeBody(_body);
                    }
                    else
                    {
                        // Stores the HTML as explicit UTF-8 bytes; the getter decodes it with the
                        // same encoding.
                        _mail.SetMbHtmlBody(Utf8Encoding.WebName, Utf8Encoding.GetBytes(_body));  //force utf-8
                    }

                }
                else
                    _mail.Body = value;
            }
        }

        public string Uidl
        {
            get
            {
                return _mail.Uidl;
            }
            set
            {
                // Always throws; the UIDL can only be read, and it comes from the wrapped message.
                throw new NotSupportedException("Do not call this method. Only used for testing.");
            }
        }

        public bool IsHtml { get; set; }

        public bool UseInternalStyleSheet { get; set; }

        public bool EmbedReferencedImagesAsMime { get; set; }

        public Attachments Attachments { get; private set; }

        /// <summary>
        /// Hands out the wrapped message itself, so changes made through it show up in every
        /// property here.
        /// </summary>
        internal Chilkat.Email GetEmail()
        {
            return _mail;
        }

        /// <summary>
        /// Returns the same result as the Body getter, including its HTML and UTF-8 branching.
        /// </summary>
        public string GetComposedBody()
        {
            return Body;
        }

        /// <summary>
        /// Blank input does nothing. A parse or add failure on any entry becomes one
        /// InvalidEmailAddressException that names the field and the whole input; entries added
        /// before the failing one stay on the message.
        /// </summary>
        private void SetAddressesToEmail(string addresses, Func<string, string, bool> emailAddressCreateDelegate,
                                            string addressType)
        {
            if (string.IsNullOrWhiteSpace(addresses))
                return;

            try
            {
                foreach (var address in EmailAddress.ParseEmails(addresses))
                    emailAddressCreateDelegate(address.FriendlyName, address.Address);
            }
            catch (Exception)
            {
                throw new InvalidEmailAddressException(string.Format(MailRsrc.ERROR_INVALID_EMAIL_OR_EMAILS, addressType, addresses));
            }
        }

        private string ComposeEmailHTML(string body)
        {
            string _composedBody = body;
            if (UseInternalStyleSheet)
            {
                var emailTemplate = _emailTemplateProvider.GetTemplate();
                // The template is read again on every call, and the body is spliced in just before
                // the first "</body>". For example, template "<html><body></body></html>" with
                // body "Hi" gives "<html><body>Hi</body></html>". A template without "</body>" is
                // rejected.
                int insertPosition = emailTemplate.IndexOf("</body>");
                if (insertPosition == -1)
                    throw new UtilException(MailRsrc.EMAIL_TEMPLATE_ILL_FORMED);
                // template inserted at end of email html"            
                _composedBody = emailTemplate.Substring(0, insertPosition) + _composedBody +
                                emailTemplate.Substring(insertPosition);
            }

            return _composedBody;
        }

        /// <summary>
        /// Parses the HTML with HtmlAgilityPack and replaces each img src that does not already
        /// start with cid: with a reference to a newly added related item. The result is the
        /// document re-serialized from the parsed tree, even when there are no img elements.
        /// </summary>
        private string EmbedMime(string body)
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(body);

            var images = htmlDoc.DocumentNode.SelectNodes("//img[@src]");
            if (images != null)
            {
                // Check for external files
                var docDict = new Dictionary<string, string>();
                foreach (var image in images)
                {
                    HtmlAttribute srcAtt = image.Attributes["src"];
                    string loc = srcAtt.Value;
                    if (!loc.StartsWith(Attachments.MIME_IDENTIFIER_PFX))
                    {
                        // docDict ensures each distinct source is fetched and added only once, so
                        // two img tags with the same src share one related item.
                        if (!docDict.ContainsKey(loc))
                            docDict.Add(loc, AddAttachment(loc));

                        srcAtt.Value = docDict[loc];
                    }
                }
            }
            // else no  attachments

            return htmlDoc.DocumentNode.OuterHtml;
        }

        /// <summary>
        /// The source location becomes the item's name, and its bytes are fetched at once; failures
        /// surface as InvalidAttachmentException.
        /// </summary>
        private string AddAttachment(string location)
        {
            var attachment = new Attachment()
            {
                Name = location,
                Data = LoadImageFromURLOrFile(location)
            };
            return Attachments.AddEmbeddedContent(attachment);
        }

        /// <summary>
        /// Linear search of the related items by exact filename.
        /// </summary>
        private bool ContainsRelatedItem(string location)
        {
            for (int i = 0; i <= _mail.NumRelatedItems - 1; i++)
                if (_mail.GetRelatedFilename(i) == location)
                    return true;

            return false;
        }

        private byte[] LoadImageFromURLOrFile(string location)
        {
            try
            {
                // WebRequest.Create picks its handler from the location's URI scheme. Any failure,
                // from building the URI to reading the response, is rewrapped below with the
                // location and the original message.
                var _test = new Uri(location, UriKind.RelativeOrAbsolute);
                using (var _response = System.Net.WebRequest.Create(location).GetResponse())
                using (var _breader = new BinaryReader(_response.GetResponseStream()))
                {
                    MemoryStream _buffer = new MemoryStream();
                    byte[] _data = new byte[10000];
                    // Reads in 10000-byte chunks into a growing buffer until Read returns 0, so
                    // the whole response is held in memory.
                    int _size = _breader.Read(_data, 0, 10000);
                    while (_size > 0)
                    {
                        _buffer.Write(_data, 0, _size);
                        _size = _breader.Read(_data, 0, 10000);
                    }
                    return _buffer.ToArray();
                }
            }
            catch (Exception ex)
            {
                throw new InvalidAttachmentException(string.Format(MailRsrc.EMAIL_INVALID_MIME_LOCATION, location, ex.Message));
            }
        }

    }
}
