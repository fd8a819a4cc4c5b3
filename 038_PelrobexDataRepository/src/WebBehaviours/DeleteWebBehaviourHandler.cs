/*
 * Deletes one web behaviour by id. It returns true when a record was found and deleted, and false
 * when nothing matched, so an unknown id is reported rather than raised.
 */
using MediatR;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.WebBehaviours
{
    [Serializable]
    public class DeleteWebBehaviourCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteWebBehaviourCommand(string webserviceBehaviourId)
        {
            WebserviceBehaviourId = webserviceBehaviourId;
        }

        public string WebserviceBehaviourId { get; }
    }

    public class DeleteWebBehaviourHandler : IRequestHandler<DeleteWebBehaviourCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteWebBehaviourHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteWebBehaviourCommand request, CancellationToken cancellationToken)
        {
            // With throwNoRetrieve false a missing id can come back as null, and the next check
            // turns that into a false result before any delete is attempted.
            var webBehaviour = await _repository.Retrieve<WebserviceBehaviour>(request.WebserviceBehaviourId, throwNoRetrieve: false);

            if (webBehaviour == null)
                return false;

            await _repository.Delete(webBehaviour);

            return true;
        }
    }
}
