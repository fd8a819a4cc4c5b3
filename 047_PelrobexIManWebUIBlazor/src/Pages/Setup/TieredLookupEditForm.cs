using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;
public partial class TieredLookupEditForm : ComponentBase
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
    /// When editing an existing row, the key name is locked: 038's update keeps the stored key settings and
    /// changes only the name (LookupValue); new rows and a missing TieredLookup are always editable.
    /// </summary>
    private bool CanEditKeyName => IsEdit == false || TieredLookup == null;

    /// <summary>
    /// The tiered flag of an existing row is kept by the update as well.
    /// </summary>
    private bool CanEditIsTiered => IsEdit == false || TieredLookup == null;
    #endregion

    private string LookupDescription { get; set; } = string.Empty;

    private bool IsTiered { get; set; }

    private List<string> ValidationErrors { get; } = new();

    protected override void OnParametersSet()
    {
        if (TieredLookup == null || _editContext?.Model == TieredLookup) return;
        _editContext = new EditContext(TieredLookup);
        LookupDescription = TieredLookup.LookupValue?.ToString() ?? string.Empty;
        IsTiered = TieredLookup.LookupKeyType == LookupKeyType.TieredLookup;
    }

    /// <summary>The grid's save asks first: an id and a name, and a key name for a tiered first level.</summary>
    public bool IsValid()
    {
        ValidationErrors.Clear();
        if (string.IsNullOrWhiteSpace(TieredLookup.LookupId)) ValidationErrors.Add("Lookup id is required.");
        if (string.IsNullOrWhiteSpace(LookupDescription)) ValidationErrors.Add("Lookup name is required.");
        if (IsTiered && string.IsNullOrWhiteSpace(TieredLookup.KeyName)) ValidationErrors.Add("Key name is required for a tiered first level.");
        StateHasChanged();
        return ValidationErrors.Count == 0;
    }

    /// <summary>Writes the form's fields into the row the data manager sends (LookupName, FirstLevelIsTiered).</summary>
    public void PrepareSave()
    {
        TieredLookup.LookupValue = LookupDescription;
        TieredLookup.LookupKeyType = IsTiered ? LookupKeyType.TieredLookup : LookupKeyType.Single;
        if (!IsTiered) TieredLookup.KeyName = string.Empty;
    }
}
