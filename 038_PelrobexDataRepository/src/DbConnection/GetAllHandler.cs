/*
 * Returns every stored database connection as a DTO. The Select is deferred, so each connection
 * string is decrypted only when the caller enumerates the result, and again on every further
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.DbConnection;

namespace Pelrobex.Data.Repository.DbConnection
{
    internal class  GetAllHandler: IRequestHandler<GetAllRequest, IEnumerable<DbConnectionDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<DbConnectionDto>> Handle(GetAllRequest request,
            CancellationToken cancellationToken)
        {
            return (await _repository.RetrieveAll<DatabaseConnection>())
                .Select(DatabaseConnectionMapper.Build);
        }
    }
}
