/*
 * Pairs a lookup key definition with its edit depth, and declares a Fluxor component that receives
 * a dispatcher, an edit depth and a parent definition.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public class LookupWithEditDepth
{
    public int EditDepth { get; set; }
    public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }
}

public partial class LookupKeyDefinitionAddNewValue : FluxorComponent
{
    /// <summary>
    /// Holds a reference to the nested edit form alongside the component's own definition and
    /// visibility flag.
    /// </summary>
    private LookupKeyDefinitionEditForm LookupKeyDefinitionEditForm;

    [Inject]
    protected IDispatcher Dispatcher { get; set; }
    [Parameter]
    public int EditDepth { get; set; }

    [Parameter]
    public LookupKeyDefinitionDto ParentLookupKeyDefinition { get; set; }
    protected LookupKeyDefinitionDto LookupKeyDefinition { get; set; }
    protected bool Visibility { get; set; }
}
