/*
 * Loads every FTP server from the repository and maps each one to a DTO with its secrets
 * decrypted.
 */
using MediatR;
using Pelrobex.Data.Model.Ftp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Ftp
{
    internal class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<FtpDto>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<FtpDto>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            var ftpServers = await _repository.RetrieveAll<FTPServer>();
            // Select is deferred, so mapping and decryption run only when the caller enumerates
            // the result, and run again on each enumeration.
            return ftpServers.Select(FtpServerMapper.Build);
        }
    }
}
