/*
 * WCF service for email groups that sends list, save and delete calls to MediatR handlers and also
 * lists SMTP servers. TestConnection builds a full EmailGroupDto from the simple group by loading
 * its SMTP server, then runs the test through ConnectionTesterProxy on a worker thread. A failed
 * test is returned as a TestResponse instead of a fault: OK is true on success, and on failure the
 * exception message comes back with line breaks turned into HTML breaks.
 */
using MediatR;

using Pelrobex.Data.Repository.EmailGrp;
using Pelrobex.IManWebUI.Setup;
using Pelrobex.IManWebUI.WebServices.Interfaces;

using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class EmailGroupService : IEmailGroupService
    {
        private readonly IMediator _mediator;

        public EmailGroupService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<SimpleEmailGroupDto>> GetEmailGroups()
        {
            return await _mediator.Send(new GetAllRequest());
        }

        public async Task<IEnumerable<SmtpEssenceDto>> GetSmtpServers()
        {
            // The Smtp namespace is not imported; it also has a GetAllRequest, which would make
            // the unqualified name in GetEmailGroups ambiguous.
            return await _mediator.Send(new Data.Repository.Smtp.GetAllEssenceRequest());
        }

        public async Task<SimpleEmailGroupDto> AddOrUpdateEmailGroup(SimpleEmailGroupDto emailGroup)
        {
            return await _mediator.Send(new AddUpdateCommand(emailGroup));
        }

        public async Task<bool> DeleteEmailGroup(string emailGroupId)
        {
            return await _mediator.Send(new DeleteCommand(emailGroupId));
        }

        public async Task<TestResponse> TestConnection(SimpleEmailGroupDto simpleEmailGroup)
        {
            // The SMTP server is loaded before the try block, so a failure while loading it
            // reaches the caller as a service fault, not as a TestResponse with OK false.
            EmailGroupDto emailGroup = new EmailGroupDto
            {
                Id = simpleEmailGroup.Id,
                Description = simpleEmailGroup.Description,
                FromAddress = simpleEmailGroup.FromAddress,
                ToAddress = simpleEmailGroup.ToAddress,
                CCAddress = simpleEmailGroup.CCAddress,
                BCCAddress = simpleEmailGroup.BCCAddress,
                Server = await _mediator.Send(new Data.Repository.Smtp.GetByIdRequest(simpleEmailGroup.SmtpServerId))
            };

            try
            {
                // Awaiting inside the try rethrows here any exception that EmailGroupTest throws
                // on the worker thread, so the catch below handles it.
                return await Task.Run(() =>
                {
                    ConnectionTesterProxy proxy = new ConnectionTesterProxy();
                    proxy.OpenClient().EmailGroupTest(emailGroup);
                    TestResponse response = new TestResponse()
                    {
                        OK = true
                    };

                    return response;
                });
            }
            catch (Exception e)
            {
                // "\r\n" becomes "<br />", so the message "Timeout\r\nRetry" is returned as
                // "Timeout<br />Retry" for display as HTML.
                return await Task.FromResult(new TestResponse()
                {
                    OK = false,
                    ExceptionMessage = e.Message.Replace("\r\n", "<br />")
                });
            }
        }

    }
}
