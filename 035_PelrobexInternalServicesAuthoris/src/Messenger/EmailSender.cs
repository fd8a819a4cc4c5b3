/*
 * Sends Identity emails through the SMTP server abstraction. Each send first logs a summary with
 * the body redacted. It then builds an Email from the template provider with the internal
 * stylesheet, sends it, and logs success or failure. Failures are logged and then rethrown, so
 * callers still see the exception.
 */
using Microsoft.AspNetCore.Identity.UI.Services;
using Microsoft.Extensions.Logging;
using Pelrobex.Utils.Mail;
using System;
using System.Text;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.Authorisation.Messenger
{
    //Reference: https://docs.microsoft.com/en-gb/aspnet/core/security/authentication/accconfirm?view=aspnetcore-5.0&tabs=visual-studio


    //Service Class
    public class EmailSender : IEmailSender
    {
        private readonly ILogger<EmailSender> _logger;
        private readonly Pelrobex.Utils.Mail.IEmailTemplateProvider _emailTemplateProvider;
        private readonly ISmtpServer _smtpServer;

        /// <summary>
        /// All three dependencies are required; a null one throws at construction rather than at
        /// the first send.
        /// </summary>
        public EmailSender(ILogger<EmailSender> logger, IEmailTemplateProvider emailTemplateProvider, ISmtpServer smtpServer)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _emailTemplateProvider = emailTemplateProvider ?? throw new ArgumentNullException(nameof(emailTemplateProvider));
            _smtpServer = smtpServer ?? throw new ArgumentNullException(nameof(smtpServer));
        }

        public async Task SendEmailAsync(string email, string subject, string htmlMessage)
        {
            LogEmail(email, subject);

            Email emailProvider = CreateEmail(email, subject, htmlMessage);

            try
            {
                // Task.Run puts the SendMail call on the thread pool so it can be awaited; any
                // exception it raises surfaces at the await and is caught below.
                await Task.Run(() => _smtpServer.SendMail(emailProvider));
                _logger.LogInformation("Email successfully sent to {Email}", email);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Failed to send email to {Email}", email);
                // A bare throw keeps the original stack trace and leaves reporting the failure to
                // the caller.
                throw;
            }
        }

        /// <summary>
        /// The summary goes to both the logger and standard output; it shows the recipient and
        /// subject, never the body.
        /// </summary>
        private void LogEmail(string email, string subject)
        {
            StringBuilder emailDetails = new StringBuilder()
                .AppendLine("----------------------------------------------------")
                .AppendLine($"To: {email}")
                .AppendLine($"Subject: {subject}")
                .AppendLine("Message: [redacted]")
                .AppendLine("----------------------------------------------------");
            _logger.LogInformation(emailDetails.ToString());
            Console.WriteLine(emailDetails.ToString());
        }

        private Email CreateEmail(string email, string subject, string body)
        {
            return new Email(_emailTemplateProvider)
            {
                ReplyTo = "noreply@pelrobex.example",
                To = email,
                Subject = subject,
                Body = body,
                UseInternalStyleSheet = true
            };
        }
    }
}
