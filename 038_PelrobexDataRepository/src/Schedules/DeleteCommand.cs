/*
 * Names, by integer Id, the job schedule row to delete; the property keeps the name DataServerId.
 */
using MediatR;
using System;

namespace Pelrobex.Data.Repository.Schedules
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(int dataServerId)
        {
            DataServerId = dataServerId;
        }
        public int DataServerId { get; }
    }
}
