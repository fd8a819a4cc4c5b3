/*
 * Carries a transform hash, a numeric controller type, and an optional property map and monitor
 * flag.
 */
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.ReaderSetup;

public class UpdateReaderIOControllerRequest
{
    public string? TransformHash { get; set; }

    public int ControllerType { get; set; }

    public Dictionary<string, string>? Properties { get; set; }

    /// <summary>
    /// Nullable, so an absent value differs from false.
    /// </summary>
    public bool? Monitor { get; set; }
}
