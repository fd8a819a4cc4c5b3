/*
 * Fetches one FileSystemEntity by Id and returns it as a DTO with its config decrypted, or null
 * when no entity exists.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Data.Repository.FileSystem
{
    internal class GetFileSystemByIdHandler : IRequestHandler<GetFileSystemByIdRequest, FileSystemDto>
    {
        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;

        public GetFileSystemByIdHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
        }

        public async Task<FileSystemDto> Handle(GetFileSystemByIdRequest request, CancellationToken cancellationToken)
        {
            FileSystemEntity fileSystem = await _repository.Retrieve<FileSystemEntity>(request.FileSystemId);
            
            // An unknown Id returns null instead of throwing, so callers must check for null.
            if (fileSystem == null)
                return null;

            // The config is decrypted here, so the DTO carries plain credentials.
            return FileSystemMapper.Build(fileSystem, _encryptProvider);
        }
    }
}
