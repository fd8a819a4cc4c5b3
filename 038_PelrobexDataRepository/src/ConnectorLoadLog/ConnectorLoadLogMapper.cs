/*
 * Copies Id, Error, Assembly and Timestamp between ConnectorLoadLog entities and
 * ConnectorLoadLogDto objects, either into a new object or onto an existing entity; TenantId is
 * never copied.
 */
using Pelrobex.Data.Model.ConnectorLoadLog;

namespace Pelrobex.Data.Repository.ConnectorLoadLog
{
    public static class ConnectorLoadLogMapper
    {
        public static ConnectorLoadLogDto Build(ConnectorLoadLog connectorLoadLog)
        {
            return new ConnectorLoadLogDto() {
                Id = connectorLoadLog.Id,
                Error = connectorLoadLog.Error,
                Assembly = connectorLoadLog.Assembly,
                Timestamp = connectorLoadLog.Timestamp,
            };
        }
        public static ConnectorLoadLog Build(ConnectorLoadLogDto connectorLoadLog)
        {
            // The constructor runs before the initializer, so the DTO's values, null included,
            // overwrite the empty-string defaults set by Initialise.
            return new ConnectorLoadLog
            {
                Id = connectorLoadLog.Id,
                Error = connectorLoadLog.Error,
                Assembly = connectorLoadLog.Assembly,
                Timestamp = connectorLoadLog.Timestamp,
            };
        }
        public static ConnectorLoadLog Build(ConnectorLoadLogDto connectorLoadLog, ConnectorLoadLog connectorLoadLogDb)
        {
            // Overwrites the given entity in place and returns that same instance, not a new one.
            connectorLoadLogDb.Id = connectorLoadLog.Id;
            connectorLoadLogDb.Error = connectorLoadLog.Error;
            connectorLoadLogDb.Assembly = connectorLoadLog.Assembly;
            connectorLoadLogDb.Timestamp = connectorLoadLog.Timestamp;
            return connectorLoadLogDb;
        }

    }
}
