/*
 * Fetches one email read state by JobId and TfmHash and returns it as a DTO, or null when no row
 * matches.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.EmailReadState;

namespace Pelrobex.Data.Repository.EmailReadState
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, EmailReadStateDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<EmailReadStateDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            var readStateDb = EmailReadStateQuery.ByNode(_repository, request.JobId, request.TfmHash);
            
            if (readStateDb == null)
                return null;
            
            // The lookup runs synchronously; Task.FromResult only wraps the DTO that has already
            // been built.
            return await Task.FromResult(EmailReadStateMapper.Build(readStateDb));
        }
    }
}
