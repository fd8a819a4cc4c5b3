/*
 * Returns one user as a DTO, looked up by UserId. The handler retrieves the entity and returns
 * null when it does not exist. A found entity is reloaded from the database before mapping, and a
 * failed reload is ignored, so the DTO reflects the freshest state the refresh could obtain.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;
    using Model.Membership;
    using System.Threading;
    using System.Threading.Tasks;

    internal class GetByUserIdHandler : IRequestHandler<GetByUserIdRequest, UserDto>
    {
        private readonly HibernateRepository _repository;

        public GetByUserIdHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<UserDto> Handle(GetByUserIdRequest request, CancellationToken cancellationToken)
        {
            var user = await _repository.Retrieve<User>(request.UserId);
            if (user == null)
            {
                return null;
            }
            // Forces a reload in case the session already held an older copy of this user.
            await Refresh(user);
            return UserMapper.Build(user);
        }

        /// <summary>
        /// Swallows every exception, so a failed refresh still yields a DTO built from the
        /// retrieved values.
        /// </summary>
        private async Task Refresh(User user)
        {
            try
            {
                await _repository.RefreshObject(user);
            }
            catch
            {
            }
        }
    }
}
