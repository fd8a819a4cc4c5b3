using System.Linq;
using Pelrobex.Data.Model;

namespace Pelrobex.JobDefinition.Model.TransformSystemConnector;

/// <summary>
/// Initialise a transform's record hierarchy from its reader sub-levels.
/// </summary>
public class InitialiseRecordsRequest
{
    /// <summary>
    /// Records are built from the reader sub-levels of this transform.
    /// </summary>
    public string? TransformHash { get; set; }
}
