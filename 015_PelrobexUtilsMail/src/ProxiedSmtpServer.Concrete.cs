/*
 * Sends mail by posting it as JSON to an HTTP mail-send service instead of speaking SMTP. SendMail
 * builds a SendMailRequest from the licence serial number and the message's recipients, subject,
 * body and base64 attachments. It posts the request to a URL made from the base URL, the method
 * name and the function code. An HTTP failure becomes a ProxiedEmailException that carries the
 * service's error text. No connection is held, so IsConnected is always true.
 */
using Pelrobex.Constants;
using Pelrobex.Data.Model.OM;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Services.AuthenticationProxy.Model;
using Pelrobex.Services.MailSend.Model;
using Pelrobex.Utils.Net;
using Pelrobex.Utils.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Mail
{
    public class ProxiedSmtpServer: ISmtpServer
    {
        private readonly BaseUrlProvider _urlProvider;
        private readonly ConfigurationServices _configurationServices;
        public bool IsConnected { get; } = true;

        const string MAIL_SEND_METHOD = "SendMail";

        const string FUNCTION_CODE = "YOUR_FUNCTION_KEY";
        public const string SERVICE_BASE_URI = "https://mailsend.example/api";

        public ProxiedSmtpServer(BaseUrlProvider urlProvider, ConfigurationServices configurationServices)
        {
            _urlProvider = urlProvider;
            _configurationServices = configurationServices;
        }
        public void SendMail(Email email)
        {
            string output = JsonConvert.SerializeObject(CreateMailRequest(email));

            string url = MethodUrl;

            try
            {
                // SimpleHttpRequest wraps WebException as EmailServiceHttpException, which is the
                // only exception caught here.
                var hdr = SimpleHttpRequest.ExecutePostRequest(MethodUrl, output);
            }
            catch (EmailServiceHttpException ex)
            {
                string exceptionMessage = GetExceptionMessage(ex);

                throw new ProxiedEmailException(string.Format(MailRsrc.COULD_NOT_SEND_EMAIL, Environment.NewLine, exceptionMessage));
            }
        }

        private SendMailRequest CreateMailRequest(Email email)
        {
            // The serial number comes from SerialNumberHelper and is empty when no licensing
            // provider can be loaded.
            return new SendMailRequest
            {
                SerialNumber = SerialNumberHelper.SerialNumber(_configurationServices),
                Email = new Pelrobex.Services.MailSend.Model.Mail
                {
                    To = email.To,
                    Subject = email.Subject,
                    Body = email.Body,
                    CC = email.CC,
                    BCC = email.Bcc,
                    Attachments = CreateAttachments(email)
                }
            };
        }
        
        private List<EmailAttachment> CreateAttachments(Email email)
        {
            var message = email.GetEmail();

            // A message without attachments sends null rather than an empty list.
            if (email.Attachments == null || email.Attachments.Count == 0)
            {
                return null;
            }

            // Raw bytes are base64-encoded for JSON, and ContentID travels as Cid.
            return email.Attachments.Select(eml => new EmailAttachment
            {
                Name = eml.Name,
                Cid = eml.ContentID,
                Base64Content = Convert.ToBase64String(eml.Data)
            }).ToList();
        }

        private string GetExceptionMessage(EmailServiceHttpException ex)
        {
            // Without a response body, the message falls back to the base URL, the web status and
            // the exception message.
            if (string.IsNullOrEmpty(ex.Response?.Value))
            {
                return $"{_urlProvider.BaseUrl} - {ex.WebStatus} - {ex.Message}";
            }
            try
            {
                // A JSON error body yields its ErrorMessage; an empty ErrorMessage, or a body that
                // fails to parse, returns the raw body instead.
                var exceptionResult = JsonConvert.DeserializeObject<ExceptionResult>(ex?.Response?.Value);
                return string.IsNullOrEmpty(exceptionResult.ErrorMessage) ? ex.Response?.Value : exceptionResult.ErrorMessage;
            }
            catch
            {
                return ex.Response?.Value;
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change the method name or function code, and MethodUrl picks
        /// up the override.
        /// </summary>
        protected virtual string SendMethod => MAIL_SEND_METHOD;

        protected virtual string FunctionCode => FUNCTION_CODE;

        /// <summary>
        /// Example: with base URL B and the defaults, this gives B/SendMail?code=&lt;function
        /// code&gt;&amp;clientId=default.
        /// </summary>
        private string MethodUrl => _urlProvider.BaseUrl  +  "/" + SendMethod + "?code=" + FunctionCode + "&clientId=default";
    }
}
