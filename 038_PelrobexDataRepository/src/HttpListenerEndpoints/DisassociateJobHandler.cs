/*
 * Finds every endpoint whose JobId equals the request's job and clears it to an empty string. Each
 * one is updated and saved. The handler always returns true, even when nothing matched.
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
    public class DisassociateJobHandler : IRequestHandler<DisassociateJobCommand, bool>
    {
        private readonly HibernateRepository _repository;
        public DisassociateJobHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DisassociateJobCommand request, CancellationToken cancellationToken)
        {
            var endpoints = await _repository.Query<HttpListenerEndpoint>().Where(e => e.JobId == request.JobId).ToListAsync();

            foreach (var endpoint in endpoints)
            {
                endpoint.JobId = string.Empty;
                endpoint.Update();
                await _repository.Update(endpoint);
                // After the loop this holds the id of the last endpoint changed. It stays
                // unchanged when no endpoint matched.
                request.HttpEndpointId = endpoint.HttpListenerEndpointId;
            }
            return true;
        }
    }
}
