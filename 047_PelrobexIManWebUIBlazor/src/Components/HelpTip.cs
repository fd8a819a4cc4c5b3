/*
 * Component whose only parameter, Text, carries its help text.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class HelpTip : ComponentBase
{
    [Parameter]
    public string Text { get; set; }
}
