/*
 * Component whose only parameter is the WebBehaviourDto it works with.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class HttpAuthentication : ComponentBase
{
    [Parameter]
    public WebBehaviourDto WebBehaviour { get; set; }
}
