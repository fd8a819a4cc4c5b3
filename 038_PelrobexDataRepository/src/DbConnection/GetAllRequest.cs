/*
 * Parameterless MediatR request for all database connections, answered by GetAllHandler.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Data.Repository.DbConnection
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<DbConnectionDto>>
    {
        public GetAllRequest()
        {
        }
    }
}
