/*
 * Sends an audit report as an HTML email. PersistReport looks up the report group's email group
 * through the mediator and fills a new email from that group's addresses and the report group's
 * subject. It then embeds a logo image taken from the assembly resources, appends a footer that
 * points at it, and sends the email through an SMTP controller built for the group's server. A
 * report group with no email group is skipped without error. Any failure inside PersistReport
 * surfaces as an AuditEmailSendException wrapping the original error. The footer's version text is
 * read once and kept in a static field shared by all instances.
 */
namespace Pelrobex.Data.Transform.Audit;

using System;
using System.Reflection;
using System.Text;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Mail;

public class EmailAuditPersister : IAuditReportPersister
{
    private readonly IEmailFactory _emailFactory;
    private readonly ISmtpServerFactory _smtpServerFactory;
    private readonly IMediator _mediator;

    public EmailAuditPersister(ISmtpServerFactory smtpServerFactory, IEmailFactory emailFactory, IMediator mediator)
    {
        _smtpServerFactory = smtpServerFactory;
        _emailFactory = emailFactory;
        _mediator = mediator;
    }

    private const string EMAIL_TEMPLATE = "AuditReportTemplate.html";
    private const string PELROBEX_LOGO_RSRC = "PelrobexLogo.png";
    /// <summary>
    /// Cached assembly version string, filled on the first read of IManVersion and reused after
    /// that.
    /// </summary>
    private static string _version;

    /// <summary>
    /// Footer markup appended to the report. {0} receives the content id of the embedded logo, {1}
    /// the assembly version and {2} the current year, so the img src resolves to the attachment
    /// added in PersistReport.
    /// </summary>
    private const string EMBED_LOGO_HTML =
        "<table style=\"border-width: 0px; background-color:#fff; border-style:none; font-size: 9px; font-family: Verdana, Arial, Helvetica, sans-serif; width: 91%;\"><tr><td style=\"margin-top:20px;\" align=\"left\"><div><a href=\"www.vendor.example\"><img src=\"{0}\" /></a></div></td></tr>" +
        "<tr><td align=\"left\">{1} {2} &#xA9; Vendor Company.</td></tr></table>";

    #region IAuditReportPersister Members

    public void PersistReport(StringBuilder report, ReportGroup reportGroup)
    {
        if (string.IsNullOrEmpty(reportGroup.EmailGroup))
        {
            return;
        }

        try
        {
            var group = GetEmailGroup(reportGroup);

            var email = _emailFactory.Create();

            email.ReplyTo = group.FromAddress;
            email.To = group.ToAddress;
            email.CC = group.CCAddress;
            email.Bcc = group.BCCAddress;
            email.Subject = reportGroup.EmailSubject;

            email.UseInternalStyleSheet = true;
            email.EmbedReferencedImagesAsMime = true;

            // The returned content id is what links the footer's img tag to this attachment, so it
            // must be obtained before the footer is appended.
            var embeddedImageCid = email.Attachments.AddEmbeddedContent(
                new Attachment
                {
                    Name = PELROBEX_LOGO_RSRC,
                    DataStream = ResourceHelper.GetEmbeddedResource(PELROBEX_LOGO_RSRC, GetType().Assembly)
                });

            EmbedLogoHtml(report, embeddedImageCid);

            // Body is read after the footer is appended, so the footer is part of the sent
            // message; the caller's StringBuilder is also left holding the footer.
            email.Body = report.ToString();

            SendEmailReport(group, email);
        }
        catch (Exception e)
        {
            // Every exception raised in the try is wrapped again, including
            // AuditEmailSendException from the group lookup, with a message built from the
            // resource format, a newline and the inner message.
            throw new AuditEmailSendException(
                string.Format(TransformDataRsrc.AUDIT_EML_SEND_FAILURE, Environment.NewLine, e.Message),
                e);
        }
    }
    #endregion

    private EmailGroupDto GetEmailGroup(ReportGroup reportGroup)
    {
        // Blocks on the async mediator request so the synchronous persister interface can use it.
        // The null check on group comes before the Server check because the second expression
        // reads group.Server.
        var group =
            AsyncHelpers.RunSync(async () =>
                await _mediator.Send<EmailGroupDto>(new GetByIdRequest(reportGroup.EmailGroup, false)));

        (group != null).Check<AuditEmailSendException>(TransformDataRsrc.AUDIT_EML_INVALID_EML_GRP, reportGroup.ReportGroupId,
            reportGroup.EmailGroup);
        (group.Server != null).Check<AuditEmailSendException>(TransformDataRsrc.AUDIT_EML_INVALID_EML_SVR,
            reportGroup.EmailGroup, reportGroup.ReportGroupId);

        return group;
    }

    private void SendEmailReport(EmailGroupDto emlGroup, Email eml)
    {
        ISmtpServer smtpChannel = null;

        try
        {
            // The controller is disposed in finally only if it implements IDisposable; if creation
            // throws, smtpChannel is still null and nothing is disposed.
            smtpChannel = _smtpServerFactory.CreateSmtpServerController(emlGroup.Server.EmailId, new NullTracerSlim());
            smtpChannel.SendMail(eml);
        }
        finally
        {
            (smtpChannel as IDisposable)?.Dispose();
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
            if (string.IsNullOrEmpty(_version))
            {
                _version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            return _version;
        }
    }
}
