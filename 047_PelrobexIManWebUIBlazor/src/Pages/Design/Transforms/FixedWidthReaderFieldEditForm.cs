using System.Linq;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Field-mapping edit form for the fixed-width reader.
/// </summary>
public partial class FixedWidthReaderFieldEditForm : FieldMappingEditFormBase
{
    #region Properties

    /// <summary>The row value keys of the field's position and length.</summary>
    private const string POSITION = "Position";
    private const string LENGTH = "Length";

    /// <summary>Position read from the row's properties.</summary>
    private int Position => int.TryParse(GetValue(POSITION), out int position) ? position : 0;

    /// <summary>Length read from the row's properties.</summary>
    private int Length => int.TryParse(GetValue(LENGTH), out int length) ? length : 0;

    #endregion
}
