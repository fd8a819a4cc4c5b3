/*
 * Renders, for one transform, the editor's current notification with a dismiss button, then one
 * validation message per non-stale error for that transform hash, then an inline style block. The
 * render tree is built by hand, and the markup is driven entirely by the selected store state.
 * Dismissing only dispatches an action, so the banner disappears once the store clears the
 * notification and re-renders.
 */
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// Selected store state comes through the IStateSelection, and FluxorComponent re-renders this
/// banner when that state changes.
/// </summary>
public class TransformEditorBanner : FluxorComponent
{
    private const string STYLE_MARKUP = """
        <style>
            .transform-editor-notification {
                display: flex;
                align-items: center;
                gap: 8px;
                margin: 0px 0px 10px 0px;
                padding: 6px 10px;
                border: 1px solid var(--th-border);
                font-size: 0.9rem;
            }

            .transform-editor-notification-text {
                flex: 1 1 auto;
            }

            .transform-editor-notification-dismiss {
                flex: 0 0 auto;
                background: none;
                border: none;
                cursor: pointer;
                color: inherit;
                font-size: 0.9rem;
                padding: 0 4px;
            }

            .transform-editor-error {
                margin: 0px 0px 10px 0px;
            }
        </style>
        """;

    [Inject] private IStateSelection<JobDefinitionEditorState, TransformEditorEntry> EditorStore { get; set; } = null!;
    [Inject] private IDispatcher Dispatcher { get; set; } = null!;

    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    /// <summary>
    /// Read from the selected entry with no hash filter, unlike the errors below.
    /// </summary>
    protected string? Notification => EditorStore.Value.Notification;

    /// <summary>
    /// Keeps only errors whose hash matches this component and which are not stale. Each level is
    /// lower-cased for use as a CSS class.
    /// </summary>
    protected IEnumerable<(string Level, string Message)> DomainErrors =>
        EditorStore.Value.ErrorItems
            .Where(e => e.TransformHash == TransformHash && !e.IsStale())
            .Select(e => (e.Level.ToString().ToLowerInvariant(), e.Message));

    private void DismissNotification() => Dispatcher.Dispatch(new DismissNotificationAction());

    /// <summary>
    /// Sequence numbers are fixed per source position, so the diff can match elements across
    /// renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var notification = Notification;
        // Null or empty text renders no notification block at all.
        if (!string.IsNullOrEmpty(notification))
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "transform-editor-notification");

            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "transform-editor-notification-text");
            builder.AddContent(4, notification);
            builder.CloseElement();

            // Whitespace text node between the span and the button, matching spacing in the
            // rendered markup.
            builder.AddMarkupContent(5, "\r\n        ");

            builder.OpenElement(6, "button");
            builder.AddAttribute(7, "type", "button");
            builder.AddAttribute(8, "class", "transform-editor-notification-dismiss");
            // The callback is bound to this component, so the click runs DismissNotification in
            // its context.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DismissNotification));
            builder.AddContent(10, "✕");
            builder.CloseElement();

            builder.CloseElement();
        }

        // Every error reuses sequences 11 to 13, because they come from the same source position
        // in the loop.
        foreach (var (level, message) in DomainErrors)
        {
            builder.OpenElement(11, "div");
            // A level of Warning produces the class "validation-message transform-editor-error
            // warning".
            builder.AddAttribute(12, "class", "validation-message transform-editor-error " + level);
            builder.AddContent(13, message);
            builder.CloseElement();
        }

        // Emitted on every render after the content, so the classes above always have their rules
        // in place.
        builder.AddMarkupContent(14, STYLE_MARKUP);
    }
}
