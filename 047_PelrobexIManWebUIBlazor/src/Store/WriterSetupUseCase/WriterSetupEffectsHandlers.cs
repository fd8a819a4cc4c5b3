/*
 * Fluxor effects that carry out the writer setup actions over HTTP. A load fetches the setup as
 * JSON by transform hash and dispatches a success or failure action tagged with the same hash.
 * Each of the three update handlers builds a request from its action's fields and hands it to
 * PostAsync with the target URL, the transform hash and the dispatcher.
 */
using System;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.JobDefinition.Model.WriterSetup;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    /// <summary>
    /// The writer setup effects' handlers (were missing): the setup loaded through
    /// <c>integration/writersetup/getsetup</c>, options, IO controller and record changes posted.
    /// </summary>
    public partial class WriterSetupEffects
    {
        [EffectMethod]
        public async Task HandleLoadWriterSetupAction(LoadWriterSetupAction action, IDispatcher dispatcher)
        {
            // Any exception, whether from the network, a non-success status or the JSON read,
            // turns into a failure action carrying its message, so every load ends in a dispatched
            // success or failure.
            try
            {
                // Uri.EscapeDataString keeps characters such as '+', '/', '&' or '=' in the hash
                // intact as one query value.
                WriterSetupDto setup = await CreateClient().GetFromJsonAsync<WriterSetupDto>(
                    $"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(action.TransformHash)}");
                // A JSON body of null gives a null setup, which is still dispatched as a success.
                dispatcher.Dispatch(new LoadWriterSetupSuccessAction(action.TransformHash, setup));
            }
            catch (Exception e)
            {
                dispatcher.Dispatch(new LoadWriterSetupFailureAction(action.TransformHash, e.Message));
            }
        }

        /// <summary>
        /// Options and namespace declarations travel in one request; PostAsync gets the transform
        /// hash alongside the request and the dispatcher.
        /// </summary>
        [EffectMethod]
        public Task HandleUpdateWriterOptionsAction(UpdateWriterOptionsAction action, IDispatcher dispatcher) =>
            PostAsync(UPDATE_URL, new UpdateWriterOptionsRequest
            {
                TransformHash = action.TransformHash,
                Options = action.Options,
                NamespaceDeclarations = action.NamespaceDeclarations
            }, action.TransformHash, dispatcher);

        [EffectMethod]
        public Task HandleUpdateIOControllerAction(UpdateIOControllerAction action, IDispatcher dispatcher) =>
            PostAsync(UPDATE_IOCONTROLLER_URL, new UpdateWriterIOControllerRequest
            {
                TransformHash = action.TransformHash,
                ControllerType = action.ControllerType,
                Properties = action.Properties
            }, action.TransformHash, dispatcher);

        [EffectMethod]
        public Task HandleUpdateWriterRecordAction(UpdateWriterRecordAction action, IDispatcher dispatcher) =>
            PostAsync(UPDATE_RECORD_URL, new UpdateWriterRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordHash = action.RecordHash,
                Attributes = action.Attributes,
                Options = action.Options
            }, action.TransformHash, dispatcher);
    }
}
