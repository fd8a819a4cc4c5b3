using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using IJSRuntime = Microsoft.JSInterop.IJSRuntime;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class CertificateUploadButton: ComponentBase
{
    /// <summary>
    /// Called when the user selects a file in the browser picker.
    /// </summary>
    [Parameter] public EventCallback<InputFileChangeEventArgs> OnChange { get; set; }

    /// <summary>
    /// Must be unique on the page. Defaults to "cert-upload-input".
    /// </summary>
    [Parameter] public string InputId { get; set; } = "cert-upload-input";

    /// <summary>
    /// Value for the native accept attribute, e.g. ".cer,.crt,.pfx,.p12"
    /// </summary>
    [Parameter] public string? Accept { get; set; }

    /// <summary>
    /// Visually and programmatically enables / disables the button.
    /// </summary>
    [Parameter] public bool Enabled { get; set; } = true;

    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    /// <summary>
    /// Clicks while disabled are ignored, so the file picker never opens while Enabled is false.
    /// </summary>
    private async Task InvokeFileUpload()
    {
        if (Enabled)
        {
            // Clicks the input by its id through script, which is why InputId must be unique on
            // the page, or the wrong input may open.
            await JSRuntime.InvokeVoidAsync("Pelrobex.Element.clickById", InputId);
        }
    }
}
