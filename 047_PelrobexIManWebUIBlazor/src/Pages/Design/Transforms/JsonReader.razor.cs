namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

using Pelrobex.JobDefinition.Model;
using Pelrobex.JobDefinition.PropertyParsers;

/// <summary>
/// Code-behind for the JSON Reader editor. It inherits the shared path-reader behaviour from
/// PathReaderEditorBase and validates paths with the JSON Pointer syntax.
/// </summary>
public partial class JsonReader : PathReaderEditorBase
{
    /// <summary>
    /// Paths in this reader are checked as JSON Pointers, for example "/items/0/name".
    /// </summary>
    protected override PathValidator.PathValidationSyntax PathSyntax => PathValidator.PathValidationSyntax.JSON;
}
