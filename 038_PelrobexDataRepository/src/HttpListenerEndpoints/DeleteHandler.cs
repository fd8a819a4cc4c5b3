/*
 * Deletes one endpoint and then passes its former web users to the custom property helper.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.CustomProperties;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;
        private readonly CustomPropertyHelper _customPropertyHelper;
        public DeleteHandler(HibernateRepository repository, CustomPropertyHelper customPropertyHelper)
        {
            _repository = repository;
            _customPropertyHelper = customPropertyHelper;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            var endpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.EndpointId);
            if (endpoint == null) return false;
            // The users are copied first because the next line empties the collection, and the
            // helper still needs them after the delete.
            var users = endpoint.WebUsers.ToList();
            endpoint.WebUsers.Clear();
            await _repository.Delete(endpoint);
            // Flushing writes the delete to the database before the helper works on the users.
            await _repository.Flush();
            await _customPropertyHelper.UtilisePropertyValuesForUsers(users);
            return true;
        }
    }
}
