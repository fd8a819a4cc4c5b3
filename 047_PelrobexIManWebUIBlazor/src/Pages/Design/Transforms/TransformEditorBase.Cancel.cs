namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>The debounce's cancel (was missing): a save held back by the debounce is dropped.</summary>
public abstract partial class TransformEditorBase
{
    protected void CancelPendingPersist()
    {
        ++this._persistGen;
        this._persistPending = false;
    }
}
