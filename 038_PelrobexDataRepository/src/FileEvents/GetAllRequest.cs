/*
 * A MediatR request with no parameters, asking for all FileEvent records as DTOs.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    [System.Serializable]
    public class GetAllRequest : IRequest<IEnumerable<FileEventsDto>>
    {
        
    }
}
