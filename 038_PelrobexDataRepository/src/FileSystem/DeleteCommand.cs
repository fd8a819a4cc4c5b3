/*
 * Request that names one file-system record by Id for deletion. Its handler reports whether
 * anything was removed.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.FileSystem
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string fileSystemId)
        {
            FileSystemId = fileSystemId;
        }

        public string FileSystemId { get; }
    }
}
