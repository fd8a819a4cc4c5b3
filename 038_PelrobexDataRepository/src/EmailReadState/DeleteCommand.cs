/*
 * Deletes one email read state identified by JobId and TfmHash. The command carries the two key
 * parts, and its handler reports whether a row was found.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.EmailReadState
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest 
    {
        public DeleteCommand(string jobId, string tfmHash)
        {
            JobId = jobId;
            TfmHash = tfmHash;
        }
        
        public string JobId { get; }
        
        public string TfmHash { get; }
    }
    
    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {                       
            var readState = EmailReadStateQuery.ByNode(_repository, request.JobId, request.TfmHash);
            
            // A missing row is not an error: the handler returns false and deletes nothing, so
            // repeating the same delete yields true and then false.
            if (readState == null)
                return false;
            
            await _repository.Delete(readState);
            return true;
        }
    }
}
