namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// Re-publishes the lookup keys held in the edit state (see EditLookupKeyEffects).
/// </summary>
public record RefreshLookupKeysAction;

/// <summary>
/// The lookup key definitions were changed; the keys held in the edit state are re-published.
/// </summary>
public record LookupKeyDefinitionChangesResult;
