/*
 * Creates or updates a database connection record from a DTO. Handle retrieves the stored
 * connection by its string Id only when the Id is non-empty. With no stored entity it builds a new
 * one and inserts it; otherwise it refreshes the loaded entity, copies the DTO onto it and updates
 * it. Both paths return a DTO built from the saved entity, so the connection string is encrypted
 * on the way in and decrypted again on the way out.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Data.Repository.DbConnection
{
    [Serializable]
    public class AddUpdateCommand : IRequest<DbConnectionDto>, IPersistableRequest
    {
        public AddUpdateCommand(DbConnectionDto dbConnectionDto)
        {
            DbConnectionDto = dbConnectionDto;
        }

        public DbConnectionDto DbConnectionDto { get; }
    }

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, DbConnectionDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<DbConnectionDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            DatabaseConnection dbConnection = null;
            // An empty or null Id skips the lookup and goes straight to creation, carrying that
            // same Id into the new entity.
            if (!string.IsNullOrEmpty(request.DbConnectionDto.Id))
            {
                dbConnection = await _repository.Retrieve<DatabaseConnection>(request.DbConnectionDto.Id);
            }

            return dbConnection == null
                ? await CreateDataServer(request.DbConnectionDto)
                : await UpdateDataServer(dbConnection, request.DbConnectionDto);
        }

        private async Task<DbConnectionDto> UpdateDataServer(DatabaseConnection dataServerDb, DbConnectionDto dataServerDto)
        {
            await _repository.RefreshObject(dataServerDb);
            var dataServer = DatabaseConnectionMapper.Build(dataServerDto, dataServerDb);
            await _repository.Update(dataServer);
            return DatabaseConnectionMapper.Build(dataServer);
        }

        private async Task<DbConnectionDto> CreateDataServer(DbConnectionDto dataServerDto)
        {
            var dataServer = DatabaseConnectionMapper.Build(dataServerDto);
            await _repository.Insert(dataServer);
            return DatabaseConnectionMapper.Build(dataServer);
        }
    }
}
