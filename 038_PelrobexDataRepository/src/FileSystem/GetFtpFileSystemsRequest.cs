/*
 * Parameterless MediatR request answered by GetFtpFileSystemsHandler with FileSystemDto values.
 */
using System.Collections.Generic;
using MediatR;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Data.Repository.FileSystem
{
    [System.Serializable]
    public class GetFtpFileSystemsRequest : IRequest<IEnumerable<FileSystemDto>> { }
}
