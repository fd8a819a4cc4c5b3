/*
 * MediatR request carrying one UserOptionsDto to store for the current user, answered with the
 * saved UserOptionsDto; also an IPersistableRequest.
 */
using MediatR;
using Pelrobex.Data.Model.UserOptions;

namespace Pelrobex.Data.Repository.UserOptions
{
    [System.Serializable]
    public class AddUpdateCommand : IRequest<UserOptionsDto>, IPersistableRequest
    {
        public AddUpdateCommand(UserOptionsDto userOptionsDto)
        {
            UserOptionsDto = userOptionsDto;
        }

        public UserOptionsDto UserOptionsDto { get; }
    }
}
