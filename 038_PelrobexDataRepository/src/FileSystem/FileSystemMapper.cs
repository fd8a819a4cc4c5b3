using Pelrobex.Utils.Cryptography;
using Pelrobex.Data.Model.FileSystem;

namespace Pelrobex.Data.Repository.FileSystem
{
    public static class FileSystemMapper
    {
        /// <summary>
        /// Decrypts the stored config; the returned DTO carries the plain credentials.
        /// </summary>
        public static FileSystemDto Build(FileSystemEntity fileSystemEntity, IEncryptProvider encryptProvider)
        {
            string config = encryptProvider.DecryptString(fileSystemEntity.ConfigInternal);
            
            FileSystemDto dto = new FileSystemDto
            {
                Id = fileSystemEntity.Id,
                Description = fileSystemEntity.Description,
                Type = fileSystemEntity.Type,
                Config = config
            };

            return dto;
        }

        /// <summary>
        /// A null Config is stored as the encryption of an empty string, never as null, because the
        /// column is not nullable.
        /// </summary>
        public static FileSystemEntity Build(FileSystemDto fileSystemDto, IEncryptProvider encryptProvider)
        {
            FileSystemEntity entity = new FileSystemEntity
            {
                Id = fileSystemDto.Id,
                Description = fileSystemDto.Description,
                Type = fileSystemDto.Type,
                ConfigInternal = encryptProvider.EncryptString(fileSystemDto.Config ?? string.Empty)
            };
            
            return entity;
        }

        /// <summary>
        /// Overwrites every field of an existing entity in place, including Id, and re-encrypts
        /// Config on each call.
        /// </summary>
        public static FileSystemEntity Build(this FileSystemEntity fileSystemEntity, FileSystemDto fileSystemDto, IEncryptProvider encryptProvider)
        {
            fileSystemEntity.Id = fileSystemDto.Id;
            fileSystemEntity.Description = fileSystemDto.Description;
            fileSystemEntity.Type = fileSystemDto.Type;
            fileSystemEntity.ConfigInternal = encryptProvider.EncryptString(fileSystemDto.Config ?? string.Empty);
            
            return fileSystemEntity;
        }
    }
}
