/*
 * WCF service for custom property sets. Each operation wraps its arguments in a request or command
 * and returns whatever the mediator handler yields; it adds no logic of its own.
 */
using System.Threading.Tasks;

using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Repository.CustomPropertySets;
using Pelrobex.IManWebUI.WebServices;
using Pelrobex.IManWebUI.WebServices.Interfaces;

namespace Pelrobex.IManWebUI.WebServices
{
    /// <summary>
    /// Required compatibility mode runs the service inside the ASP.NET pipeline, so HttpContext and
    /// session are available. Fault messages sent to callers include exception details.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required), ServiceBehavior(IncludeExceptionDetailInFaults = true)]
    public class CustomPropertySetService : ICustomPropertySetService
    {
        private readonly IMediator _mediator;

        public CustomPropertySetService(IMediator mediator)
        {
            _mediator = mediator;
        }

        public async Task<CustomPropertySetDto> GetCustomPropertySet(int customPropertySetId)
        {
            // ConfigureAwait(false) lets the continuation run without the captured context.
            return await _mediator.Send(new GetCustomPropertySetRequest(customPropertySetId)).ConfigureAwait(false);
        }

        public async Task<IEnumerable<CustomPropertySetDto>> GetCustomPropertySets()
        {
            return await _mediator.Send(new GetAllRequest()).ConfigureAwait(false);
        }

        public async Task<CustomPropertySetDto> AddOrUpdateCustomPropertySet(CustomPropertySetDto customPropertySet)
        {
            return await _mediator.Send(new AddUpdateCommand(customPropertySet)).ConfigureAwait(false);
        }

        /// <summary>
        /// This is a separate check, so a caller can learn whether a delete is allowed before
        /// calling DeleteCustomPropertySet.
        /// </summary>
        public async Task<bool> CanDeleteCustomPropertySet(int customPropertySetId)
        {
            return await _mediator.Send(new CanDeleteCustomPropertySetRequest(customPropertySetId)).ConfigureAwait(false);
        }
        public async Task<bool> DeleteCustomPropertySet(int customPropertySetId)
        {
            return await _mediator.Send(new DeleteCommand(customPropertySetId)).ConfigureAwait(false);
        }
    }
}
