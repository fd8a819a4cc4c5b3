/*
 * Code-behind for the retrieve panel, which adds a two-way bindable FileSystemId to the shared
 * email panel parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.Pop;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.JobDefinition.Model;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms
{
    public partial class EmailRetrievePanel : EmailPanelBase
    {
        [Parameter]
        public string FileSystemId { get; set; } = "";

        [Parameter]
        public EventCallback<string> FileSystemIdChanged { get; set; }
    }
}
