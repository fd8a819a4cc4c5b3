/*
 * Saves the current user's options. The handler validates the options string, then looks up the
 * UserOpts row whose UserId equals the injected user provider's UserId. If no row is found it
 * inserts a new one, otherwise it overwrites the Options of the loaded row. Either way it returns
 * a DTO built from the saved entity.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NHibernate.Linq;
using Pelrobex.Data.Model.UserOptions;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.UserOptions
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, UserOptionsDto>
    {
        private readonly HibernateRepository _repository;
        private readonly IUserProvider _userProvider;

        public AddUpdateHandler(HibernateRepository repository, IUserProvider userProvider)
        {
            _repository = repository;
            _userProvider = userProvider;
        }

        public async Task<UserOptionsDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            // Validation runs first, so null, oversized or non-JSON options throw
            // ValidationException before any database access.
            UserOptionsValidator.ValidateOptions(request.UserOptionsDto.Options);

            var data = await _repository.Query<UserOpts>().Where(opts => opts.UserId == _userProvider.UserId)
                .FirstOrDefaultAsync(cancellationToken);

            // The lookup decides between insert and update, so each call writes to at most one row
            // for this user.
            return data == null ? await CreateData(request.UserOptionsDto) : await UpdateData(data, request.UserOptionsDto);
        }

        private async Task<UserOptionsDto> CreateData(UserOptionsDto dataDto)
        {
            var data = UserOptionsMapper.Build(dataDto);

            // UserId comes from the provider because the mapper copies only Options from the DTO.
            data.UserId = _userProvider.UserId;

            await _repository.Insert(data);

            return UserOptionsMapper.Build(data);
        }

        private async Task<UserOptionsDto> UpdateData(UserOpts dataDb, UserOptionsDto dataDto)
        {
            // This Build overload changes and returns dataDb itself, so the entity passed to
            // Update is the loaded instance.
            var data = UserOptionsMapper.Build(dataDto, dataDb);

            await _repository.Update(data);

            return UserOptionsMapper.Build(data);
        }
    }
}
