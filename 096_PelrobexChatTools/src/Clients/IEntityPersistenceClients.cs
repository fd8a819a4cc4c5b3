/*
 * A set of client contracts for stored configuration entities: counters, database connections,
 * email groups, file systems, FTP, lookups with their entries and tables, OAuth, POP, SMTP, system
 * connectors and web behaviours. Most of them repeat one shape: list everything, fetch one by a
 * string id, save one DTO and get a DTO back, and delete by id with a bool result. Every method is
 * asynchronous and takes an optional cancellation token. No state or call order is declared, so
 * each call stands on its own.
 */
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Model.Ftp;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.Data.Model.Pop;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.Chat.Tools.Clients
{
    /// <summary>
    /// Counters follow the full four-method shape that most of the other clients in this file copy.
    /// Changing one of them usually means checking its siblings too.
    /// </summary>
    public interface IEntityPersistenceCountersClient
    {
        /// <summary>
        /// List methods take no filter or paging arguments, so every call asks for the whole set of
        /// that entity type.
        /// </summary>
        Task<IReadOnlyList<CounterDto>> ListAsync(CancellationToken ct = default);
        Task<CounterDto> GetAsync(string counterId, CancellationToken ct = default);
        /// <summary>
        /// The saved DTO comes back to the caller, so callers should keep the returned instance
        /// rather than the one they passed in.
        /// </summary>
        Task<CounterDto> AddOrUpdateAsync(CounterDto counter, CancellationToken ct = default);
        /// <summary>
        /// The bool is the only outcome this contract declares for a delete. It carries no DTO and
        /// no reason.
        /// </summary>
        Task<bool> DeleteAsync(string counterId, CancellationToken ct = default);
    }

    public interface IEntityPersistenceDatabaseConnectionClient
    {
        Task<IReadOnlyList<DbConnectionDto>> ListAsync(CancellationToken ct = default);
        Task<DbConnectionDto> GetAsync(string dataServerId, CancellationToken ct = default);
        Task<DbConnectionDto> AddOrUpdateAsync(DbConnectionDto connection, CancellationToken ct = default);
        Task<bool> DeleteAsync(string dataServerId, CancellationToken ct = default);
    }

    /// <summary>
    /// Email groups have no GetAsync. A caller that needs one group must list them all and pick it
    /// out of the result.
    /// </summary>
    public interface IEntityPersistenceEmailGroupClient
    {
        Task<IReadOnlyList<SimpleEmailGroupDto>> ListAsync(CancellationToken ct = default);
        Task<SimpleEmailGroupDto> AddOrUpdateAsync(SimpleEmailGroupDto emailGroup, CancellationToken ct = default);
        Task<bool> DeleteAsync(string emailGroupId, CancellationToken ct = default);
    }

    public interface IEntityPersistenceFileSystemClient
    {
        Task<IReadOnlyList<FileSystemDto>> ListAsync(CancellationToken ct = default);
        Task<FileSystemDto> GetAsync(string fileSystemId, CancellationToken ct = default);
        Task<FileSystemDto> AddOrUpdateAsync(FileSystemDto fileSystem, CancellationToken ct = default);
        Task<bool> DeleteAsync(string fileSystemId, CancellationToken ct = default);
    }

    public interface IEntityPersistenceFtpClient
    {
        Task<IReadOnlyList<FtpDto>> ListAsync(CancellationToken ct = default);
        Task<FtpDto> GetAsync(string ftpId, CancellationToken ct = default);
        Task<FtpDto> AddOrUpdateAsync(FtpDto ftp, CancellationToken ct = default);
        Task<bool> DeleteAsync(string ftpId, CancellationToken ct = default);
    }

    public interface IEntityPersistenceLookupClient
    {
        Task<IReadOnlyList<LookupDto>> ListAsync(CancellationToken ct = default);
        Task<LookupDto> GetAsync(string lookupId, CancellationToken ct = default);
        Task<LookupDto> AddOrUpdateAsync(LookupDto lookup, CancellationToken ct = default);
        Task<bool> DeleteAsync(string lookupId, CancellationToken ct = default);
    }

    /// <summary>
    /// Manages the Entry children of a Lookup. List requires the parent
    /// Lookup id; Delete uses the (LookupId, Key) composite key.
    /// </summary>
    public interface IEntityPersistenceLookupEntryClient
    {
        Task<IReadOnlyList<LookupEntryDto>> ListAsync(string lookupId, CancellationToken ct = default);
        Task<LookupEntryDto> AddOrUpdateAsync(LookupEntryDto dto, CancellationToken ct = default);
        Task<bool> DeleteAsync(string lookupId, string lookupKey, CancellationToken ct = default);
    }

    public interface IEntityPersistenceLookupTableClient
    {
        Task<IReadOnlyList<LookupTableDto>> ListAsync(CancellationToken ct = default);
        Task<LookupTableDto> GetAsync(string lookupTableId, CancellationToken ct = default);
        Task<LookupTableDto> AddOrUpdateAsync(LookupTableDto dto, CancellationToken ct = default);
        Task<bool> DeleteAsync(string lookupTableId, CancellationToken ct = default);
    }

    /// <summary>
    /// OAuth names its save method CreateOrUpdateAsync instead of AddOrUpdateAsync. Generic code
    /// that expects one method name across every client will not fit this interface.
    /// </summary>
    public interface IEntityPersistenceOAuthClient
    {
        Task<IReadOnlyList<OAuthViewModelDto>> ListAsync(CancellationToken ct = default);
        Task<OAuthViewModelDto> GetAsync(string oauthId, CancellationToken ct = default);
        Task<OAuthViewModelDto> CreateOrUpdateAsync(OAuthViewModelDto dto, CancellationToken ct = default);
        Task<bool> DeleteAsync(string oauthId, CancellationToken ct = default);
    }

    /// <summary>
    /// POP, like SMTP and email groups, offers only list, save and delete, with no lookup of a
    /// single item by id.
    /// </summary>
    public interface IEntityPersistencePopClient
    {
        Task<IReadOnlyList<PopEssenceDto>> ListAsync(CancellationToken ct = default);
        Task<PopEssenceDto> AddOrUpdateAsync(PopEssenceDto popServer, CancellationToken ct = default);
        Task<bool> DeleteAsync(string popServerId, CancellationToken ct = default);
    }

    /// <summary>
    /// SMTP servers are keyed by smtpServerId on delete, but save takes the whole essence DTO, so
    /// the id has to travel inside that DTO.
    /// </summary>
    public interface IEntityPersistenceSmtpClient
    {
        Task<IReadOnlyList<SmtpEssenceDto>> ListAsync(CancellationToken ct = default);
        Task<SmtpEssenceDto> AddOrUpdateAsync(SmtpEssenceDto smtpServer, CancellationToken ct = default);
        Task<bool> DeleteAsync(string smtpServerId, CancellationToken ct = default);
    }

    /// <summary>
    /// The DTO type comes from Pelrobex.Utils.DTO rather than Pelrobex.Data.Model, unlike the other
    /// clients in this file.
    /// </summary>
    public interface IEntityPersistenceSystemConnectorClient
    {
        Task<IReadOnlyList<Pelrobex.Utils.DTO.SystemConnectorDTO>> ListAsync(CancellationToken ct = default);
        Task<Pelrobex.Utils.DTO.SystemConnectorDTO> GetAsync(string systemConnectorId, CancellationToken ct = default);
        Task<Pelrobex.Utils.DTO.SystemConnectorDTO> AddOrUpdateAsync(Pelrobex.Utils.DTO.SystemConnectorDTO systemConnector, CancellationToken ct = default);
        Task<bool> DeleteAsync(string systemConnectorId, CancellationToken ct = default);
    }

    /// <summary>
    /// Web behaviours use CreateOrUpdateAsync, as OAuth does, and are keyed by behaviourId.
    /// </summary>
    public interface IEntityPersistenceWebserviceClient
    {
        Task<IReadOnlyList<WebBehaviourDto>> ListAsync(CancellationToken ct = default);
        Task<WebBehaviourDto> GetAsync(string behaviourId, CancellationToken ct = default);
        Task<WebBehaviourDto> CreateOrUpdateAsync(WebBehaviourDto dto, CancellationToken ct = default);
        Task<bool> DeleteAsync(string behaviourId, CancellationToken ct = default);
    }
}
