
namespace Pelrobex.JobDefinition.Model.PathValidator;

/// <summary>
/// Incoming body for the path validator POST endpoint.
/// </summary>
public class ValidatePathRequest
{
    public string? Path { get; set; }

    /// <summary>
    /// Namespace declarations used to resolve prefixes in Path.
    /// </summary>
    public string[]? Namespaces { get; set; }

    /// <summary>
    /// Nullable, so the server decides how to read the path when it is absent.
    /// </summary>
    public bool? IsRelative { get; set; }
}
