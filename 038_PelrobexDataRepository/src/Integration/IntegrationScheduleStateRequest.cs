/*
 * MediatR request carrying the integration id and pause state for IntegrationScheduleStateHandler.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
    [Serializable]
    public class IntegrationScheduleStateRequest : IRequest<bool>, IPersistableRequest
    {
        public IntegrationScheduleStateDto StateUpdate { get; }

        public IntegrationScheduleStateRequest(IntegrationScheduleStateDto stateUpdate)
        {
            StateUpdate = stateUpdate;
        }
    }
}
