/*
 * Looks up one FileEvent by Id and maps it to a DTO, or returns null when none is found.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, FileEventsDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<FileEventsDto> Handle(
            GetByIdRequest request,
            CancellationToken cancellationToken)
        {
            // Unlike the add/update and delete handlers, it neither checks for an empty Id nor
            // passes a second argument.
            FileEvent fileEvents = await _repository.Retrieve<FileEvent>(request.FileEventsId);
            if (fileEvents == null)
                return null;

            // The entity is refreshed before mapping, so the DTO reflects the entity after its
            // reload.
            await _repository.RefreshObject(fileEvents);

            return FileEventsMapper.Build(fileEvents);
        }
    }
}
