/*
 * WCF service that reads a web user and that user's custom property values, and updates single
 * values. Each call is forwarded unchanged to a mediator request.
 */
using System.Threading.Tasks;

using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.IManWebUI.WebServices;
using Pelrobex.IManWebUI.WebServices.Interfaces;

namespace Pelrobex.IManWebUI.WebServices
{
    /// <summary>
    /// Requires ASP.NET compatibility hosting and returns exception details in faults.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required), ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class CustomPropertyValueService : ICustomPropertyValueService
    {
        private readonly IMediator _mediator;

        public CustomPropertyValueService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<WebUserDto> GetWebUser(string webUserId)
        {
            return await _mediator.Send(new GetByIdRequest(webUserId)).ConfigureAwait(false);
        }

        public async Task<IEnumerable<CustomPropertyValueDto>> GetCustomPropertyValues(string webUserId)
        {
            // Values are looked up by web user id, not by property set.
            return await _mediator.Send(new GetPropertyValuesByWebUserRequest(webUserId)).ConfigureAwait(false);
        }

        public async Task<CustomPropertyValueDto> UpdateCustomPropertyValue(CustomPropertyValueDto customPropertyValue)
        {
            // The handler's result is returned as-is.
            return await _mediator.Send(new UpdatePropertyValueCommand(customPropertyValue)).ConfigureAwait(false);
        }
    }
}
