/*
 * A MediatR request with no parameters, asking for all file systems as DTOs.
 */
using MediatR;
using System.Collections.Generic;

namespace Pelrobex.Data.Repository.FileSystem
{
    [System.Serializable]
    public class GetAllRequest : IRequest<IEnumerable<Model.FileSystem.FileSystemDto>>
    {
        
    }
}
