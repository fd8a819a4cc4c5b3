/*
 * Sends one HTML audit report by email. PersistReport fetches the report group's email group
 * through the mediator and builds a message from its addresses and the group's subject. It embeds
 * the logo resource as inline content and appends a footer that refers to the logo by content id,
 * together with the assembly version and the current year. It then sends the message through an
 * SMTP controller created for the group's server. Any failure along the way reaches the caller as
 * an AuditEmailSendException wrapping the cause.
 */
using System;
using System.CodeDom;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Linq;
using Pelrobex.Utils.Mail;
using Pelrobex.JobDefinition;
using MediatR;

namespace Pelrobex.Data.Transform.Audit
{
    public class EmailAuditPersister : IAuditReportPersister 
    {
        #region Readonly Values

        private const string EMAIL_TEMPLATE = "AuditReportTemplate.html";
        private const string PELROBEX_LOGO_RSRC = "PelrobexLogo.png";
        /// <summary>
        /// Footer template: {0} receives the content id of the embedded logo, {1} the version and
        /// {2} the year.
        /// </summary>
        private const string EMBED_LOGO_HTML = "<table style=\"border-width: 0px; background-color:#fff; border-style:none; font-size: 9px; font-family: Verdana, Arial, Helvetica, sans-serif; width: 91%;\">" +
                                   "<tr><td style=\"margin-top:20px;\" align=\"left\"><div><a href=\"www.pelrobex.example\"><img src=\"{0}\" /></a></div></td></tr>" +
                                 "<tr><td align=\"left\">{1} {2} &#xA9; Pelrobex Software Ltd.</td></tr></table>";
        #endregion

        #region Private Data Members

        private readonly ISmtpServerFactory _smtpServerFactory;
        private readonly IMediator _mediator;
        /// <summary>
        /// Static, so the version string is computed once and shared by every instance.
        /// </summary>
        private static string _version;

        #endregion

        #region Public API

        public EmailAuditPersister(ISmtpServerFactory smtpServerFactory, IMediator mediator)
        {
            _smtpServerFactory = smtpServerFactory;
            _mediator = mediator;
        }

        public void PersistReport(StringBuilder report, ReportGroup reportGroup)
        {
            try
            {
                var emailGroup = GetEmailGroup(reportGroup);
                // The group's from address is used as the reply-to address; no sender address is
                // set here.
                var email = new Utils.Mail.Email
                {
                    ReplyTo = emailGroup.FromAddress,
                    To = emailGroup.ToAddress,
                    CC = emailGroup.CCAddress,
                    Bcc = emailGroup.BCCAddress,
                    Subject = reportGroup.EmailSubject,
                    UseInternalStyleSheet = true,
                    EmbedReferencedImagesAsMime = true,
                };



                // The logo must be embedded before the footer is written, because the footer needs
                // the content id that this call returns.
                string cid = email.Attachments.AddEmbeddedContent(new Utils.Mail.Attachment
                {
                    Name = PELROBEX_LOGO_RSRC,
                    DataStream = ResourceHelper.GetEmbeddedResource(PELROBEX_LOGO_RSRC, GetType().Assembly),
                });
                // Appends to the caller's StringBuilder, so the report the caller passed in is
                // changed as well.
                EmbedLogoHtml(report, cid);
                email.Body = report.ToString();

                SendEmailReport(emailGroup, email);
            }
            catch (Exception ex)
            {
                // Every failure, the checks in GetEmailGroup included, is wrapped again, so
                // callers see one exception type; its message carries the cause's message and the
                // original stays as the inner exception.
                throw new AuditEmailSendException(
                string.Format(TransformDataRsrc.AUDIT_EML_SEND_FAILURE, Environment.NewLine, ex.Message), ex);
            }
        }

        private EmailGroupDto GetEmailGroup(ReportGroup reportGroup)
        {
            // The async mediator request is awaited inside RunSync so that this method can stay
            // synchronous.
            EmailGroupDto emlGroup = AsyncHelpers.RunSync(async () =>
                await _mediator.Send(new GetByIdRequest(reportGroup.EmailGroup)));

            // The two checks pass their ids in opposite orders, report group then email group and
            // then the reverse, and each order must line up with its own resource message.
            ExceptionExtensions.Check<AuditEmailSendException>(emlGroup != null, 
                TransformDataRsrc.AUDIT_EML_INVALID_EML_GRP, reportGroup.ReportGroupId, reportGroup.EmailGroup);

            ExceptionExtensions.Check<AuditEmailSendException>(emlGroup.Server != null, 
                TransformDataRsrc.AUDIT_EML_INVALID_EML_SVR, reportGroup.EmailGroup, reportGroup.ReportGroupId);

            return emlGroup;
        }

        private void SendEmailReport(EmailGroupDto emlGroup, Utils.Mail.Email eml)
        {
            ISmtpServer emailSender = null;

            // The finally block disposes the controller whether sending succeeds or not; the
            // null-conditional covers a factory failure that leaves emailSender null and
            // controllers that are not disposable.
            try
            {
                // The controller is chosen by the server's email id, so each email group sends
                // through its own configured server.
                emailSender = _smtpServerFactory.CreateSmtpServerController(emlGroup.Server.EmailId);
                emailSender.SendMail(eml);
            }
            finally
            {
                (emailSender as IDisposable)?.Dispose();
            }
        }
        
        private void EmbedLogoHtml(StringBuilder sb, string embeddedImageCid)
        {
            sb.AppendFormat(EMBED_LOGO_HTML, embeddedImageCid, IManVersion, DateTime.Now.Year);
        }

        private static string IManVersion
        {
            get
            {
                // An empty cache is treated the same as null, so the version is read on first use
                // and reused after that.
                if (string.IsNullOrEmpty(_version))
                {
                    _version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }

                return _version;
            }
        }
        #endregion
    }
}
