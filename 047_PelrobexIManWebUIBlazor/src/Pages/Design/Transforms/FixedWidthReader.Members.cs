using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>The rest of FixedWidthReader (was missing): the grid's row edit form, the fixed-width one.</summary>
public partial class FixedWidthReader
{
    protected override RenderFragment<FieldMappingRow> EditFormTemplate => row => builder =>
    {
        builder.OpenComponent<FixedWidthReaderFieldEditForm>(0);
        builder.AddComponentParameter(1, nameof(FixedWidthReaderFieldEditForm.Row), row);
        builder.CloseComponent();
    };
}
