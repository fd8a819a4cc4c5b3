/*
 * Saves a user DTO as either an update or an insert. An existing user is searched for only when
 * the DTO has a non-empty UserId. If one is found, it is refreshed from the database, overwritten
 * with the DTO's fields, marked through Update(), and written with the repository's Update.
 * Otherwise a new User is built from the DTO, marked through Save(), and inserted. Either way, the
 * stored entity is mapped back to a DTO as the result.
 */
namespace Pelrobex.Data.Repository.Membership
{
    using MediatR;
    using Model.Membership;
    using System.Threading;
    using System.Threading.Tasks;

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, UserDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            this._repository = repository;
        }

        public async Task<UserDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            User user = null;
            // A null or empty UserId skips the lookup entirely, so the request always falls
            // through to CreateUser.
            if (!string.IsNullOrEmpty(request.UserDto.UserId))
            {
                user = await _repository.Retrieve<User>(request.UserDto.UserId);
            }

            var userExists = user != null;
            if (userExists)
            {
                // Runs before the DTO's values are copied on, so the copy overwrites freshly
                // reloaded state rather than anything already cached in the session.
                await Refresh(user);
            }
            return userExists ? await this.UpdateUser(user, request.UserDto) : await this.CreateUser(request.UserDto);
        }

        private async Task<UserDto> UpdateUser(User userDb, UserDto userDto)
        {
            // Mutates and returns the loaded instance itself, so the repository updates the same
            // object the session already tracks.
            User user = UserMapper.Build(userDto, userDb);
            user.Update();
            await _repository.Update(user);
            return UserMapper.Build(user);
        }

        private async Task<UserDto> CreateUser(UserDto userDto)
        {
            User user = UserMapper.Build(userDto);
            user.Save();
            await _repository.Insert(user);
            return UserMapper.Build(user);
        }

        /// <summary>
        /// Any exception from RefreshObject is discarded, so the caller continues with whatever
        /// state the entity had when it was retrieved.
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
