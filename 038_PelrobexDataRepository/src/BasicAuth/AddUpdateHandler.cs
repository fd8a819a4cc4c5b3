/*
 * Handles AddUpdateCommand as an upsert of a basic-auth record. It first tries to load the entity
 * by the id in the DTO, then either builds and inserts a new entity or copies the DTO onto the
 * loaded entity and updates it. Either way, the returned DTO is rebuilt from the entity that was
 * saved.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.Data.Repository.OM;


namespace Pelrobex.Data.Repository.BasicAuth
{
    // ReSharper disable once UnusedType.Global
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, BasicAuthDto>
    {
        readonly HibernateRepository _repository;
  
        public AddUpdateHandler(HibernateRepository repository)
        {
                _repository = repository;
        }

        public async Task<BasicAuthDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            BasicHttpAuthEntity oauthDb = null;
            // A null or empty id skips the lookup and always leads to an insert. A lookup that
            // returns null also leads to an insert, which keeps the supplied id.
            if (!string.IsNullOrEmpty(request.BasicAuthDto.BasicAuthId))
                oauthDb = await _repository.Retrieve<BasicHttpAuthEntity>(request.BasicAuthDto.BasicAuthId);

            BasicAuthDto basicAuthDto = oauthDb == null
                ? await CreateBasicAuth(request.BasicAuthDto)
                : await UpdateBasicAuth(oauthDb, request.BasicAuthDto);

            return basicAuthDto;
        }
        
        async Task<BasicAuthDto> UpdateBasicAuth(BasicHttpAuthEntity oauthDb, BasicAuthDto oAuthDto)
        {
            var oAuth = BasicAuthMapper.Build(oauthDb, oAuthDto);
            await _repository.Update(oAuth);
            return BasicAuthMapper.Build(oAuth);
        }

        async Task<BasicAuthDto> CreateBasicAuth(BasicAuthDto oAuthDto)
        {
            BasicHttpAuthEntity oAuth = BasicAuthMapper.Build(oAuthDto);
            await _repository.Insert(oAuth);
            return BasicAuthMapper.Build(oAuth);
        }

    }
}
