/*
 * Sends a plain-text error report through an injected ISmtpServer to a fixed support address, with
 * the sender copied in. SendError builds the message from ReplyTo, ErrorMessage and Message, so
 * all three should be set first. ReplyTo must parse as an address, because it becomes both the
 * sender and the CC.
 */
using System;
using Pelrobex.Utils.Mail.Resources;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// Send email contains the error log.
    /// </summary>
    public class ErrorLogMail : IDisposable
    {
        /// <summary>
        /// '\r' separates the error text, a heading and the supporting message.
        /// </summary>
        private const string MAIL_BODY_FMT = "{0}\rSuporting Error Conditions\r\r{1}";

        internal const string MAIL_SUBJECT = "Error";
        internal const string TO_ADDRESS = "auto-support@mail.example";
        private ISmtpServer _mailServer;
        private IEmailFactory _emailFactory;

        public ErrorLogMail(ISmtpServer smtpServer, IEmailFactory emailFactory)
        {
            _mailServer = smtpServer;
            _emailFactory = emailFactory;
        }

        public string ReplyTo { get; set; }
        public string Message { get; set; }
        public string ErrorMessage { get; set; }

        public void SendError()
        {
            var mail = _emailFactory.Create();
            mail.ReplyTo = ReplyTo;
            mail.To = TO_ADDRESS;
            mail.CC = ReplyTo;
            mail.Subject = MAIL_SUBJECT;
            mail.IsHtml = false;
            mail.Body = string.Format(MAIL_BODY_FMT, ErrorMessage, Message);
            _mailServer.SendMail(mail);
        }

        ~ErrorLogMail()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the server only on the Dispose path and only when it implements IDisposable;
        /// the finalizer path does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
                (_mailServer as IDisposable)?.Dispose();
        }

    }
}
