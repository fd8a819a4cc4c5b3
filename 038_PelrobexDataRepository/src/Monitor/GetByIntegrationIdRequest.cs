/*
 * Request for the monitor whose JobId equals IntegrationId. ThrowNoMatch defaults to true.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;

    [System.Serializable]
    public class GetByIntegrationIdRequest : IRequest<MonitorDto>
    {
        public GetByIntegrationIdRequest(string integrationId, bool throwNoMatch = true)
        {
            this.IntegrationId = integrationId;
            this.ThrowNoMatch = throwNoMatch;
        }

        public string IntegrationId { get; }

        public bool ThrowNoMatch { get; }
    }
}
