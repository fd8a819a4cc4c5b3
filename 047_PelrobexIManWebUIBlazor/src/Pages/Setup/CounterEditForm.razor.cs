/*
 * Edit form component that receives the counter being edited from its parent.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Counters;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;


public partial class CounterEditForm : ComponentBase
{
    [Parameter]
    public CounterDto Counter { get; set; }
}
