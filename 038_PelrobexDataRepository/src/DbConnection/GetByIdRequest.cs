/*
 * Carries the string Id of the database connection that GetByIdHandler loads and returns.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Data.Repository.DbConnection
{
    [Serializable]
    public class GetByIdRequest : IRequest<DbConnectionDto>
    {
        public GetByIdRequest(string dataServerId)
        {
            DatabaseConnectionId = dataServerId;
        }

        public string DatabaseConnectionId { get; }
    }
}
