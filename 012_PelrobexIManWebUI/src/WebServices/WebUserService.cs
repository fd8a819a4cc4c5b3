/*
 * WCF service for web user records. It lists, adds or updates, and deletes records through the
 * mediator, and also hands out new identifiers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.ServiceModel;
using System.ServiceModel.Activation;
using MediatR;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.IManWebUI.WebServices.Interfaces;

namespace Pelrobex.IManWebUI.WebServices
{
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required), ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class WebUserService : IWebUserService
    {
        private readonly IMediator _mediator;

        public WebUserService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<WebUserDto>> GetWebUsers()
        {
            return await _mediator.Send(new GetAllRequest()).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns a new GUID in hyphenated 8-4-4-4-12 hex form, lower-cased. Task.FromResult wraps
        /// it because no work is awaited.
        /// </summary>
        public async Task<string> GetNewGuid() => await Task.FromResult(Guid.NewGuid().ToString().ToLowerInvariant());

        public async Task<WebUserDto> AddOrUpdateWebUser(WebUserDto webUser)
        {
            // Returns whatever the handler produces for the command.
            return await _mediator.Send(new AddUpdateCommand(webUser))
                .ConfigureAwait(false);
        }

        public async Task<bool> DeleteWebUser(string webUserId)
        {
            return await _mediator.Send(new DeleteCommand(webUserId)).ConfigureAwait(false);
        }
    }
}
