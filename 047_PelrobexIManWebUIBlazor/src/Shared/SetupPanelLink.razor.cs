/*
 * Holds one setup panel link's href, text and two callbacks; OnPopup hands the link itself to its
 * handler.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Shared
{
    public partial class SetupPanelLink : ComponentBase
    {
        [Parameter]
        public string Href { get; set; }
        [Parameter]
        public string Text { get; set; }
        [Parameter]
        public EventCallback OnNavigate { get; set; }
        [Parameter]
        public EventCallback<SetupPanelLink> OnPopup { get; set; }
    }
}
