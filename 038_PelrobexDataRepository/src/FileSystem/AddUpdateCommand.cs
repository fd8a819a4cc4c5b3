/*
 * Request that carries one file-system DTO to its handler. The handler inserts the DTO, or updates
 * the stored record that has the same Id.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Data.Repository.FileSystem
{
    [Serializable]
    public class AddUpdateCommand : IRequest<FileSystemDto>, IPersistableRequest
    {
        public AddUpdateCommand(FileSystemDto fileSystemDto)
        {
            FileSystemDto = fileSystemDto;
        }

        public FileSystemDto FileSystemDto { get; }
    }
}
