using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Provides functionality to present grid view content based on a set of lookup keys, or delegates display responsibility (such as GridViewRowTemplate) to components that supply presentations.
/// </summary>
public interface IGridViewPresenter
{
    /// <summary>
    /// Retrieves a text representation of an entry by its lookup key from the first available lookup value definition - ie lookupKeyDefinition.LookupValue.LookupValues[0]
    /// from the lookupKey.LookupValues[0] this will be null when the lookup data resides in multiple, parallel collections - ie the LookupKeyDefinition.LookupValue.LookupValues.  In that case the text value is determined
    /// by the data in LookupKeyDefinition.LookupValue.LookupValues[n] as defined by LookupKeyDefinition.LookupValue.SelectedLookupValueIndex.    
    /// </summary>
    /// <param name="lookupKeyDefinition">collection of lookup keys and values</param>
    /// <param name="lookupKey">the lookup key used to query the collection of keys and values</param>
    /// <param name="keyId">remaining lookup keys not yet consumed i.e. the Key number position in the LookupValue.LookupValues.</param>
    /// <returns>the matching text value or null where no value set on the LookupKeyDefinition corresponding to the lookupKey, ie LookupKeyDefinition.LookupValue.LookupValues[LookupValue.SelectedLookupValueIndex][lookupKey.Key]</returns>
    string GetText(LookupKeyDefinitionDto lookupKeyDefinition, LookupKeyDto lookupKey, int keyId);
}
