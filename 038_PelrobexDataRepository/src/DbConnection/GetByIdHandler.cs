/*
 * Loads one database connection by Id, passing true as the Retrieve flag, and maps it to a DTO
 * with the connection string decrypted.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Data.Repository.DbConnection
{
    internal class  GetByIdHandler: IRequestHandler<GetByIdRequest, DbConnectionDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<DbConnectionDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            var dbConnection = await _repository.Retrieve<DatabaseConnection>(request.DatabaseConnectionId, true);

            return DatabaseConnectionMapper.Build(dbConnection);
        }
    }
}
