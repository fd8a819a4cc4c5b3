/*
 * MediatR request giving LogEndHandler the integration id and the end time to record as its last
 * run date.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.Integration
{
    [Serializable]
    public class LogEndRequest : IRequest<bool>, IPersistableRequest
    {
        public LogEndRequest(string integrationId, DateTime logEndDate)
        {
            IntegrationId = integrationId;
            EndDate = logEndDate;
        }

        public string IntegrationId { get; }

        public DateTime EndDate { get; }
    }
}
