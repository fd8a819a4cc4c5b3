/*
 * Parameterless MediatR request for the full list of monitor DTOs.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using MediatR;
    using Model.Monitor;
    using System.Collections.Generic;

    [System.Serializable]
    public class GetAllRequest : IRequest<IEnumerable<MonitorDto>>
    {
        public GetAllRequest()
        {
        }
    }
}
