/*
 * Validates an incoming file-system DTO and then saves it as an entity. If the DTO's Id finds a
 * stored record, that record is updated; otherwise a new one is inserted. Both paths map the DTO
 * through FileSystemMapper with the encryption provider and persist through the shared repository.
 * They then map the saved entity back, so the caller receives a DTO built from what was written.
 */
using FluentValidation;
using MediatR;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.FileSystem;
using Pelrobex.Resources;
using Pelrobex.Utils.Cryptography;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.FileSystem
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, FileSystemDto>
    {
        private readonly HibernateRepository _repository;
        private readonly IEncryptProvider _encryptProvider;
        private readonly IValidator<FileSystemDto> _validator;
        public AddUpdateHandler(HibernateRepository repository, IEncryptProvider encryptProvider,  IValidator<FileSystemDto> validator)
        {
            _repository = repository;
            _encryptProvider = encryptProvider;
            _validator = validator;
        }

        public async Task<FileSystemDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            // Validation runs before any lookup. An invalid DTO throws ValidationException with
            // all its errors, and nothing is read or written.
            var validationResult = await _validator.ValidateAsync(request.FileSystemDto, cancellationToken);

            if (!validationResult.IsValid)
            { 
                throw new ValidationException(validationResult.Errors);
            }

            FileSystemEntity fileSystem = null;
            // A null or empty Id skips the lookup and goes straight to creation. A non-empty Id
            // that matches no stored record also falls through to creation.
            if (!string.IsNullOrEmpty(request.FileSystemDto.Id))
            {
                fileSystem = await _repository.Retrieve<FileSystemEntity>(request.FileSystemDto.Id);
            }

            if (fileSystem == null)
            {
                return await CreateFileSystem(request.FileSystemDto);
            }
            return await UpdateFileSystem(fileSystem, request.FileSystemDto);
        }

        private async Task<FileSystemDto> UpdateFileSystem(FileSystemEntity fileSystemDb, Model.FileSystem.FileSystemDto fileSystemDto)
        {
            var fileSystem = FileSystemMapper.Build(fileSystemDb, fileSystemDto, _encryptProvider);
            await _repository.Update(fileSystem);
            // The result is built from the entity that was passed to Update, not from the incoming
            // DTO.
            return FileSystemMapper.Build(fileSystem, _encryptProvider);
        }

        private async Task<FileSystemDto> CreateFileSystem(Model.FileSystem.FileSystemDto fileSystemDto)
        {
            var fileSystem = FileSystemMapper.Build(fileSystemDto, _encryptProvider);
            await _repository.Insert(fileSystem);
            return FileSystemMapper.Build(fileSystem, _encryptProvider);
        }


    }

}
