/*
 * Shows the unhandled exception that was stored in session state, with full details and stack
 * traces for requests from the local machine and a mail form for everyone else. Page_Load fills
 * the labels, and MailErrorBtn_Click later reads those same labels back to build the error mail,
 * so the mail contains exactly what the page displayed.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using AdminResources = Pelrobex.IManWebUI.Resources.IManAdmin;
using StatusResources = Pelrobex.IManWebUI.Resources.Exceptions;
using PUtils = Pelrobex.Utils;
using Pelrobex.Utils.Mail;

namespace Pelrobex.IManWebUI
{
	/// <summary>
	/// The <c>Global.Asax</c> <b>Application_Error( )</b> method redirects to this page whenever an unhandled exception is generated.
	/// </summary>
	public class GenericErrorPage : System.Web.UI.Page
	{
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label exMessage;
        protected Panel NonAdminPanel;
        protected Panel AdminOnlyPanel;
        protected Label exTrace;
        protected Panel InnerExceptionPanel;
        protected Label innerMessage;
        protected Label innerTrace;
        protected TextBox ReplyMailText;
        protected RequiredFieldValidator ReplyMailTextValidator;
        protected TextBox ErrorMsgText;
        protected Button MailErrorBtn;
        protected Label MailSendErrorLabel;

        public SmtpServerFactory SmtpServerFactory
        {
            get;
            set;
        }
        public EmailFactory EmailFactory
        {
            get;
            set;
        }

		protected void Page_Load(Object sender, EventArgs e)
		{
			// Without a session the exception details are unavailable.
			// Get error detail from session variable
            Exception ex = HttpContext.Current.Session != null ? (Exception)HttpSessionHelper.GetSessionVariable(AdminResources.SESS_VAR_GLOB_EXCEPTION) : null;
            // When no stored exception is found, only a prompt to check the log is shown.
            if (ex != null) 
			{
				// GetBaseException walks the chain to the innermost exception, and its message and
				// trace are the ones shown.
				ex = ex.GetBaseException() ;  
				// Write out message and stack trace of base exception
				if  (ex.InnerException != null)
				{
					innerTrace.Text = ex.InnerException.StackTrace;
					innerMessage.Text = ex.InnerException.Message;
				}
				else
				{
					InnerExceptionPanel.Visible = false;
				}
				exMessage.Text = string.Format(StatusResources.GEN_PAGE_ERR_ERR_FMT, ex.Message);
				exTrace.Text = ex.StackTrace;
			}
			else
			{
				exMessage.Text = StatusResources.GEN_PAGE_ERR_CHECK_LOG;
			}

			// Request.IsLocal is true when the request comes from the same machine as the server,
			// so only local users see the stack traces.
			bool IsLocalUser = Request.IsLocal;
			AdminOnlyPanel.Visible = IsLocalUser;
			NonAdminPanel.Visible = !IsLocalUser;

			// Erase the last error message (Don't want errors chained)
			Server.ClearError();
		}

		protected void MailErrorBtn_Click(object sender, EventArgs e)
		{
			try
			{
                // SmtpServerFactory and EmailFactory must be set before a click, because the mail
                // is built from the first SMTP server the factory returns.
                using (var errorMail = new ErrorLogMail(SmtpServerFactory.GetFirst(), EmailFactory))
                {
                    errorMail.ReplyTo = ReplyMailText.Text;
                    errorMail.Message = ErrorMsgText.Text;
                    // The text is read from the labels filled in Page_Load; those labels are left
                    // empty when no exception was found.
                    errorMail.ErrorMessage = string.Format(MAIL_MESSAGE_FMT, exMessage.Text, exTrace.Text, innerMessage.Text, innerTrace.Text);
                    errorMail.SendError();
                }
				MailSendErrorLabel.Text = AdminResources.GEN_PAGE_ERR_MAIL_SEND_OK;
			}
			catch (Exception exc)
			{
				// The label renders HTML, so line breaks in the message become <br /> tags.
				MailSendErrorLabel.Text = 
					string.Format(StatusResources.GEN_PAGE_ERR_MAIL_SEND_ERR, exc.Message).Replace(Environment.NewLine, "<br />");
			}
		}

        /// <summary>
        /// Separates the fields with carriage returns only, so the body reads "Error - msg", a
        /// blank line, "Stack Trace", then the trace, followed by the inner exception's message and
        /// trace laid out the same way.
        /// </summary>
        private const string MAIL_MESSAGE_FMT = 
            "Error - {0}" +
            "\r" + 
            "\r" + 
            "Stack Trace" +
            "\r" + 
            "{1}" +
            "\r" + 
            "\r" + 
            "Inner Error - {2}" +
            "\r" + 
            "Inner Stack Trace" +
            "\r" + 
            "{3}"
            ;
	}
}
