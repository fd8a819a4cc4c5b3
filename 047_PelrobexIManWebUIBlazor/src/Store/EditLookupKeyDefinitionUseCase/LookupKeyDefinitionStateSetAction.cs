namespace Pelrobex.IManWebUI.Blazor.Store.EditLookupKeyDefinitionUseCase;

/// <summary>
/// The lookup key definitions of the edit state were set; listeners redraw what they show of them.
/// </summary>
public record LookupKeyDefinitionStateSetAction;
