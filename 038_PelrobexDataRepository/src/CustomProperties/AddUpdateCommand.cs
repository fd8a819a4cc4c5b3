/*
 * Wraps one custom property DTO as a mediator request whose answer is the saved DTO. A property id
 * of 0, or one that matches no row, means create; otherwise it means update.
 */
using MediatR;
using Pelrobex.Data.Model.CustomProperties;

namespace Pelrobex.Data.Repository.CustomProperties
{
    [System.Serializable] // Needed for Hangfire to persist command, if done asynchronously
    public class AddUpdateCommand : IRequest<CustomPropertyDto>, IPersistableRequest
    {
        public AddUpdateCommand(CustomPropertyDto customPropertyDto)
        {
            CustomPropertyDto = customPropertyDto;
        }

        public CustomPropertyDto CustomPropertyDto { get; }
    }
}
