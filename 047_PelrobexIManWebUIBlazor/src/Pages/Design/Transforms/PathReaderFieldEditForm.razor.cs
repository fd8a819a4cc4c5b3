using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model.PathValidator;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Reader field-mapping edit row with a path column and a relative-path
/// checkbox, parameterised on the reader family's path-language syntax.
/// </summary>
public partial class PathReaderFieldEditForm : FieldMappingEditFormBase
{
    /// <summary>
    /// Path-language syntax the hosting transform declared.
    /// </summary>
    [Parameter] public PathValidationSyntax Syntax { get; set; }

    /// <summary>
    /// Header shown for the path column.
    /// </summary>
    [Parameter] public string PathHeader { get; set; }

    /// <summary>
    /// Namespace prefix bindings, forwarded by the transform editor.
    /// </summary>
    [Parameter] public IReadOnlyList<string> Namespaces { get; set; }

    /// <summary>
    /// Uses shared Constants keys rather than local literals; these must match
    /// PathReaderEditorBase's VALUE_ keys.
    /// </summary>
    private bool IsRelative => GetBoolValue(Constants.AttributeIsRelative);

    private string Path => GetValue(Constants.AttributeXPath);
}
