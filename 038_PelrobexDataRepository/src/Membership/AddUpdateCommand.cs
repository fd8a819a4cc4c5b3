/*
 * Carries one user DTO as a MediatR request that returns the saved user DTO and is marked
 * IPersistableRequest.
 */
using Pelrobex.Data.Model.Membership;

namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;

    [System.Serializable]
    public class AddUpdateCommand : IRequest<UserDto>, IPersistableRequest
    {
        public AddUpdateCommand(UserDto userDto)
        {
            this.UserDto = userDto;
        }

        public UserDto UserDto { get; }
    }
}
