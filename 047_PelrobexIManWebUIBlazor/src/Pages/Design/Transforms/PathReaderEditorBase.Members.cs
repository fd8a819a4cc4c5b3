/*
 * Supplies the grid's row edit form: a PathReaderFieldEditForm given the row, this editor's path
 * syntax, a column header and the validation namespaces.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>The rest of PathReaderEditorBase (was missing): the grid's row edit form, the path form for this syntax.</summary>
public abstract partial class PathReaderEditorBase
{
    protected override RenderFragment<FieldMappingRow> EditFormTemplate => row => builder =>
    {
        builder.OpenComponent<PathReaderFieldEditForm>(0);
        builder.AddComponentParameter(1, nameof(PathReaderFieldEditForm.Row), row);
        builder.AddComponentParameter(2, nameof(PathReaderFieldEditForm.Syntax), PathSyntax);
        // JSON syntax gets the "JSON Path" header; every other syntax value gets "XPath".
        builder.AddComponentParameter(3, nameof(PathReaderFieldEditForm.PathHeader), PathSyntax == Pelrobex.JobDefinition.Model.PathValidator.PathValidationSyntax.JSON ? "JSON Path" : "XPath");
        builder.AddComponentParameter(4, nameof(PathReaderFieldEditForm.Namespaces), ValidationNamespaces);
        builder.CloseComponent();
    };
}
