/*
 * Loads the setup for the action's transform hash and dispatches LoadReaderSetupSuccessAction, or
 * dispatches LoadReaderSetupFailureAction with the exception's message when the request, a failing
 * status or deserialisation throws.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.JobDefinition.Model.ReaderSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.ReaderSetupUseCase;

public partial class ReaderSetupEffects
{
    [EffectMethod]
    public async Task HandleLoadReaderSetupAction(LoadReaderSetupAction action, IDispatcher dispatcher)
    {
        try
        {
            var setup = await FetchSetupAsync(CreateClient(), action.TransformHash);
            dispatcher.Dispatch(new LoadReaderSetupSuccessAction(action.TransformHash, setup));
        }
        catch (Exception e)
        {
            dispatcher.Dispatch(new LoadReaderSetupFailureAction(action.TransformHash, e.Message));
        }
    }
}
