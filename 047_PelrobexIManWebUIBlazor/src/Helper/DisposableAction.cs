/*
 * Runs the given callback whenever the object is disposed, for example at the end of a using
 * block. A null callback is skipped.
 */
namespace Pelrobex.IManWebUI.Blazor.Helper;

public partial class DisposableAction: IDisposable
{
    private readonly Action _disposeAction;

    public DisposableAction(Action disposeAction)
    {
        _disposeAction = disposeAction;
    }

    public void Dispose()
    {
        _disposeAction?.Invoke();
    }
}
