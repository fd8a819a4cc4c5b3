/*
 * A MediatR request that carries one FileEventsDto to insert or update. Its handler returns the
 * stored record as a DTO.
 */
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    [System.Serializable]
    public class AddUpdateCommand : IRequest<FileEventsDto>, IPersistableRequest
    {
        public AddUpdateCommand(FileEventsDto fileEventsDto)
        {
            FileEventsDto = fileEventsDto;
        }

        public FileEventsDto FileEventsDto { get; }
    }
}
