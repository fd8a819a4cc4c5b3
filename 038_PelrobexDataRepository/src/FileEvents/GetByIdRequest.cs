/*
 * A MediatR request for a single FileEvent by Id. It is answered with its DTO, or null when none
 * is found.
 */
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    [System.Serializable]
    public class GetByIdRequest : IRequest<FileEventsDto>
    {
        public GetByIdRequest(string fileEventsId)
        {
            FileEventsId = fileEventsId;
        }

        public string FileEventsId { get; }
    }
}
