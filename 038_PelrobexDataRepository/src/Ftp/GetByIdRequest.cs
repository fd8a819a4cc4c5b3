/*
 * Request for one FTP server by its FTPId string. A null or empty Id yields a null result.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Ftp;

namespace Pelrobex.Data.Repository.Ftp
{
    [Serializable]
    public class GetByIdRequest : IRequest<FtpDto>
    {
        public GetByIdRequest(string ftpServerId)
        {
            FtpServerId = ftpServerId;
        }

        public string FtpServerId { get; }
    }
}
