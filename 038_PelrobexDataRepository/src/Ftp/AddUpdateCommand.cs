/*
 * Request that carries one FTP server DTO to its handler. The handler creates or updates the
 * stored server with that FTPId.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Ftp;

namespace Pelrobex.Data.Repository.Ftp
{
    [Serializable]
    public class AddUpdateCommand : IRequest<FtpDto>, IPersistableRequest
    {
        public AddUpdateCommand(FtpDto ftpDto)
        {
            FtpDto = ftpDto;
        }

        public FtpDto FtpDto { get; }
    }
}
