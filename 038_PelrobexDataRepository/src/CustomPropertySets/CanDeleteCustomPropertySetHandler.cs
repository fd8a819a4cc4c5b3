/*
 * Answers whether a custom property set may be deleted: it returns true only when no
 * HttpListenerEndpoint references the set's id. The query runs synchronously and its result is
 * wrapped in an already completed task.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.HttpListenerEndpoints;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    public class CanDeleteCustomPropertySetHandler: IRequestHandler<CanDeleteCustomPropertySetRequest, bool>
    {
        private readonly HibernateRepository _repository;

        public CanDeleteCustomPropertySetHandler(HibernateRepository repository)
        {
            _repository = repository;
        }
        
        public async Task<bool> Handle(CanDeleteCustomPropertySetRequest request, CancellationToken cancellationToken)
        {
            return await Task.FromResult(!_repository.Query<HttpListenerEndpoint>().Any(endpoint => endpoint.CustomPropertySet.CustomPropertySetId == request.CustomPropertySetId));
        }
    }
}
