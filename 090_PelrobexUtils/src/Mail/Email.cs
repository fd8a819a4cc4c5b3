using System;
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Chilkat;
using Pelrobex.Resources;
using System.Reflection;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Wraps a Chilkat message. Both constructors apply the same defaults in Initialise: HTML body,
    /// the template name from resources, and an attachment collection over this message.
    /// </summary>
    public class Email
    {
        private readonly Chilkat.Email _mail;
        private string _body;
        private string _header;

        public Email()
        {
            // New messages use the UTF charset from resources.
            _mail = new Chilkat.Email{Charset = GlobalResources.EMAIL_CHARSET_UTF};
            Initialise();
        }
        
        internal Email(Chilkat.Email mail)
        {
            _mail = mail;
            _header = mail.Header;
            Initialise();
        }

        /// <summary>
        /// The To addresses an email is sent to. Always a semi-colon list.
        /// </summary>
        public string To
        {
            get
            {
                string result = string.Empty;
                for(var loop = 0; loop < _mail.NumTo; loop++)
                {
                    // A separator is added only once result holds an address, e.g. "x@y;z@y" with
                    // no trailing semicolon.
                    result += string.IsNullOrEmpty(result) ? string.Empty : ";";
                    result +=  _mail.GetTo(loop);
                }
                return result;
            }
            set
            {
                // Each parsed address is added through AddTo. Existing recipients are not cleared
                // here, so setting the property twice adds both lists.
                SetAddressesToEmail(_mail, _mail.GetType().GetMethod("AddTo"), value);
            }
        }

        /// <summary>
        /// The CC addresses an email is sent to. Always a semi-colon list.
        /// </summary>
        public string CC
        {
            get
            {
                string result = string.Empty;
                for (var loop = 0; loop < _mail.NumCC; loop++)
                {
                    result += string.IsNullOrEmpty(result) ? string.Empty : ";";
                    result += _mail.GetCC(loop);
                }
                return result;
            }
            set
            {
                SetAddressesToEmail(_mail, _mail.GetType().GetMethod("AddCC"), value);
            }
        }

        /// <summary>
        /// The Bcc addresses an email is sent to.Always a semi-colon list.
        /// </summary>
        public string Bcc
        {
            get
            {
                string result = string.Empty;
                for (int loop = 0; loop < _mail.NumBcc; loop++)
                {
                    result += string.IsNullOrEmpty(result) ? string.Empty : ";";
                    result += _mail.GetBcc(loop);
                }
                return result;
            }
            set
            {
                SetAddressesToEmail(_mail, _mail.GetType().GetMethod("AddBcc"), value);
            }
        }

        /// <summary>
        /// Sets/Gets the friendly name and email address.
        /// </summary>
        public string ReplyTo
        {
            get
            {
                return _mail.From;

            }
            set
            {
                // Parse throws FormatException when the address part has no '@'.
                EmailAddress address = EmailAddress.Parse(value);

                _mail.FromAddress = address.Address;
                _mail.FromName = address.FriendlyName;
            }
        }

        /// <summary>
        /// The email subject matter.
        /// </summary>
        public string Subject
        {
            get 
            {
                return _mail.Subject;
            }
            set
            {
                _mail.Subject = value;
            }
        }

        /// <summary>
        /// The email header data.
        /// </summary>
        public string Header 
        {
            get
            {
                return _mail.Header; 
            }
        }

        /// <summary>
        /// The email body HTML content.
        /// </summary>
        public string Body
        {
            get
            {
                return IsHtml ? _mail.GetHtmlBody() : _mail.Body;
            }
            set
            {
                // IsHtml, UseInternalStyleSheet and EmbedReferencedImagesAsMime must be set before
                // Body. The body is composed once, using the flags as they are at this moment.
                if (IsHtml)
                {
                    string body = ComposeEmailHTML(value);
                    if(EmbedReferencedImagesAsMime)
                    {
                        body = EmbedMime(body);
                        // EmbedMime has already added each image as a related item; the rewritten
                        // HTML is then added as an alternative body.
                        _mail.AddHtmlAlternativeBody(body);
                    }
                    else
                    {
                        // Otherwise the HTML is stored as UTF-8 bytes together with the matching
                        // charset name.
                        _mail.SetMbHtmlBody(GlobalResources.EMAIL_CHARSET_UTF, Encoding.UTF8.GetBytes(body));
                    }
                } 
                else
                {
                    _mail.Body = value;
                }
            }
        }

        /// <summary>
        /// Indicates if the body is HTML or not.
        /// </summary>
        public bool IsHtml { get; set; }

        /// <summary>
        /// The location minus the extension for the email template file.
        /// </summary>
        public string HtmlTemplateFile { get; set; }

        /// <summary>
        /// Indicates if the Email template is to be used or not.
        /// </summary>
        public bool UseInternalStyleSheet { get; set; }

        /// <summary>
        /// Indicates if the images for a single page mime email are to be stored as 
        /// for external references.
        /// </summary>
        public bool EmbedReferencedImagesAsMime { get; set; }

        /// <summary>
        /// The UIDL associated with an email. 
        /// </summary>
        public string Uidl
        {
            get 
            {
                return _mail.Uidl; 
            }
        }

        /// <summary>
        /// Provides access to the email attachments.
        /// </summary>
        public Attachments Attachments { get; private set; }

        /// <summary>
        /// Sends this instance via a smtp server.
        /// </summary>
        /// <param name="server">The SMTP server to use.</param>
        public void Send(SmtpServerWrapper server)
        {
            server.SendMail(_mail);
        }

        /// <summary>
        /// Composes and returns the email.
        /// </summary>
        /// <returns>The email body.</returns>
        public string GetComposedBody()
        {
            // For an HTML message this reads the plain body, not the HTML returned by the Body
            // property.
            return _mail.Body;
        }

        private void Initialise()
        {
            // UseInternalStyleSheet and EmbedReferencedImagesAsMime keep their default of false.
            IsHtml = true;
            HtmlTemplateFile = GlobalResources.EMAIL_TEMPLATE;
            // The collection shares this message, so anything added to it goes straight into this
            // email.
            Attachments = new Attachments(_mail);
        }

        private void SetAddressesToEmail(Chilkat.Email mail, MethodInfo method, string addresses)
        {
            foreach(EmailAddress address in EmailAddress.ParseEmails(addresses))
            {
                // The invoked method must take two strings in the order friendly name, then
                // address. Exceptions it throws arrive wrapped in TargetInvocationException.
                method.Invoke(mail, new object[]{ address.FriendlyName, address.Address });
            }
        }

        /// <summary>
        /// Composes the given body (html fragment string) within the html email template.
        /// <remarks>The email template will only be used if the UseInternaStyleSheet flag is true.</remarks>
        /// </summary>
        /// <param name="body">The html fragment.</param>
        /// <returns>The html string containing the given fragment within a document structure.</returns>
        /// <exception cref="UtilException">Occurs when the style template cannot be loaded or is badly formed.</exception>
        private string ComposeEmailHTML(string body)
        {
            string result = body;

            if (UseInternalStyleSheet)
            {
                string template = LoadEmailTemplate();

                // insert the content into the email template. We do this by finding the closing body tag and pasting it in there.
                int pos = template.IndexOf(GlobalResources.EMAIL_HTML_OPEN + GlobalResources.EMAIL_HTML_CL_SLASH +
                                  GlobalResources.EMAIL_HTML_BODY + GlobalResources.EMAIL_HTML_CLOSE);
                // A template without the closing body tag throws rather than dropping the
                // fragment.
                if(pos == -1)
                {
                    throw new UtilException(UtilsRsrc.EMAIL_TEMPLATE_ILL_FORMED);
                }

                // The fragment goes just before the first closing body tag. If that tag starts at
                // index 40, template characters 0 to 39 come first, then the fragment, then the
                // tag and the rest.
                result = template.Substring(0, pos) + result + template.Substring(pos);
            }
            return result;
        }

        /// <summary>
        /// Processes the given html body and embeds all images fond as references to files, into it.
        /// </summary>
        /// <param name="body">The html body fragment to process.</param>
        /// <returns>The processed html body fragment.</returns>
        private string EmbedMime(string body)
        {
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(body);

            // Crack the document to find all image tags.
            HtmlAgilityPack.HtmlNodeCollection imageCollection = doc.DocumentNode.SelectNodes("//img[@src]");
            // SelectNodes returns null, not an empty collection, when no img has an src.
            if(imageCollection != null)
            {
                Dictionary<string, string> sourceLocations = new Dictionary<string, string>();
                foreach (HtmlAgilityPack.HtmlNode element in imageCollection)
                {
                    // we only want to add mime content that isn't already mime content.
                    String location = element.Attributes["src"].Value;
                    if (!location.StartsWith(Attachments.MIME_IDENTIFIER_PFX))
                    {
                        // Each distinct location is loaded and attached once, and repeated src
                        // values reuse the same cid.
                        if (!sourceLocations.ContainsKey(location))
                        {
                            // A location that cannot be loaded throws and aborts the whole Body
                            // assignment.
                            sourceLocations.Add(location, AddAttachment(location));
                        }
                        element.Attributes["src"].Value = sourceLocations[location];
                    }
                }
            }
            return doc.DocumentNode.OuterHtml;
        }

        private string AddAttachment(string location)
        {
            Attachment attachment = new Attachment
            {
                Name = location, 
                Data = LoadImageFromURLOrFile(location)
            };
            return Attachments.AddEmbeddedContent(attachment);
        }


        /// <summary>
        /// Determines if an attachment at the given location exists.
        /// </summary>
        /// <param name="location">The FQDN of the attachment.</param>
        /// <returns>True if the attachment exists.</returns>
        private bool ContainsRelatedItem(string location)
        {
            for (var loop = 0; loop <= _mail.NumRelatedItems -1; loop++)
            {
                if (_mail.GetRelatedFilename(loop) == location)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads an image from the given URL or file location.
        /// </summary>
        /// <param name="location">The URL or file of the image.</param>
        /// <returns>A byte array containing the image. The image does not need to be image binary file and can be any
        /// other type of binary file that is referenced in an html document.</returns>
        /// <exception cref="UtilException">The image could not be loaded for some reason.</exception>
        private byte[] LoadImageFromURLOrFile(string location)
        {
            try
            {
                // The result is discarded. This only validates the location, and a
                // UriFormatException is caught below.
                new Uri(location, UriKind.RelativeOrAbsolute);
                using (WebResponse response = WebRequest.Create(location).GetResponse())
                using (BinaryReader input = new BinaryReader(response.GetResponseStream()))
                using (MemoryStream buffer = new MemoryStream())
                {
                    // Copies in chunks of 10000 bytes until Read returns 0. The whole response is
                    // held in memory with no size limit.
                    byte[] contents = new byte[10000];
                    int read = input.Read(contents, 0, 10000);
                    while (read > 0)
                    {
                        buffer.Write(contents, 0, read);
                        read = input.Read(contents, 0, 10000);
                    }
                    return buffer.ToArray();
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the URI check, is rethrown as
                // InvalidAttachmentException carrying the location and the original message text.
                throw new InvalidAttachmentException(string.Format(UtilsRsrc.EMAIL_INVALID_MIME_LOCATION, location, ex.Message));
            }
        }


        /// <summary>
        /// Loads an email style sheet.
        /// </summary>
        /// <returns>A string containing the style sheet.</returns>
        /// <exception cref="UtilException">Occurs when the style sheet cannot be loaded.</exception>
        private string LoadEmailTemplate()
        {
            // HtmlTemplateFile is resolved against the configuration directory. If it is rooted,
            // Path.Combine returns it unchanged.
            string file = System.IO.Path.Combine(ConfigurationUtil.ConfigDirectory(), HtmlTemplateFile);
            try
            {
                return File.ReadAllText(file);
            }
            catch (Exception ex)
            {
                // Read failures are wrapped in UtilException naming the full path.
                throw new UtilException(string.Format(UtilsRsrc.EMAIL_TEMPLATE_OPEN_ERROR, file, ex.Message));
            }
        }
    }
}
