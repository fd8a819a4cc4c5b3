/*
 * Loads one email group with its SMTP server resolved. A null or empty Id returns null without any
 * query. Otherwise ThrowNoMatch is forwarded to Retrieve, and a null result also yields null
 * instead of a DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.EmailGrp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, EmailGroupDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<EmailGroupDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            EmailGroup emailGroupDb = null;
            if (!string.IsNullOrEmpty(request.EmailGroupId))
            {
                emailGroupDb = await _repository.Retrieve<EmailGroup>(request.EmailGroupId, request.ThrowNoMatch);
            }

            return emailGroupDb == null ? null : await EmailGroupMapper.Build(emailGroupDb, _repository);
        }
    }
}
