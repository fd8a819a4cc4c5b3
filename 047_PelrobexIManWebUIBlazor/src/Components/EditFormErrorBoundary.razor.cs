using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Reusable error boundary for EditForm content. Catches exceptions in the display/edit fragment and
/// renders an error display with a Close button.
/// </summary>
public class EditFormErrorBoundary<TDto> : ComponentBase where TDto : class, new()
{
    [SuppressMessage("Trimming", "IL2091",
        Justification = "Caller is not trimmed under modern Blazor WASM trimming, which preserves all " +
                        "public parameterless ctors (EnableAggressiveTrimming=false / " +
                        "TrimmerRemoveSymbols=false); caller TDTOs are public Blazor model types.")]
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        // Sequence numbers 0 to 7 are fixed literals, so the diff stays stable across renders.
        // Keep them unique if you add frames.
        __builder.OpenComponent<ErrorBoundary>(0);
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) =>
        {
            // A null Context is replaced with a fresh TDto on each render. This is why TDto needs
            // a parameterless constructor.
            var contextValue = Context!;
            if (contextValue == null) { contextValue = new TDto(); }
            var dto = contextValue;
            __builder2.AddContent(2, EditFormContent(dto));
        }));
        // The caught exception goes to ErrorBoundaryContent together with this component's
        // OnClose, so Close is handled by the caller.
        __builder.AddAttribute(3, "ErrorContent", (RenderFragment<Exception>)((Exception exc) => (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<ErrorBoundaryContent>(4);
                __builder2.AddComponentParameter(5, "Exception", (object)exc);
                __builder2.AddComponentParameter(6, "OnClose", (object)Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnClose));
                __builder2.AddComponentParameter(7, "ButtonText", "Close");
            __builder2.CloseComponent();
        })));
        __builder.CloseComponent();
    }
    /// <summary>Optional context parameter. Leave null for pages that don't pass context.</summary>
    [Parameter] public TDto? Context { get; set; }
    /// <summary>Renders display/edit form. Receives Context (or default TDto when null).</summary>
    [Parameter] public RenderFragment<TDto> EditFormContent { get; set; } = null!;
    /// <summary>Invoked when user clicks Close in error display.</summary>
    [Parameter] public EventCallback OnClose { get; set; }
}
