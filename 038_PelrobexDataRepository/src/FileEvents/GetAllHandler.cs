/*
 * Loads every FileEvent and returns each one mapped to a DTO.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<FileEventsDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<FileEventsDto>> Handle(
            GetAllRequest request,
            CancellationToken cancellationToken)
        {
            IEnumerable<FileEvent> fileEvents = await _repository.RetrieveAll<FileEvent>();

            // Select is lazy. Mapping runs, and each password is decrypted, only when the caller
            // enumerates the result, and again on every enumeration.
            return fileEvents.Select(FileEventsMapper.Build);
        }
    }
}
