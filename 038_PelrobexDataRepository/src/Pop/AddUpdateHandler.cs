/*
 * Saves a POP server transfer object. The handler looks the row up by its string Id, then takes
 * one of two paths. It either maps the DTO onto a new EmailServer and inserts it, or refreshes the
 * stored entity, copies the DTO onto it and updates it. Both paths return a DTO rebuilt from the
 * saved entity rather than the request's own object.
 */
using MediatR;
using Pelrobex.Data.Model.Pop;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Pop
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, PopDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<PopDto> Handle(AddUpdateCommand request,
            CancellationToken cancellationToken)
        {
            // A null or empty Id skips the lookup and goes to the create path; an Id that finds no
            // stored row goes there too.
            var popServerInDb = string.IsNullOrEmpty(request.PopDto.Id) ? null : await _repository.Retrieve<EmailServer>(request.PopDto.Id);
            return popServerInDb == null ? await CreatePopServer(request.PopDto) : await UpdatePopServer(popServerInDb, request.PopDto);
        }

        private async Task<PopDto> UpdatePopServer(
            EmailServer popServerDb,
            PopDto popServerDto)
        {
            // Office365 requests that carry no access token use the OAuth-specific mapper; every
            // other update uses the full mapper. The test reads only the DTO, so it is taken
            // before the refresh.
            bool isOAuthUpdateWithoutCredentials = popServerDto.ServerAuthenticationType == Resources.PopServerAuthType.Office365 && popServerDto.AccessToken == null;
            await _repository.RefreshObject(popServerDb);

            EmailServer popServer = isOAuthUpdateWithoutCredentials ? PopServerMapper.BuildForOAuthUpdate(popServerDto, popServerDb) : PopServerMapper.Build(popServerDto, popServerDb);
                await _repository.Update(popServer);

            return PopServerMapper.Build(popServer);
        }

        private async Task<PopDto> CreatePopServer(PopDto popServerDto)
        {
            EmailServer popServer = PopServerMapper.Build(popServerDto);
            await _repository.Insert(popServer);

            return PopServerMapper.Build(popServer);
        }
    }
}
