/*
 * Deletes an FTP server by FTPId and reports whether one was removed.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Ftp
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
            FTPServer ftpServer = null;
            // A null or empty Id skips the lookup and returns false. An Id that matches no server
            // also returns false.
            if (!string.IsNullOrEmpty(request.FtpServerId))
            {
                ftpServer = await _repository.Retrieve<FTPServer>(request.FtpServerId);
            }

            if (ftpServer == null)
            {
                return false;
            }

            // True is returned only after Delete completes.
            await _repository.Delete(ftpServer);
            return true;
        }
    }

}
