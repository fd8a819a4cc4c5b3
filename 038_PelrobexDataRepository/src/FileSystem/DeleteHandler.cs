/*
 * Deletes a file-system record by Id. It returns false when no record is found and true after the
 * repository delete completes.
 */
using MediatR;
using Pelrobex.Data.Repository.FileSystem;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.FileSystem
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
            // Unlike the FTP delete, the Id is not checked for emptiness here; it goes to Retrieve
            // exactly as given.
            var fileSystemDb = await _repository.Retrieve<FileSystemEntity>(request.FileSystemId);
            if (fileSystemDb == null)
            { 
                return false;
            }

            await _repository.Delete(fileSystemDb);
            return true;
        }
    }

}
