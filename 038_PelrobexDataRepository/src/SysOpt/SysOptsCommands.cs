using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.SysOpt;

namespace Pelrobex.Data.Repository.SysOpt
{
    internal class GetHandler : IRequestHandler<GetRequest, SysOptsDto>
    {
        private readonly HibernateRepository _repository;

        public GetHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SysOptsDto> Handle(GetRequest request, CancellationToken cancellationToken)
        {
            // Only the first options row is used. An empty table hands null to the mapper.
            return SysOptsMapper.Build((await _repository.RetrieveAll<Pelrobex.Data.Repository.SysOpt.SysOpts>()).FirstOrDefault());
        }
    }

    [Serializable]
    public class GetRequest : IRequest<SysOptsDto>
    {
    }
}
