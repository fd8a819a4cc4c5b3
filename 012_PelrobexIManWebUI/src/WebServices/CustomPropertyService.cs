/*
 * WCF service that handles reading, saving and deleting custom properties. Each call is forwarded
 * as a MediatR request, and the handler's result is returned unchanged. It requires ASP.NET
 * compatibility mode and includes exception details in faults sent to callers; the mediator is
 * supplied through the constructor.
 */
using MediatR;

using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.IManWebUI.WebServices.Interfaces;

using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.WebServices
{
    [ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class CustomPropertyService : ICustomPropertyService
    {
        private readonly IMediator _mediator;

        public CustomPropertyService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<IEnumerable<CustomPropertyDto>> GetCustomProperties(int customPropertySetId)
        {
            // The set ID is passed through without checks; what an unknown ID returns is up to the
            // handler.
            return await _mediator.Send(new GetPropertyBySetRequest(customPropertySetId));
        }

        public async Task<CustomPropertyDto> AddOrUpdateCustomProperty(CustomPropertyDto customProperty)
        {
            return await _mediator.Send(new AddUpdateCommand(customProperty));
        }

        public async Task<bool> DeleteCustomProperty(int customPropertyId)
        {
            return await _mediator.Send(new DeleteCommand(customPropertyId));
        }

    }
}
