/*
 * Converts between MonitorEntity and MonitorDto. It builds a DTO from an entity, builds a new
 * entity for insert, or copies a DTO onto a loaded entity for update. Version and TenantId are
 * never copied.
 */
using Pelrobex.Data.Model.Monitor;

namespace Pelrobex.Data.Repository.Monitor
{   
    public static class MonitorMapper
    {
        public static MonitorDto Build(MonitorEntity monitor)
        {
            return new MonitorDto
            {
                MonitorId = monitor.MonitorId,
                JobId = monitor.JobId,
                TfmHash = monitor.TfmHash,
                Type = monitor.Type,
                Enabled = monitor.Enabled,
                LastStatus = monitor.LastStatus
            };
        }

        public static MonitorEntity BuildForInsert(MonitorDto monitorDto)
        {
            return new MonitorEntity
            {
                MonitorId = monitorDto.MonitorId,
                JobId = monitorDto.JobId,
                TfmHash = monitorDto.TfmHash,
                Type = monitorDto.Type,
                Enabled = monitorDto.Enabled,
                LastStatus = monitorDto.LastStatus ?? string.Empty
            };
        }

        /// <summary>
        /// Overwrites every DTO field on the loaded entity and returns the same instance;
        /// AddUpdateHandler retrieved it by this same MonitorId.
        /// </summary>
        public static MonitorEntity BuildForUpdate(MonitorDto monitorDto, MonitorEntity monitorDb)
        {
            monitorDb.MonitorId = monitorDto.MonitorId;
            monitorDb.JobId = monitorDto.JobId;
            monitorDb.TfmHash = monitorDto.TfmHash;
            monitorDb.Type = monitorDto.Type;
            monitorDb.Enabled = monitorDto.Enabled;
            monitorDb.LastStatus = monitorDto.LastStatus;

            return monitorDb;
        }
    }
}
