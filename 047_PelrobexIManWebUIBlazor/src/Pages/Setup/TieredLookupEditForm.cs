using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;
public class TieredLookupEditForm : ComponentBase
{
    private EditContext _editContext = default!;
    [Parameter]
    public LookupKeyDefinitionDto TieredLookup { get; set; } = null!;
    #region EditProperties

    /// <summary>
    /// Creates the component in Edit or New mode based on IsEdit.
    /// The consuming component passes either new (IsEdit=false) or the
    /// selected existing row with IsEdit=true and will get back the updated row.
    /// </summary>
    [Parameter]
    public bool IsEdit { get; set; }
    #endregion

    #region ConditionalEdit

    /// <summary>
    /// When editing an existing row, the key name is locked only for a non-custom definition whose
    /// SystemType is 1; new rows and a missing TieredLookup are always editable.
    /// </summary>
    private bool CanEditKeyName =>
	    IsEdit == false || TieredLookup == null
                        || TieredLookup.SystemType != 1
                        || TieredLookup.LookupIsCustom;

    /// <summary>
    /// The tiered flag of an existing row can be changed only if it is custom.
    /// </summary>
    private bool CanEditIsTiered => IsEdit == false || TieredLookup == null || TieredLookup.LookupIsCustom;
    #endregion

    private string LookupDescription { get; set; } = string.Empty;

    private bool IsTiered { get; set; }
}
