/*
 * Looks up one FTP server by FTPId and returns it as a DTO. It returns null when the Id is empty
 * or matches nothing.
 */
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Ftp
{
    internal class GetByIdHandler : IRequestHandler<GetByIdRequest, Model.Ftp.FtpDto>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// An empty Id skips the lookup and leaves the server null, which gives a null result.
        /// </summary>
        public async Task<Model.Ftp.FtpDto> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            FTPServer ftpServer = null;
            if (!String.IsNullOrEmpty(request.FtpServerId))
            {
                // The second Retrieve argument, true, differs from the add, update and delete
                // handlers, which pass the Id alone.
                ftpServer = await _repository
                    .Retrieve<FTPServer>(request.FtpServerId, true);
            }

            return ftpServer == null ? null : FtpServerMapper.Build(ftpServer);
        }

    }
}
