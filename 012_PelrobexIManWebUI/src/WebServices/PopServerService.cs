/*
 * WCF service for POP servers. List, save and delete go to MediatR handlers, and TestConnection
 * runs the proxy's POP test on a worker thread and reports a failure as a TestResponse. The
 * remaining three methods drive an OAuth sign-in through the shared MailOAuthModel.Instance and
 * keep no state of their own. RegisterAuthentication stores the server's client details and scope
 * with status InProgress, GetAuthenticationStatus reads that state back, and
 * ClearAuthenticationState sets it to null. Callers register, poll for status, then clear; nothing
 * in this class moves the status past InProgress.
 */
using MediatR;

using Pelrobex.Data.Repository.Pop;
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
    public class PopServerService : IPopServerService
    {
        private readonly IMediator _mediator;

        public PopServerService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<PopEssenceDto>> GetPopServers()
        {
            return await _mediator.Send(new GetAllRequest());
        }

        public async Task<PopDto> AddOrUpdatePopServer(PopDto popServer)
        {
            return await _mediator.Send(new AddUpdateCommand(popServer));
        }

        public async Task<bool> DeletePopServer(string popServerId)
        {
            return await _mediator.Send(new DeleteCommand(popServerId));
        }

        public async Task<TestResponse> TestConnection(PopDto popServer)
        {
            try
            {
                // Awaiting inside the try rethrows a failure from PopServerTest here, so the catch
                // turns it into OK false.
                return await Task.Run(() =>
                {
                    ConnectionTesterProxy proxy = new ConnectionTesterProxy();
                    proxy.OpenClient().PopServerTest(popServer);
                    TestResponse response = new TestResponse()
                    {
                        OK = true
                    };

                    return response;
                });
            }
            catch (Exception e)
            {
                // Line breaks in the message become <br /> so the text can be shown as HTML.
                return await Task.FromResult(new TestResponse()
                {
                    OK = false,
                    ExceptionMessage = e.Message.Replace("\r\n", "<br />")
                });
            }
        }

        public async Task<bool> RegisterAuthentication(PopDto popServer)
        {
            // The requested scope depends on the server's authentication type, as mapped by
            // EmailServerControllerFactory.
            var scope = EmailServerControllerFactory.OAuthRequestScope(popServer.ServerAuthenticationType);

            // This assignment replaces any registration in progress, including one started by
            // SmtpServerService, which writes the same instance.
            MailOAuthModel.Instance = new MailOAuthViewstateModel
            {
                EmailId = popServer.Id,
                Description = popServer.Description,
                ClientId = popServer.ClientId,
                ClientSecret = popServer.Password,  // when OAuth2 this field is forced to contain the clientSecret
                TennantId = popServer.AzureTenantId,
                Scope = scope,
                Status = MailOAuthStatus.InProgress
            };

            return await Task.FromResult(true);
        }

        public async Task<AuthenticationResponse> GetAuthenticationStatus()
        {
            var response = new AuthenticationResponse();
            // A null instance means nothing has been registered, or ClearAuthenticationState has
            // run since; both are reported as NotStarted.
            if (MailOAuthModel.Instance == null)
            {
                response.Status = MailOAuthStatus.NotStarted;
            }
            else if (MailOAuthModel.Instance.Status == MailOAuthStatus.OK)
            {
                // Tokens and expiry are copied only when the status is OK; any other status is
                // returned alone, with the token fields left null.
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
            MailOAuthModel.Instance = null;
            return await Task.FromResult(true);
        }

    }
}
