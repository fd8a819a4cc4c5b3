using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class LookupKeyDefinitionEditForm : ComponentBase
{
    /// <summary>
    /// Display names for the key types offered in the picker; a key type missing here cannot be
    /// chosen.
    /// </summary>
    private static readonly Dictionary<LookupKeyType, string> _keyTypes = new()
        {
            { LookupKeyType.SingleKey, "Single Key" },
            { LookupKeyType.PatternKey, "Pattern Match" },
            { LookupKeyType.MultiSelectKey, "Multi Select Key" },
            { LookupKeyType.MultiValueLookup, "Multi Value Lookup" }
        };

    public EditContext _editContext { get; set; }

    private ConfirmDialog<string> ChangeDialog;

    [Parameter]
    public int EditDepth { get; set; }

    [Parameter]
    public LookupKeyDefinitionDto? ParentLookupKeyDefinition { get; set; }

    [Parameter]
    public LookupKeyDefinitionDto? LookupKeyDefinition { get; set; }
    public LookupWithEditDepth LookupWithEditDepth { get; private set; }

    /// <summary>
    /// Multi-select keys hide the single lookup id and key value inputs.
    /// </summary>
    protected bool ShowLookupId => LookupKeyDefinition?.LookupKeyType != LookupKeyType.MultiSelectKey;
    protected bool ShowKeyValue => LookupKeyDefinition?.LookupKeyType != LookupKeyType.MultiSelectKey;
    /// <summary>
    /// Both multi-select and multi-value keys count as multi-key, but only multi-value lookups
    /// require a value.
    /// </summary>
    protected bool IsMultiKey => LookupKeyDefinition?.LookupKeyType == LookupKeyType.MultiSelectKey
                              || LookupKeyDefinition?.LookupKeyType == LookupKeyType.MultiValueLookup;
    protected bool RequiresValue => LookupKeyDefinition?.LookupKeyType == LookupKeyType.MultiValueLookup;
    protected bool IsNew => DataBinding.IsNew(LookupKeyDefinition);

    /// <summary>
    /// Gets available key types as enum options.
    /// </summary>
    protected List<EnumOption<LookupKeyType>> KeyTypes { get; } = new(_keyTypes.Select(kv => new EnumOption<LookupKeyType>(kv.Key, kv.Value)));

    /// <summary>
    /// Gets available match value types as enum options.
    /// </summary>
    private List<EnumOption<LookupKeyMatchType>> MatchValueTypes { get; } = new(Enum.GetValues<LookupKeyMatchType>()
        .Select(v => new EnumOption<LookupKeyMatchType>(v, v.ToString())));

    /// <summary>
    /// Gets available key value types as enum options.
    /// </summary>
    private List<EnumOption<IntManFieldTypeEnum>> KeyValueTypes { get; } = new(Enum.GetValues<IntManFieldTypeEnum>()
        .Select(v => new EnumOption<IntManFieldTypeEnum>(v, v.ToString())));

    private async Task ConfirmChange(bool save)
    {
        // The confirmed value is written back only when save is true; a false result leaves the
        // definition unchanged.
        if (save)
        {
            // Update the original object with the confirmed value
            LookupWithEditDepth.LookupKeyDefinition.LookupValue = (VariantObject)ChangeDialog.Item;
            // The dialog item is a string, converted to a VariantObject by its string conversion.
            StateHasChanged();
        }

        await Task.CompletedTask;
    }
}
