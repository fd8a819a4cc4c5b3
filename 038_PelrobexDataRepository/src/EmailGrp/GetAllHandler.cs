/*
 * Returns every stored email group as a simple DTO, with the SMTP server given only by its id. The
 * Select is deferred, so mapping happens as the caller enumerates, and each enumeration maps the
 * groups again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<SimpleEmailGroupDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<SimpleEmailGroupDto>> Handle(GetAllRequest request,
            CancellationToken cancellationToken)
        {
            return (await _repository.RetrieveAll<EmailGroup>())
                .Select(grp =>
                {
                    return EmailGroupMapper.BuildSimple(grp);
                });
        }
    }
}
