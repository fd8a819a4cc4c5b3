namespace Pelrobex.IManWebUI.Blazor.Store.ReaderReloadUseCase;

/// <summary>The rest of ReaderReloadEffects (was missing): the message a failed aspect's task reports.</summary>
public partial class ReaderReloadEffects
{
    private static string Message(System.Threading.Tasks.Task task) =>
        task.Exception?.GetBaseException().Message ?? "The reload was cancelled.";
}
