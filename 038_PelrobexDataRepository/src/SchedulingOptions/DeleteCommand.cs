/*
 * Names, by integer Id, the scheduling options row to delete; its handler answers whether one was
 * removed.
 */
using MediatR;
using System;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(int scheduleOptId)
        {
            ScheduleOptId = scheduleOptId;
        }

        public int ScheduleOptId { get; }
    }
}
