/*
 * Answers a MediatR GetRequest with the stored system options. GetHandler reads every SysOpts row
 * through the repository and maps at most one of them to a SysOptsDto.
 */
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
            // Only the first options row is used. An empty table yields a null result.
            var sysOpts = (await _repository.RetrieveAll<Pelrobex.Data.Repository.SysOpt.SysOpts>()).FirstOrDefault();
            return sysOpts == null ? null : SysOptsMapper.Build(sysOpts);
        }
    }

    /// <summary>
    /// GetRequest carries no data. Sending it is enough to reach GetHandler.
    /// </summary>
    [Serializable]
    public class GetRequest : IRequest<SysOptsDto>
    {
    }
}
