/*
 * A MediatR request for a single file system by Id. It is answered with the decrypted DTO, or
 * null.
 */
using MediatR;

namespace Pelrobex.Data.Repository.FileSystem
{
    [System.Serializable]
    public class GetFileSystemByIdRequest : IRequest<Model.FileSystem.FileSystemDto>
    { 
        public GetFileSystemByIdRequest(string fileSystemId)
        {
            FileSystemId = fileSystemId;
        }
        
        public string FileSystemId { get; }
    }
    
}
