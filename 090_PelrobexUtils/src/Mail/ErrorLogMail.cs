/*
 * Sends an error report as a plain-text email to a fixed support address and copies the reply-to
 * address. The constructor opens an SMTP connection through SmtpServerWrapper using the first
 * stored mail server. The properties should be set before SendError, and Dispose closes that
 * connection.
 */
using Chilkat;
using System;

using System.Net.Mail;
using System.Web;

namespace Pelrobex.Utils.Mail
{
    public class ErrorLogMail : IDisposable
    {
        private SmtpServerWrapper _mailServer = null;

        private String MAIL_BODY_FMT = "{0}\rSuporting Error Conditions\r\r{1}";
        private String MAIL_SUBJECT = "Error";

        private String TO_ADDRESS = "auto-support@vendor.example";

        #region Accessors

        public String ReplyTo { get; set; }
        public String Message { get; set; }
        public String ErrorMessage { get; set; }

        #endregion

        #region Public Methods

        public ErrorLogMail()
        {
            InitMailServer();
        }

        public void SendError()
        {
            // The body puts ErrorMessage first, then a heading line, then Message, separated by
            // carriage returns only; null properties format as empty text.
            Email MgrEml = new Email()
            {
                ReplyTo = this.ReplyTo,
                To = TO_ADDRESS,
                CC = this.ReplyTo,
                Subject = MAIL_SUBJECT,
                IsHtml = false,
                Body = String.Format( MAIL_BODY_FMT, this.ErrorMessage, this.Message )
            };

            MgrEml.Send( _mailServer );
        }

        #endregion

        #region Private Methods

        private void InitMailServer()
        {
            try
            {
                _mailServer = new SmtpServerWrapper();
            } catch ( Exception ex )
            {
                // Any failure while looking up or connecting to the server is rethrown as
                // UtilException, keeping only the inner message text.
                throw new UtilException( UtilsRsrc.ERROR_MAIL_UNHANDLED_ERROR + ex.Message );
            }
        }


        #endregion

        #region IDisposable Members

        ~ErrorLogMail()
        {
            Dispose( false );
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        protected virtual void Dispose( Boolean disposing )
        {
            // Only an explicit Dispose closes the connection; the finalizer path releases nothing.
            if ( disposing )
            {
                _mailServer.Dispose();
            }
        }

        #endregion

    }
}
