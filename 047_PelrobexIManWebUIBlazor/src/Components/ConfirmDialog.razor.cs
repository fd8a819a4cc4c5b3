/*
 * Shows a modal Syncfusion dialog with a message, a primary confirm button and a cancel button,
 * and reports the choice through OnConfirm. Show stores the item and sets IsVisible, which
 * BuildRenderTree passes to the dialog's Visible parameter. VisibleChanged writes the dialog's own
 * visibility changes back. Each button awaits OnConfirm with true or false, then clears IsVisible.
 * The message is split into lines, and each line is rendered as its own paragraph.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Syncfusion.Blazor.Popups;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class ConfirmDialog<TValue> : ComponentBase where TValue : class
{
    private SfDialog Dialog;

    [Parameter]
    public string Title { get; set; }
    [Parameter]
    public string Message { get; set; }
    [Parameter]
    public string ConfirmText { get; set; } = "OK";
    [Parameter]
    public string CancelText { get; set; } = "Cancel";
    [Parameter]
    public Func<bool, Task> OnConfirm { get; set; }
    [Parameter]
    public TValue Item { get; set; }

    protected string[] MessageSplit
    {
        get
        {
            // Splits on the platform newline and drops empty pieces: "Delete?" + NewLine + NewLine
            // + "Cannot undo." gives two paragraphs, not three.
            return Message.Split([Environment.NewLine], StringSplitOptions.RemoveEmptyEntries);
        }
    }

    /// <summary>
    /// The item defaults to null, so calling Show() with no argument also replaces any item from an
    /// earlier call with null.
    /// </summary>
    public virtual void Show(TValue item = null)
    {
        Item = item;
        IsVisible = true;
    }

    protected bool IsVisible { get; set; }

    /// <summary>
    /// The callback is awaited before IsVisible is cleared, so the dialog stays visible while
    /// OnConfirm runs; with a null OnConfirm the click just closes it.
    /// </summary>
    private async Task ConfirmClick()
    {
        if (OnConfirm != null)
            await OnConfirm(true);
        IsVisible = false;
    }

    private async Task CancelClick()
    {
        if (OnConfirm != null)
            await OnConfirm(false);
        IsVisible = false;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<SfDialog>(0);
        builder.AddComponentParameter(1, "Header", Title);
        builder.AddComponentParameter(2, "Width", "350px");
        builder.AddComponentParameter(3, "IsModal", true);
        // Escape does not dismiss the dialog.
        builder.AddComponentParameter(4, "CloseOnEscape", false);
        builder.AddComponentParameter(5, "Visible", IsVisible);
        // Keeps IsVisible in step when the dialog changes its own visibility, so the next render
        // does not pass a stale value back in.
        builder.AddComponentParameter(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => { IsVisible = value; }));
        builder.AddAttribute(7, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(8);
            dialogBuilder.AddAttribute(9, "Content", (RenderFragment)(contentBuilder =>
            {
                // Lines reuse sequence numbers 10 and 11 on each pass, so paragraphs are matched
                // by position when the text changes.
                foreach (var line in MessageSplit)
                {
                    contentBuilder.OpenElement(10, "p");
                    contentBuilder.AddContent(11, line);
                    contentBuilder.CloseElement();
                }
            }));
            dialogBuilder.CloseComponent();

            dialogBuilder.OpenComponent<DialogButtons>(13);
            dialogBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(buttonsBuilder =>
            {
                buttonsBuilder.OpenComponent<DialogButton>(15);
                buttonsBuilder.AddComponentParameter(16, "Content", ConfirmText);
                buttonsBuilder.AddComponentParameter(17, "IsPrimary", true);
                buttonsBuilder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmClick));
                buttonsBuilder.CloseComponent();

                buttonsBuilder.OpenComponent<DialogButton>(20);
                buttonsBuilder.AddComponentParameter(21, "Content", CancelText);
                buttonsBuilder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClick));
                buttonsBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
        }));
        // After rendering, the SfDialog instance is stored in Dialog; it stays null until the
        // first render completes.
        builder.AddComponentReferenceCapture(23, reference => Dialog = (SfDialog)reference);
        builder.CloseComponent();
    }
}
