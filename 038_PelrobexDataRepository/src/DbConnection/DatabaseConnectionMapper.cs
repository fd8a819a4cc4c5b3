/*
 * Converts between DatabaseConnection entities and DbConnectionDto. The entity-to-DTO overload
 * decrypts the stored connection string, but leaves a null or empty value as empty without calling
 * DecryptString. Both DTO-to-entity overloads encrypt, turning a null string into the encryption
 * of an empty string.
 */
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Utils;

namespace Pelrobex.Data.Repository.DbConnection
{
    public static class DatabaseConnectionMapper
    {
        public static DbConnectionDto Build(DatabaseConnection dataServer)
        {
            return new DbConnectionDto()
            {
                Id = dataServer.Id,
                Description = dataServer.Description ?? string.Empty,
                ConnectionString = string.IsNullOrEmpty(dataServer.ConnectionString) ? string.Empty : Encryption.DecryptString(dataServer.ConnectionString, string.Empty)
            };
        }

        public static DatabaseConnection Build(DbConnectionDto dataServer)
        {
            return new DatabaseConnection()
            {
                Id = dataServer.Id,
                Description = dataServer.Description,
                ConnectionString = Encryption.EncryptString(dataServer.ConnectionString ?? string.Empty)
            };
        }

        /// <summary>
        /// Overwrites Id, Description and ConnectionString on the given entity and returns that
        /// same instance rather than a new one.
        /// </summary>
        public static DatabaseConnection Build(DbConnectionDto dataServer, DatabaseConnection dataServerDb)
        {
            dataServerDb.Id = dataServer.Id;
            dataServerDb.Description = dataServer.Description;
            dataServerDb.ConnectionString = Encryption.EncryptString(dataServer.ConnectionString ?? string.Empty);
            return dataServerDb;
        }
    }
}
