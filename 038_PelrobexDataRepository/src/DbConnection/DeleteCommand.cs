/*
 * Deletes a database connection by its string Id. The handler returns false without deleting when
 * the Id is null or empty, or when the lookup yields no entity. It returns true only after the
 * repository's Delete completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.DbConnection
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string dataServerId)
        {
            DataServerId = dataServerId;
        }

        public string DataServerId { get; }
    }

    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            DatabaseConnection dbConnection = null;
            if (!string.IsNullOrEmpty(request.DataServerId))
            {
                // No second argument is passed here, while GetByIdHandler passes true; a null
                // result is handled below as not found.
                dbConnection = await _repository.Retrieve<DatabaseConnection>(request.DataServerId);
            }

            if (dbConnection == null)
            {
                return false;
            }

            await _repository.Delete(dbConnection);
            return true;
        }
    }
}
