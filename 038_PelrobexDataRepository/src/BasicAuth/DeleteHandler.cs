/*
 * Deletes the basic-auth record named by DeleteCommand. It loads the entity first and returns
 * false, without deleting anything, when the lookup returns null. Otherwise it deletes the entity
 * and returns true.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.BasicAuth
{
    // ReSharper disable once UnusedType.Global
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        readonly HibernateRepository _repository;
  
        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            var basicAuthDb = await _repository.Retrieve<BasicHttpAuthEntity>(request.BasicAuthId);
            if (basicAuthDb == null)
                return false;

            await _repository.Delete(basicAuthDb);
            return true;
        }
   }
}
