/*
 * Immutable records carrying the data for selecting lookup values, editing lookup keys and working
 * with tiered lookup key definitions. Most come in pairs whose names end in Action and Result.
 * Each has only positional properties, so construction sets every field, and value equality
 * compares them field by field. Several carry an EditDepth int beside their payload.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store
{
    /// <summary>
    /// Neither field is checked when the record is built, so a negative EditDepth or an empty
    /// SelectedValue can still be created.
    /// </summary>
    public record SelectLookupValueAction(
        int EditDepth,
        string SelectedValue);

    public record SaveKeysAndNavigateAwayAction(
        string NavigationTarget
        );

    public record InitialiseTieredLookupAction(
        LookupKeyDefinitionDto LookupDefinition,
        bool SaveChanges);

    public record InitialiseAdvancedLookupResult(
        LookupKeyDefinitionDto LookupDefinition,
        List<LookupKeyDefinitionDto> LookupKeyDefinitions);

    public record LookupValueEditActionResult(
        GetNextKeysResult GetNextKeysResult,
        int EditDepth);

    /// <summary>
    /// Holds a whole SelectLookupValueAction, so the follow-on selection's depth and value travel
    /// inside it rather than as separate fields.
    /// </summary>
    public record SaveLookupKeysAction(
        SelectLookupValueAction NextAction);

    public record SaveLookupKeysResult(
        IEnumerable<LookupKeyDto> LookupKeys);

    public record UpdateLookupKeyAction(
        LookupKeyDto LookupKey);

    public record AddLookupKeyAction(
        LookupKeyDto LookupKey);

    public record DeleteLookupKeyAction(
        LookupKeyDto LookupKey);

    /// <summary>
    /// Has no fields, so under record equality every instance equals every other.
    /// </summary>
    public record FetchTieredLookupsAction();
    public record FetchTieredLookupsResult(
        List<LookupKeyDefinitionDto> LookupKeyDefinitions);

    public record AddLookupKeyDefinitionActions(
        LookupKeyDefinitionDto ParentDefintion,
        int EditDepth);

    public record AddLookupKeyDefinitionResult(
        LookupKeyDefinitionDto LookupKeyDefinition,
        int EditDepth);

    public record GetNextLookupKeyDefinitionsAction(
        LookupKeyDefinitionDto ParentDefintion,
        int EditDepth);
    /// <summary>
    /// DistinctKeyNames is compared by reference in record equality, so two results holding equal
    /// names in different sequences are not equal.
    /// </summary>
    public record GetNextLookupKeyDefinitionsResult(
        GetNextKeysResult GetNextKeysResult,
        int EditDepth,
        IEnumerable<string> DistinctKeyNames);

    public record GetNextLookupKeyDefinitionsForEditAction(
        LookupKeyDefinitionDto ParentDefintion,
        int EditDepth);
    /// <summary>
    /// IsLookupValueResult is a plain flag beside the list; nothing here ties its value to the
    /// list's contents.
    /// </summary>
    public record GetNextLookupKeyDefinitionsForEditResult(
        bool IsLookupValueResult,
        List<LookupKeyDefinitionDto> LookupKeyDefinitions,
        int EditDepth);

    public record SaveValueLookupKeyDefinitionsAction(
        int EditDepth,
        LookupKeyDefinitionDto ParentDefintion);

    public record SaveNonValueLookupKeyDefinitionsAction(
        int EditDepth);

    public record ClearPendingEditsToNonValueLookupKeyDefinitionsAction(
        int EditDepth);

    /// <summary>
    /// UpdatedDefinitions is a mutable List, so its items can still be changed after the record is
    /// built.
    /// </summary>
    public record SaveLookupKeyDefinitionsResult(
        List<LookupKeyDefinitionDto> UpdatedDefinitions,
        int EditDepth,
        IEnumerable<string> DistinctKeyNames);

    public record AddValueLookupKeyDefinitionsAction(
        int EditDepth,
        LookupKeyDefinitionDto ParentDefintion,
        LookupKeyDefinitionDto LookupKeyDefinition);

    public record AddValueLookupKeyDefinitionsResult(
        List<LookupKeyDefinitionDto> UpdatedDefinitions,
        int EditDepth,
        IEnumerable<string> DistinctKeyNames);

    public record LookupKeyDefinitionDeleteFromParentAction(
        LookupKeyDefinitionDto ParentDefintion);

    public record LookupKeyDefinitionDeleteFromParentResultAction(
        LookupKeyDefinitionDto ParentDefintion,
        IEnumerable<string> DistinctKeyNames);

    public record FetchDistinctLookupKeyNames();
}
