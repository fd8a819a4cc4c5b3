/*
 * Carries the UserId of the user to remove as a persistable MediatR request that returns a bool.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;

    [System.Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string userId)
        {
            this.UserId = userId;
        }

        public string UserId { get; }
    }
}
