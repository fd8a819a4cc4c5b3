using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

namespace Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase
{
    /// <summary>The rest of CustomReaderEffects (was missing): the reader's other editors reloaded after a change.</summary>
    public partial class CustomReaderEffects
    {
        /// <summary>The field map and reader setup are loaded afresh for the transform.</summary>
        private static void DispatchEditorReloads(string transformHash, IDispatcher dispatcher)
        {
            dispatcher.Dispatch(new LoadFieldMapAction(transformHash));
            dispatcher.Dispatch(new LoadReaderSetupAction(transformHash));
        }
    }
}
