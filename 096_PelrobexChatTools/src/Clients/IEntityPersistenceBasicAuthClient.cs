/*
 * Declares list, get, create-or-update and delete over stored basic-auth entries keyed by a string
 * id; delete reports a bool and create-or-update returns a BasicAuthDto.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.Data.Model.BasicAuth;

namespace Pelrobex.Chat.Tools.Clients;

/// <summary>
/// The chat tools' seam over the stored basic-auth entries.
/// </summary>
public interface IEntityPersistenceBasicAuthClient
{
    Task<IReadOnlyList<BasicAuthDto>> ListAsync(CancellationToken ct = default);
    Task<BasicAuthDto> GetAsync(string basicAuthId, CancellationToken ct = default);
    Task<BasicAuthDto> CreateOrUpdateAsync(BasicAuthDto dto, CancellationToken ct = default);
    Task<bool> DeleteAsync(string basicAuthId, CancellationToken ct = default);
}
