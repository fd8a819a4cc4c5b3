/*
 * Loads every FileSystemEntity and returns it as a DTO whose Config has been decrypted using the
 * injected IEncryptProvider.
 */
using MediatR;
using Pelrobex.Utils.Cryptography;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.FileSystem
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<Model.FileSystem.FileSystemDto>>
    {
        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;

        public GetAllHandler(HibernateRepository repository, IEncryptProvider encryptProvider)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
        }

        public async Task<IEnumerable<Model.FileSystem.FileSystemDto>> Handle(
            GetAllRequest request,
            CancellationToken cancellationToken)
        {
            IEnumerable<FileSystemEntity> filesystems =
                await _repository.RetrieveAll<FileSystemEntity>();

            // Select is lazy. Decryption happens each time the caller enumerates the result, not
            // inside Handle. The repository and provider instances therefore have to stay usable
            // until then.
            return filesystems.Select(fs => FileSystemMapper.Build(fs, _encryptProvider));
        }
    }
}
