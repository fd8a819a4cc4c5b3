namespace Pelrobex.IManWebUI.Blazor.Helper;

public partial class DisposableAction: IDisposable
{
    /// <summary>
    /// This runs when the instance is disposed.
    /// </summary>
    private readonly Action _disposeAction;
}
