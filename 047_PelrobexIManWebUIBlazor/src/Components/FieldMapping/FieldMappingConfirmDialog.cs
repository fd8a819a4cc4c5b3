/*
 * Declares the parameters a parent sets on a Yes/No confirmation dialog: header, width, body
 * content, a visibility flag with its change callback, and separate confirm and cancel callbacks.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping
{
    /// <summary>
    /// Shared Yes/No confirmation used by the field mapping screens.
    /// </summary>
    public partial class FieldMappingConfirmDialog : ComponentBase
    {
        [Parameter]
        public string Header { get; set; }

        [Parameter]
        public string Width { get; set; }

        [Parameter]
        public bool Visible { get; set; }

        [Parameter]
        public EventCallback<bool> VisibleChanged { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback OnConfirm { get; set; }

        [Parameter]
        public EventCallback OnCancel { get; set; }
    }
}
