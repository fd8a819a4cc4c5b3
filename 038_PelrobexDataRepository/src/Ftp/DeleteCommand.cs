/*
 * Request that names one FTP server by FTPId for deletion. The handler reports whether a server
 * was removed.
 */
using System;
using MediatR;

namespace Pelrobex.Data.Repository.Ftp
{
    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string ftpServerId)
        {
            FtpServerId = ftpServerId;
        }

        public string FtpServerId { get; }
    }
}
