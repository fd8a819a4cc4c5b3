using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;

namespace Pelrobex.Data.Repository.WebserviceLookup
{
    /// <summary>
    /// Delete webservice lookup
    /// </summary>
    [Serializable]
    public class DeleteWebserviceLookupCommand : IRequest<bool>, IPersistableRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteWebserviceLookupCommand"/> class.
        /// </summary>
        /// <param name="webserviceLookupId">The webservice lookup id.</param>
        public DeleteWebserviceLookupCommand(string webserviceLookupId)
        {
            WebserviceLookupId = webserviceLookupId;
        }

        /// <summary>
        /// Gets the id of the webservice lookup.
        /// </summary>
        /// <value>
        /// The webservice lookup id.
        /// </value>
        public string WebserviceLookupId { get; }
    }

    /// <summary>
    /// Delete webservice lookup handler.
    /// </summary>
    public class DeleteWebserviceLookupHandler :
        IRequestHandler<DeleteWebserviceLookupCommand, bool>
    {
        private readonly HibernateRepository _repository;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteWebserviceLookupHandler"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        public DeleteWebserviceLookupHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Deletes a webservice lookup from the repository.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns></returns>
        public async Task<bool> Handle(DeleteWebserviceLookupCommand request, CancellationToken cancellationToken)
        {
            var webserviceLookup = await _repository.Retrieve<WebserviceLookupEntity>(request.WebserviceLookupId);
            if(webserviceLookup == null) return false;
            // Any cascade from this delete depends on the entity's mapping.
            await _repository.Delete(webserviceLookup);
            return true;
        }
    }
}
