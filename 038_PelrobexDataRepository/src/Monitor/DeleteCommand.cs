/*
 * Carries the integer MonitorId to remove as a persistable MediatR request that returns a bool.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;

    [System.Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(int monitorId)
        {
            this.MonitorId = monitorId;
        }

        public int MonitorId { get; }
    }
}
