/*
 * Records the time an integration run ended by setting LastRunDate on the stored integration
 * instance. It returns false when no instance has the given id and true otherwise.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using System;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.Integration;

namespace Pelrobex.Data.Repository.Integration
{
    public class LogEndHandler : IRequestHandler<LogEndRequest, bool>
    {
        private readonly HibernateRepository _repository;
        public LogEndHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(LogEndRequest request, CancellationToken cancellationToken)
        {
            var integration = await _repository.Retrieve<IntegrationInstance>(request.IntegrationId);
            if (integration == null) return false;
            integration.LastRunDate = request.EndDate;
            return true;
        }
    }
}
