/*
 * Converts between FileSystemEntity and FileSystemDto. The config is encrypted on the way into the
 * entity and decrypted on the way out, using the IEncryptProvider passed to each call. One
 * overload builds a DTO from an FTP server. Another updates an existing entity in place as an
 * extension method.
 */
using Pelrobex.Utils.Cryptography;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Repository.Ftp;

namespace Pelrobex.Data.Repository.FileSystem
{
    public static class FileSystemMapper
    {
        public static FileSystemDto Build(FileSystemEntity fileSystemEntity, IEncryptProvider encryptProvider)
        {
            // The DTO always carries plain config text. Callers must never see ConfigInternal
            // directly.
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
        /// A null Config is stored as the encryption of an empty string, never as null. This keeps
        /// the non-null CONFIG column satisfied.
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
        /// An FTP server seen as a file system; its id is "ftp:" and the server id, which the
        /// file system factory resolves to the FTP server itself.
        /// </summary>
        public static FileSystemDto Build(FTPServer ftpServer)
        {
            // Config is left unset here, so this DTO carries no credentials.
            return new FileSystemDto
            {
                Id = "ftp:" + ftpServer.FTPId,
                Description = ftpServer.Description,
                Type = FileSystemType.FTP
            };
        }

        /// <summary>
        /// Overwrites every field of the given entity and returns that same instance, so it can be
        /// chained.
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
