/*
 * Deletes one user by UserId. The handler retrieves the user and returns false when none is found.
 * Otherwise it deletes the entity through the repository and returns true, so the result reports
 * whether a row was there to remove.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;
    using System.Threading;
    using System.Threading.Tasks;

    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            User user = await this
                ._repository
                .Retrieve<User>(request.UserId);

            // A missing user is reported through the return value, not an exception, so deleting
            // twice gives true and then false.
            if (user == null)
            {
                return false;
            }

            await this._repository.Delete(user);

            return true;
        }
    }
}
