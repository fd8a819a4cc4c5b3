namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// The 'endpoint identifier and description of an HTTP Listener Controller endpoint.
/// </summary>
public class HttpListenerEndpointOptionDto
{
    public string EndpointId { get; set; } = null!;

    public string? Description { get; set; }

    /// <summary>
    /// Required alongside EndpointId; only Description may be null.
    /// </summary>
    public string Route { get; set; } = null!;
}
