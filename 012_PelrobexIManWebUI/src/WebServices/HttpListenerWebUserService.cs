/*
 * WCF service managing which web users may use an HTTP listener endpoint. All three calls forward
 * to mediator requests keyed by endpoint id.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using Pelrobex.IManWebUI.WebServices.Interfaces;

namespace Pelrobex.IManWebUI.WebServices
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required), ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class HttpListenerWebUserService : IHttpListenerWebUserService
    {
        private readonly IMediator _mediator;

        public HttpListenerWebUserService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<PermittedWebUserDto>> SelectedUsers(string httpEndpointId)
        {
            // The same request type serves both lists: true gives the selected users, and false,
            // in DeselectedUsers, gives the deselected ones.
            return await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, true)).ConfigureAwait(false);
        }

        public async Task<IEnumerable<PermittedWebUserDto>> DeselectedUsers(string httpEndpointId)
        {
            return await _mediator.Send(new PermittedWebUsersRequest(httpEndpointId, false)).ConfigureAwait(false);
        }

        public async Task<bool> SaveEndpointWebUsers(string httpEndpointId, IEnumerable<PermittedWebUserDto> selectedUsers)
        {
            // The whole selected list goes in one command, so the handler receives the full set
            // rather than single changes.
            return await _mediator.Send(new SavePermittedWebUsersCommand(httpEndpointId, selectedUsers)).ConfigureAwait(false);
        }
    }
}
