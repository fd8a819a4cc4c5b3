/*
 * Request for one monitor by MonitorId. ThrowNoMatch defaults to true and is passed to the
 * repository's retrieve call.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;

    [System.Serializable]
    public class GetByIdRequest : IRequest<MonitorDto>
    {
        public GetByIdRequest(int monitorId, bool throwNoMatch = true)
        {
            this.MonitorId = monitorId;
            this.ThrowNoMatch = throwNoMatch;
        }

        public int MonitorId { get; }

        public bool ThrowNoMatch { get; }
    }
}
