namespace Pelrobex.JobDefinition.Model.ReaderSetup;

/// <summary>
/// Assigns an HTTP Listener Controller endpoint id to a reader's `IOController` configuration.
/// </summary>
public class AssociateHttpListenerRequest
{
    public string? TransformHash { get; set; }

    /// <summary>
    /// Taken from an HttpListenerEndpointOptionDto.EndpointId.
    /// </summary>
    public string? EndpointId { get; set; }
}
