/*
 * Converts between EmailReadStateDto and EmailReadStateEntity for reads, inserts and updates. Both
 * write paths replace a null EmailServerId or Folder with an empty string and stamp LastRead with
 * the current UTC time, so a caller-supplied LastRead is never stored.
 */
using System;
using Pelrobex.Data.Model.EmailReadState;

namespace Pelrobex.Data.Repository.EmailReadState
{
    public static class EmailReadStateMapper
    {
        /// <summary>
        /// Copies the seven shared fields; Version and TenantId stay out of the DTO.
        /// </summary>
        public static EmailReadStateDto Build(EmailReadStateEntity readState)
        {
            return new EmailReadStateDto
            {
                JobId = readState.JobId,
                TfmHash = readState.TfmHash,
                LastUid = readState.LastUid,
                UidValidity = readState.UidValidity,
                EmailServerId = readState.EmailServerId,
                Folder = readState.Folder,
                LastRead = readState.LastRead
            };
        }

        public static EmailReadStateEntity BuildForInsert(EmailReadStateDto readStateDto)
        {
            return new EmailReadStateEntity
            {
                JobId = readStateDto.JobId,
                TfmHash = readStateDto.TfmHash,
                LastUid = readStateDto.LastUid,
                UidValidity = readStateDto.UidValidity,
                EmailServerId = readStateDto.EmailServerId ?? string.Empty,
                Folder = readStateDto.Folder ?? string.Empty,
                LastRead = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Changes only the non-key fields of the loaded entity and returns that same instance;
        /// JobId and TfmHash from the DTO are not applied. Example: a DTO with Folder null and
        /// LastUid 42 leaves Folder empty and LastUid 42.
        /// </summary>
        public static EmailReadStateEntity BuildForUpdate(EmailReadStateDto readStateDto, EmailReadStateEntity readStateDb)
        {
            readStateDb.LastUid = readStateDto.LastUid;
            readStateDb.UidValidity = readStateDto.UidValidity;
            readStateDb.EmailServerId = readStateDto.EmailServerId ?? string.Empty;
            readStateDb.Folder = readStateDto.Folder ?? string.Empty;
            readStateDb.LastRead = DateTime.UtcNow;
            return readStateDb;
        }
    }
}
