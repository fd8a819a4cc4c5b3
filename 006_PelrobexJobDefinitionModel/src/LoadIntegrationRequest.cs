using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model;

/// <summary>
/// Load integration request arguments
/// </summary>
public record LoadIntegrationRequest
{
    /// <summary>
    /// Gets/sets the integration identifier.
    /// </summary>
    public string IntegrationId { get; set; }

    /// <summary>
    /// Gets/sets the type of the open file.
    /// </summary>
    public JobDefinitionOpenFileType OpenFileType { get; set; }

    /// <summary>
    /// Gets/sets the loaded integration save option.
    /// </summary>
    public LoadedIntegrationSaveOption LoadedIntegrationSaveOption { get; set; }
}
