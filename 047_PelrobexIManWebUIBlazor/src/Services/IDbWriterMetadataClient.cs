using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// Client for the database writer setup metadata endpoints, which run the configured prerun script and query
/// the selected connection
/// </summary>
public interface IDbWriterMetadataClient
{
    /// <summary>
    /// Results are cached per transform hash. ResetAsync forces the prerun script to run again.
    /// </summary>
    Task<List<DbWriterTableDto>> GetTablesAsync(string transformHash);

    Task<List<DbWriterColumnDto>> GetColumnsAsync(string transformHash, string table);

    /// <summary>
    /// Clears the cached metadata for the transform, forcing the next call to re-run the prerun script
    /// </summary>
    Task ResetAsync(string transformHash);
}
