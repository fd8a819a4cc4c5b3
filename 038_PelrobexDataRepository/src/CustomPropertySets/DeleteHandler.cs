/*
 * Deletes one custom property set by id. It first runs the can-delete handler directly on the same
 * repository to ask whether deletion is allowed. It returns false when no set has that id, and
 * true once the delete call completes.
 */
using MediatR;
using NHibernate.Linq;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.CustomPropertySets
{
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            // The set may only be deleted when no endpoint uses it
            ExceptionExtensions.Check<CustomPropertySetHasEndpointException>(await new CanDeleteCustomPropertySetHandler(_repository).Handle(new CanDeleteCustomPropertySetRequest(request.CustomPropertySetId), cancellationToken), RepositoryRsrc.CUSTOM_PROP_SET_CANNOT_DELETE);

            CustomPropertySet cs = null;
            // An id of 0 is never queried; like an id that matches no row, it ends in the false
            // result below.
            if (request.CustomPropertySetId != 0)
            {
                cs = await _repository.Query<CustomPropertySet>().Where(c => c.CustomPropertySetId == request.CustomPropertySetId).FirstOrDefaultAsync();
            }

            if (cs == null)
            {
                return false;
            }

            await _repository.Delete(cs);
            
            return true;
        }
    }
}
