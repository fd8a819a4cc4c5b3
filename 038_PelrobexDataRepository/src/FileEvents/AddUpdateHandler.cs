/*
 * Handles AddUpdateCommand as an upsert. It looks up the FileEvent by the DTO's Id and updates it
 * if it exists; otherwise it inserts a new one. Either way, it maps the saved entity back through
 * FileEventsMapper, so the caller gets trimmed fields and a decrypted password.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Resources;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, FileEventsDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<FileEventsDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            FileEvent fileEventsDb = null;
            // A null or empty Id skips the lookup and always leads to an insert.
            if (!string.IsNullOrEmpty(request.FileEventsDto.Id))
                fileEventsDb = await _repository.Retrieve<FileEvent>(request.FileEventsDto.Id, false);

            return fileEventsDb == null
                ? await CreateFileEvents(request.FileEventsDto)
                : await UpdateFileEvents(fileEventsDb, request.FileEventsDto);
        }

        private async Task<FileEventsDto> UpdateFileEvents(FileEvent fileEventsDb, FileEventsDto fileEventsDto)
        {
            // The loaded entity is refreshed first. Build then overwrites its fields in place, so
            // the same tracked instance is passed to Update.
            await _repository.RefreshObject(fileEventsDb);
            FileEvent fileEvents = FileEventsMapper.Build(fileEventsDto, fileEventsDb);
            await _repository.Update(fileEvents);

            return FileEventsMapper.Build(fileEvents);
        }

        private async Task<FileEventsDto> CreateFileEvents(FileEventsDto fileEventsDto)
        {
            // The new entity gets an encrypted password and empty strings wherever the DTO held
            // nulls.
            FileEvent fileEvents = FileEventsMapper.Build(fileEventsDto);
            await _repository.Insert(fileEvents);

            return FileEventsMapper.Build(fileEvents);
        }
    }
}
