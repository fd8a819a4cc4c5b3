using System;
using Pelrobex.Utils;
using Pelrobex.Data.Model.FileEvents;

namespace Pelrobex.Data.Repository.FileEvents
{
    public static class FileEventsMapper
    {
        /// <summary>
        /// Trims stored text, which may be space-padded, and turns null into empty.
        /// </summary>
        public static FileEventsDto Build(FileEvent fileEvent)
        {
            FileEventsDto dto = new FileEventsDto
            {
                Id = fileEvent.Id?.Trim() ?? string.Empty,
                Description = fileEvent.Description?.Trim() ?? string.Empty,
                Path = fileEvent.Path?.Trim() ?? string.Empty,
                Filter = fileEvent.Filter?.Trim() ?? string.Empty,
                InstanceId = fileEvent.InstanceId?.Trim() ?? string.Empty,
                WatchType = (Resources.WatcherChangeType) fileEvent.WatchType,
                LogonUser = fileEvent.LogonUser?.Trim() ?? string.Empty,
                Password = Encryption.DecryptString(fileEvent.Password, string.Empty),
                FileSystemId = fileEvent.FileSystemId?.Trim() ?? string.Empty
            };

            return dto;
        }


        /// <summary>
        /// Builds a FileEvents entity from the given FileEventsDto
        /// </summary>
        /// <param name="fileEvent">The FileEventsDto to map from</param>
        /// <returns>A FileEvents entity built from the given FileEventsDto</returns>
        public static FileEvent Build(FileEventsDto fileEvent)
        {
            FileEvent fileEvents = new FileEvent
            {
                Id = fileEvent.Id ?? string.Empty,
                Description = fileEvent.Description ?? string.Empty,
                Path = fileEvent.Path ?? string.Empty,
                Filter = fileEvent.Filter ?? string.Empty,
                InstanceId = fileEvent.InstanceId ?? string.Empty,
                WatchType = (short)fileEvent.WatchType,
                LogonUser = fileEvent.LogonUser ?? string.Empty,
                Password = string.IsNullOrEmpty(fileEvent.Password) ? string.Empty : Encryption.EncryptString(fileEvent.Password),
                FileSystemId = fileEvent.FileSystemId ?? string.Empty
            };

            return fileEvents;
        }

        /// <summary>
        /// Builds a FileEvents entity from the given FileEventsDto
        /// </summary>
        /// <param name="fileEvent">The FileEventsDto to map from</param>
        /// <param name="fileEventDb">The object that the FileEvents entity is built from</param>
        /// <returns>A FileEvents entity built from the given FileEventsDto</returns>
        public static FileEvent Build(FileEventsDto fileEvent, FileEvent fileEventDb)
        {
            fileEventDb.Id = fileEvent.Id ?? string.Empty;
            fileEventDb.Description = fileEvent.Description ?? string.Empty;
            fileEventDb.Path = fileEvent.Path ?? string.Empty;
            fileEventDb.Filter = fileEvent.Filter ?? string.Empty;
            fileEventDb.InstanceId = fileEvent.InstanceId ?? string.Empty;
            fileEventDb.WatchType = (short)fileEvent.WatchType;
            fileEventDb.LogonUser = fileEvent.LogonUser ?? string.Empty;
            fileEventDb.FileSystemId = fileEvent.FileSystemId ?? string.Empty;
            fileEventDb.Password = string.IsNullOrEmpty(fileEvent.Password) ? string.Empty : Encryption.EncryptString(fileEvent.Password);

            return fileEventDb;
        }

        /// <summary>
        /// Builds a FileEvents entity from the given FileEventsDto for OAuth updates
        /// </summary>
        /// <param name="fileEvent">The FileEventsDto to map from</param>
        /// <param name="fileEventDb">The object that the FileEvents entity is built from</param>
        /// <returns>A FileEvents entity built from the given FileEventsDto</returns>
        public static FileEvent BuildForOAuthUpdate(FileEventsDto fileEvent, FileEvent fileEventDb)
        {
            fileEventDb.Id = fileEvent.Id ?? string.Empty;
            fileEventDb.Description = fileEvent.Description ?? string.Empty;
            fileEventDb.Path = fileEvent.Path ?? string.Empty;
            fileEventDb.Filter = fileEvent.Filter ?? string.Empty;
            fileEventDb.InstanceId = fileEvent.InstanceId ?? string.Empty;
            fileEventDb.WatchType = (short)fileEvent.WatchType;
            fileEventDb.LogonUser = fileEvent.LogonUser ?? string.Empty;
            fileEventDb.FileSystemId = fileEvent.FileSystemId ?? string.Empty;
            // Differs from Build: an empty string is encrypted too, and only null becomes empty.
            fileEventDb.Password = fileEvent.Password != null ? Encryption.EncryptString(fileEvent.Password) : string.Empty;

            return fileEventDb;
        }
    }
}
