/*
 * Parameterless request for all FTP servers, answered as a sequence of DTOs.
 */
using System;
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.Ftp;

namespace Pelrobex.Data.Repository.Ftp
{
    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<FtpDto>>
    {
        public GetAllRequest()
        {
        }
    }
}
