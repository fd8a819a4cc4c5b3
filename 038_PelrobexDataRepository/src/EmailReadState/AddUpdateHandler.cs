/*
 * Upserts an email read state. The handler looks up the row for the DTO's JobId and TfmHash, then
 * either inserts a new entity or updates the loaded one through EmailReadStateMapper. Either way
 * the returned DTO is rebuilt from the saved entity, so it carries the LastRead stamp the mapper
 * set rather than the caller's value.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.EmailReadState;

namespace Pelrobex.Data.Repository.EmailReadState
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, EmailReadStateDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        
        public async Task<EmailReadStateDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            var readStateDb = EmailReadStateQuery.ByNode(_repository, request.EmailReadStateDto.JobId, request.EmailReadStateDto.TfmHash);
            return readStateDb == null ? await CreateReadState(request.EmailReadStateDto) : await UpdateReadState(readStateDb, request.EmailReadStateDto);
        }

        private async Task<EmailReadStateDto> UpdateReadState(EmailReadStateEntity readStateDb, EmailReadStateDto readStateDto)
        {
            // Mutates the loaded entity in place, so the repository updates the same instance it
            // returned from the query.
            var readState = EmailReadStateMapper.BuildForUpdate(readStateDto, readStateDb);
            await _repository.Update(readState);
            return EmailReadStateMapper.Build(readState);
        }

        private async Task<EmailReadStateDto> CreateReadState(EmailReadStateDto readStateDto)
        {
            var readState = EmailReadStateMapper.BuildForInsert(readStateDto);
            await _repository.Insert(readState);
            return EmailReadStateMapper.Build(readState);
        }
    }
}
