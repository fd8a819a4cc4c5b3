/*
 * A MediatR request that names one FileEvent by Id for deletion. Its handler returns true only if
 * a row was found and deleted.
 */
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    [System.Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string fileEventsId)
        {
            FileEventsId = fileEventsId;
        }

        public string FileEventsId { get; }
    }
}
