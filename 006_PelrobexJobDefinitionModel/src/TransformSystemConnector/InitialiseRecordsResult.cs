using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Outcome of an initialise-records write.
/// </summary>
public class InitialiseRecordsResult
{
    public bool Success { get; set; }

    /// <summary>
    /// Number of records written, worth reading only when Success is true.
    /// </summary>
    public int RecordCount { get; set; }

    public string? TransformHash { get; set; }

    /// <summary>
    /// Populated when Success is false. Short, human-readable description of what went wrong.
    /// </summary>
    public string? ErrorMessage { get; set; }
}
