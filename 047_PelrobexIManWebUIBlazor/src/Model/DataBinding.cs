using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Model;

/// <summary>
/// Binding facts of an edited record
/// </summary>
public static class DataBinding
{
    /// <summary>A definition not yet saved has no id.</summary>
    public static bool IsNew(LookupKeyDefinitionDto definition) => definition == null || definition.Id == 0;
}
