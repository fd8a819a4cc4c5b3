/*
 * Fluxor effects that turn hierarchy editor actions into HTTP calls to the design service and
 * report the outcome back to the store. A load action fetches the setup through FetchSetupAsync,
 * while each editing action copies its fields into a request object and hands it to
 * PostRecordOperation. That helper posts the request and, on success, dispatches the returned
 * setup, a field map reload and, when there are child transforms, a notice for them. Every outcome
 * carries the transform hash, so results land on the right editor entry. Any exception becomes a
 * HierarchySetupFailureAction holding the exception message.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.JobDefinitionEditorUseCase;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.JobDefinition.Model;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Store.HierarchyUseCase
{
    public partial class HierarchyEffects
    {
        /// <summary>
        /// Relative paths, resolved against the base address of the named client that CreateClient
        /// returns.
        /// </summary>
        private const string GET_SETUP_URL    = "integration/hierarchyfieldmap/setup";
        private const string ADD_RECORD_URL   = "integration/hierarchyfieldmap/addrecord";
        private const string DELETE_RECORD_URL = "integration/hierarchyfieldmap/deleterecord";
        private const string REPARENT_URL     = "integration/hierarchyfieldmap/reparent";
        private const string RENAME_RECORD_URL = "integration/hierarchyfieldmap/renamerecord";
        private const string UPDATE_SETUP_URL  = "integration/hierarchyfieldmap/updatesetup";

        /// <summary>
        /// Only the factory is kept; a fresh client is requested for each call, so the effects hold
        /// no per-request state.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;

        public HierarchyEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        [EffectMethod]
        public async Task OnLoadHierarchySetup(LoadHierarchySetupAction action, IDispatcher dispatcher)
        {
            // A failed fetch never escapes the effect; it is reported as a failure action for the
            // same transform.
            try
            {
                var setup = await FetchSetupAsync(CreateClient(), action.TransformHash);
                dispatcher.Dispatch(new HierarchySetupLoadedAction(action.TransformHash, setup));
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new HierarchySetupFailureAction(action.TransformHash, ex.Message));
            }
        }

        [EffectMethod]
        public async Task OnAddHierarchyRecord(AddHierarchyRecordAction action, IDispatcher dispatcher)
        {
            // A null ParentRecordId is passed through unchanged to the service.
            var request = new AddHierarchyRecordRequest
            {
                TransformHash  = action.TransformHash,
                RecordId       = action.RecordId,
                ParentRecordId = action.ParentRecordId,
            };
            await PostRecordOperation(ADD_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        [EffectMethod]
        public async Task OnDeleteHierarchyRecord(DeleteHierarchyRecordAction action, IDispatcher dispatcher)
        {
            var request = new DeleteHierarchyRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordId      = action.RecordId,
            };
            await PostRecordOperation(DELETE_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        [EffectMethod]
        public async Task OnReparentHierarchyRecord(ReparentHierarchyRecordAction action, IDispatcher dispatcher)
        {
            var request = new ReparentHierarchyRecordRequest
            {
                TransformHash      = action.TransformHash,
                RecordId           = action.RecordId,
                NewParentRecordId  = action.NewParentRecordId,
            };
            await PostRecordOperation(REPARENT_URL, request, action.TransformHash, dispatcher);
        }

        [EffectMethod]
        public async Task OnRenameHierarchyRecord(RenameHierarchyRecordAction action, IDispatcher dispatcher)
        {
            var request = new RenameHierarchyRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordId      = action.RecordId,
                NewRecordId   = action.NewRecordId,
            };
            await PostRecordOperation(RENAME_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        [EffectMethod]
        public async Task OnUpdateHierarchySetup(UpdateHierarchySetupAction action, IDispatcher dispatcher)
        {
            var request = new UpdateHierarchySetupRequest
            {
                TransformHash           = action.TransformHash,
                HierarchyFromRecordId   = action.HierarchyFromRecordId,
                CopyChildrenToRecordId  = action.CopyChildrenToRecordId,
            };
            await PostRecordOperation(UPDATE_SETUP_URL, request, action.TransformHash, dispatcher);
        }

        // ---------------------------------------------------------------------------
        // Private helpers
        // ---------------------------------------------------------------------------

        private async Task PostRecordOperation<TRequest>(
            string url, TRequest request, string transformHash, IDispatcher dispatcher)
        {
            // Only the first exception ends the sequence; once it is caught, no later dispatches
            // in the try block run.
            try
            {
                // All five editing effects share this helper, so they all report success and
                // failure the same way.
                var client = CreateClient();
                var response = await client.PostAsJsonAsync(url, request);
                // A non-success status throws here and ends up as a failure action, so a rejected
                // edit dispatches nothing after it.
                response.EnsureSuccessStatusCode();

                // The service answers with the whole updated setup, which replaces the stored one
                // rather than patching it.
                var updated = await response.Content.ReadFromJsonAsync<HierarchySetupDto>();
                dispatcher.Dispatch(new HierarchySetupLoadedAction(transformHash, updated));
                // The field map of the edited transform is reloaded after every successful edit,
                // after the new setup has been dispatched.
                dispatcher.Dispatch(new LoadFieldMapAction(transformHash));
                // A null or empty child list skips the notice. For example, two child hashes
                // produce one UpstreamModelChangedAction listing both.
                if (updated.ChildTransformHashes != null && updated.ChildTransformHashes.Count > 0)
                {
                    dispatcher.Dispatch(new UpstreamModelChangedAction(transformHash, updated.ChildTransformHashes));
                }
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new HierarchySetupFailureAction(transformHash, ex.Message));
            }
        }
    }
}
