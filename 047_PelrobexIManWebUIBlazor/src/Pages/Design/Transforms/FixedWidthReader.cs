using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Components.FieldMapping;
using Pelrobex.JobDefinition.Model;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Syncfusion.Blazor.Grids;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// Editor for the fixed-width reader transform.
/// </summary>
public partial class FixedWidthReader : ReaderEditorBase
{
    #region State

    private int _headerRows;
    private int _footerRows;
    private int _recTypeLength;

    /// <summary>
    /// Rows may be added to the field map.
    /// </summary>
    protected override bool AllowRowAdditions => true;

    /// <summary>
    /// Fixed-width readers support footer auto-detection.
    /// </summary>
    protected override bool SupportsFooterAutoDetect => true;

    #endregion

}
