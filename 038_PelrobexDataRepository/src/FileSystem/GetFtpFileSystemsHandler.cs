/*
 * Answers GetFtpFileSystemsRequest by loading every FTPServer through the injected
 * HibernateRepository and turning each into a FileSystemDto with FileSystemMapper.Build.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.Ftp;

namespace Pelrobex.Data.Repository.FileSystem
{
    class GetFtpFileSystemsHandler : IRequestHandler<GetFtpFileSystemsRequest, IEnumerable<FileSystemDto>>
    {
        private readonly HibernateRepository _repository;

        public GetFtpFileSystemsHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<FileSystemDto>> Handle(GetFtpFileSystemsRequest request, CancellationToken cancellationToken)
        {
            var ftpServers = await _repository.RetrieveAll<FTPServer>();

            // Select is deferred, so FileSystemMapper.Build runs when the caller enumerates the
            // result, not inside Handle, and runs again on each enumeration.
            return ftpServers.Select(FileSystemMapper.Build);
        }
    }
}
