using System.Collections.Generic;
using Pelrobex.JobDefinition.Model.PathValidator;

namespace Pelrobex.IManWebUI.Blazor.Services;

/// <summary>
/// Client for the server-side path validation endpoints (dynamicPath, filePath and databasePath modes)
/// </summary>
public interface IPathValidationService
{
    /// <summary>
    /// The result depends on isRelative and namespaces as well as on the chosen syntax.
    /// </summary>
    Task<ValidationResult> ValidateAsync(string path, PathValidationSyntax syntax, bool isRelative, IReadOnlyList<string> namespaces);
}
