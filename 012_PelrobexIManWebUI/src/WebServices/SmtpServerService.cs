/*
 * WCF service for SMTP servers, built the same way as the POP service. List, save and delete go to
 * MediatR handlers, and TestConnection runs the proxy's SMTP test on a worker thread and returns a
 * TestResponse whether it passes or fails. An OAuth sign-in is tracked in MailOAuthModel.Instance:
 * RegisterAuthentication sets it to InProgress, GetAuthenticationStatus reports it, and
 * ClearAuthenticationState resets it to null. The file also defines the two response types these
 * methods return.
 */
using MediatR;

using Pelrobex.Data.Repository.Smtp;
using Pelrobex.IManWebUI.Setup;
using Pelrobex.IManWebUI.WebServices.Interfaces;
using Pelrobex.Utils.Mail;

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class SmtpServerService : ISmtpServerService
    {
        private readonly IMediator _mediator;

        public SmtpServerService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<SmtpEssenceDto>> GetSmtpServers()
        {
            return await _mediator.Send(new GetAllRequest());
        }

        public async Task<SmtpDto> AddOrUpdateSmtpServer(SmtpDto smtpServer)
        {
            return await _mediator.Send(new AddUpdateCommand(smtpServer));
        }

        public async Task<bool> DeleteSmtpServer(string smtpServerId)
        {
            return await _mediator.Send(new DeleteCommand(smtpServerId));
        }

        public async Task<TestResponse> TestConnection(SmtpDto smtpServer)
        {
            try
            {
                // Awaiting inside the try rethrows here any exception from SmtpServerTest, so the
                // catch below turns it into OK false rather than a fault.
                return await Task.Run(() =>
                {
                    ConnectionTesterProxy proxy = new ConnectionTesterProxy();
                    proxy.OpenClient().SmtpServerTest(smtpServer);
                    TestResponse response = new TestResponse()
                    {
                        OK = true
                    };

                    return response;
                });
            }
            catch (Exception e)
            {
                // The message is kept but its "\r\n" breaks become "<br />", so a two-line error
                // displays on two lines in HTML.
                return await Task.FromResult(new TestResponse()
                {
                    OK = false,
                    ExceptionMessage = e.Message.Replace("\r\n", "<br />")
                });
            }
        }

        public async Task<bool> RegisterAuthentication(SmtpDto smtpServer)
        {
            // The scope is taken from SmtpServerFactory using the server's Type, whereas the POP
            // service uses its authentication type.
            var scope = SmtpServerFactory.OAuthRequestScope(smtpServer.Type);

            // The shared instance is overwritten, so a POP registration still in progress is lost
            // when an SMTP one starts.
            MailOAuthModel.Instance = new MailOAuthViewstateModel()
            {
                EmailId = smtpServer.EmailId,
                Description = smtpServer.Description,
                ClientId = smtpServer.ClientId,
                ClientSecret = smtpServer.Password, // when OAuth2 this field is forced to contain the clientSecret
                TennantId = smtpServer.TennantId,
                Scope = scope,
                Status = MailOAuthStatus.InProgress
            };

            return await Task.FromResult(true);
        }

        public async Task<AuthenticationResponse> GetAuthenticationStatus()
        {
            var response = new AuthenticationResponse();
            // No instance reads as NotStarted; an OK instance also returns its tokens; any other
            // status, such as InProgress, is returned alone.
            if (MailOAuthModel.Instance == null)
            {
                response.Status = MailOAuthStatus.NotStarted;
            }
            else if (MailOAuthModel.Instance.Status == MailOAuthStatus.OK)
            {
                response.TokenExpiry = MailOAuthModel.Instance.TokenExpiry;
                response.RefreshToken = MailOAuthModel.Instance.RefreshToken;
                response.AccessToken = MailOAuthModel.Instance.AccessToken;
                response.Status = MailOAuthModel.Instance.Status;
            }
            else
            {
                response.Status = MailOAuthModel.Instance.Status;
            }

            return await Task.FromResult(response);
        }

        public async Task<bool> ClearAuthenticationState()
        {
            // After this, GetAuthenticationStatus reports NotStarted until the next
            // RegisterAuthentication call.
            MailOAuthModel.Instance = null;
            return await Task.FromResult(true);
        }

    }

    /// <summary>
    /// Result of GetAuthenticationStatus. The token fields are filled only when Status is OK, and
    /// TokenExpiry is passed along as a string, exactly as the model holds it.
    /// </summary>
    public class AuthenticationResponse
    {
        public MailOAuthStatus Status { get; set; }
        public string RefreshToken { get; set; }
        public string AccessToken { get; set; }
        public string TokenExpiry { get; set; }
    }

    /// <summary>
    /// Result of a connection test. ExceptionMessage is set only when OK is false, and its line
    /// breaks have already been turned into &lt;br /&gt;.
    /// </summary>
    public class TestResponse
    {
        public bool OK { get; set; }
        public string ExceptionMessage { get; set; }
    }
}
