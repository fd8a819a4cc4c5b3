/*
 * Loads every endpoint and makes the requested endpoint the only one holding the job id. The
 * target gets the job if it holds a different one. Any other endpoint holding that job id has it
 * set to an empty string. Only endpoints that change are updated. If no endpoint has the requested
 * id, the job is just removed from all of them. The handler always returns true.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using System.Linq;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.HttpListenerEndpoints;
using NHibernate.Linq;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    public class AssociateJobHandler : IRequestHandler<AssociateJobCommand, bool>
    {
        private readonly HibernateRepository _repository;
        public AssociateJobHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(AssociateJobCommand request, CancellationToken cancellationToken)
        {
            var endpointsWithLinkEitherWay = await _repository.Query<HttpListenerEndpoint>().ToListAsync();

            foreach (var existingEndpoint in endpointsWithLinkEitherWay)
            {
                // Both branches compare against the same request values, so one endpoint can match
                // at most one branch.
                if (request.HttpEndpointId == existingEndpoint.HttpListenerEndpointId && request.JobId != existingEndpoint.JobId)
                {
                    existingEndpoint.JobId = request.JobId;
                    await _repository.Update(existingEndpoint);
                }
                else if (request.HttpEndpointId != existingEndpoint.HttpListenerEndpointId && request.JobId == existingEndpoint.JobId)
                {
                    existingEndpoint.JobId = string.Empty;
                    await _repository.Update(existingEndpoint);
                }
            }
            return true;
        }
    }
}
