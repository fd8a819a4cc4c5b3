/*
 * Wraps a scheduling options DTO in a MediatR request that returns a SchedulingOptionsDto and
 * carries the IPersistableRequest marker; there is no logic here.
 */
using System;

using MediatR;
using Pelrobex.Data.Model.SchedulingOptions;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
  [Serializable]
  public class AddUpdateCommand : IRequest<SchedulingOptionsDto>, IPersistableRequest
  {
    public AddUpdateCommand(SchedulingOptionsDto schedulingOptionsDto)
    {
      SchedulingOptionsDto = schedulingOptionsDto;
    }

    public SchedulingOptionsDto SchedulingOptionsDto { get; }
  }
}
