/*
 * MediatR handler for GetByIdRequest that loads one EmailServer by its string id and maps it to a
 * full PopDto.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.Data.Repository.Pop
{
    class GetByIdHandler : IRequestHandler<GetByIdRequest, PopDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<PopDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            var dbPop = await _repository.Retrieve<EmailServer>(request.PopServerId, true, null);
            return PopServerMapper.Build(dbPop);
        }
    }
}
