using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;
using Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;
using Fluxor.Blazor.Web.Components;
using Fluxor;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.TieredLookup;

public partial class TieredLookupFunctionMaterialisation
    : FluxorComponent
{
    private const string TO_COPY_TEXT = "Copy";
    private const string COPIED_TEXT = "Copied!";
    private string _functionText;
    private IState<EditState> _editState;
    private IState<EditLookupKeyDefinitionState> _editLookupKeyDefinitionState;
    private IJSRuntime _jsRuntime;

    [Inject] protected IState<EditState> EditState { get; set; } = null!;
    [Inject] protected IState<EditLookupKeyDefinitionState> EditLookupKeyDefinitionState { get; set; } = null!;
    [Inject] public IJSRuntime JSRuntime { get; set; } = null!;

    protected string CopyButtonText { get; set; } = TO_COPY_TEXT;

    /// <summary>
    /// Rebuilt on every read, so it always reflects the current state.
    /// </summary>
    protected string MaterialisedFunction => CreateMaterialisedFunction();

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Lets the view update after the lookup key definition changes, which a plain state
        // subscription might not trigger.
        SubscribeToAction<LookupKeyDefinitionStateSetAction>(OnLookupKeyDefinitionStateSet);
    }

    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        // The function can only be built once a lookup table exists. Before that, the display is
        // left unchanged.
        if (EditState.Value.LookupTable != null)
        {
            UpdateFunctionDisplay();
        }
        
        return base.OnAfterRenderAsync(firstRender);
    }

    private void OnLookupKeyDefinitionStateSet(LookupKeyDefinitionStateSetAction action)
    {
        if (EditState.Value.LookupTable != null)
        {
            UpdateFunctionDisplay();
            // The action handler runs outside the normal render cycle, so a render has to be
            // requested explicitly.
            StateHasChanged();
        }
    }

    protected async Task CopyToClipboard()
    {
        try
        {
            // The browser clipboard API can reject the write, for example when permission is
            // missing or the page is not focused. That rejection arrives here as a JSException.
            await JSRuntime.InvokeVoidAsync("navigator.clipboard.writeText", CreateMaterialisedFunction(true));
            CopyButtonText = COPIED_TEXT;
            StateHasChanged();
            
            // Reset button text after 2 seconds
            await Task.Delay(2000);
        }
        catch (JSException)
        {
            // Handle clipboard access errors gracefully
        }
        finally
        {
            // Runs after the delay, or straight away on failure, so the button always goes back to
            // "Copy".
            CopyButtonText = TO_COPY_TEXT;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Shows the function text for the current state, and asks for one more render only when it changed, so a
    /// call from OnAfterRenderAsync settles after that render.
    /// </summary>
    private void UpdateFunctionDisplay()
    {
        string functionText = MaterialisedFunction;
        if (functionText == _functionText)
        {
            return;
        }

        _functionText = functionText;
        StateHasChanged();
    }

    /// <summary>
    /// The call of 102's TieredLookup(lookupId, returnFields, keyNames, whereVals, mustReturn) that looks this
    /// lookup up from a transform: the key names are the lookup's (its first tier's, then the distinct names of
    /// its tiers and of its definitions loaded here), each where value the record's field of that name (%[name]). TieredLookup returns the matched
    /// key's result and reads no return field, so that argument is empty. A lookup with a tier that has no key
    /// name is matched by position, TieredLookup(lookupId, returnFields, whereVals, mustReturn), one where value
    /// a name ("" in place of an unnamed tier). The shown text puts each argument on its own line; the copied
    /// text is one line, as a transform's expression is.
    /// </summary>
    private string CreateMaterialisedFunction(bool forCopy = false)
    {
        var lookupTable = EditState.Value.LookupTable;
        if (lookupTable == null)
        {
            return string.Empty;
        }

        var keyNames = new[] { lookupTable.KeyName }
            .Concat(EditLookupKeyDefinitionState.Value.DistinctKeys)
            .Concat(EditLookupKeyDefinitionState.Value.LookupKeyDefinitions
                .Where(definition => definition.LookupId == lookupTable.LookupId)
                .Select(definition => definition.KeyName))
            .Select(keyName => keyName ?? string.Empty)
            .Distinct()
            .ToList();
        bool byName = keyNames.All(keyName => keyName.Length > 0);
        var whereValues = keyNames.Select(keyName => keyName.Length > 0 ? $"%[{keyName}]" : "\"\"");

        var arguments = new List<string> { Quote(lookupTable.LookupId), Quote(string.Empty) };
        if (byName)
        {
            arguments.Add($"Array({string.Join(", ", keyNames.Select(Quote))})");
        }
        arguments.Add($"Array({string.Join(", ", whereValues)})");
        arguments.Add("True");

        return $"TieredLookup({string.Join(forCopy ? ", " : "," + Environment.NewLine + "    ", arguments)})";
    }

    /// <summary>A script string literal: quoted, each quote doubled.</summary>
    private static string Quote(string value) => $"\"{(value ?? string.Empty).Replace("\"", "\"\"")}\"";
}
