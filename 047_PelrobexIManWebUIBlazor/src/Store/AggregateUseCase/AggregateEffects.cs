/*
 * Turns aggregate-editing actions into HTTP calls on the aggregate-transform routes and dispatches
 * the outcome back into the Fluxor store. Each of the four save handlers maps its action onto a
 * request object and hands it to PostAsync, which posts it, reads an AggregateUpdateResponse and
 * dispatches AggregateUpdatedAction, or AggregateSaveFailureAction on any exception. The load
 * handler issues a GET and dispatches a success or failure load action instead. Every outcome
 * action carries the triggering action's TransformHash, which ties the result to the aggregate
 * that asked for it.
 */
using System.Net.Http.Json;
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.AggregateUseCase
{
    public partial class AggregateEffects
    {
        // -----------------------------------------------------------------------
        // API endpoint routes
        // -----------------------------------------------------------------------
        private const string GET_AGGREGATE_URL = "integration/aggregatetransform/get";
        /// <summary>
        /// These routes are relative, so they resolve against the base address of the named client
        /// that CreateClient returns.
        /// </summary>
        private const string CREATE_CALC_RECORD_URL = "integration/aggregatetransform/createcalcrecord";
        private const string UPDATE_CALC_RECORD_URL = "integration/aggregatetransform/updatecalcrecord";
        private const string DELETE_CALC_RECORD_URL = "integration/aggregatetransform/deletecalcrecord";
        private const string SET_DELETE_DETAILS_URL = "integration/aggregatetransform/setdeletedetails";
        private readonly IHttpClientFactory _httpClientFactory;

        public AggregateEffects(IHttpClientFactory httpClientFactory)
        {
            _httpClientFactory = httpClientFactory;
        }

        /// <summary>The design service is called through the proxy with the signed-in session.</summary>
        private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

        // -----------------------------------------------------------------------
        // Save helper — shared by Create, Update, Delete, and SetDeleteDetails
        // -----------------------------------------------------------------------
        private async Task PostAsync<TRequest>(
            string url,
            TRequest request,
            string transformHash,
            IDispatcher dispatcher)
        {
            // Creating the client, a non-success status and a body that cannot be read as JSON all
            // land in the catch, so this method reports errors through an action and does not
            // throw to the effect.
            try
            {
                var client = CreateClient();
                var response = await client.PostAsJsonAsync(url, request);
                // Throws on any status outside 2xx, such as 404 or 500, which skips the success
                // dispatch.
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadFromJsonAsync<AggregateUpdateResponse>();
                // The aggregate and the calc record id both come from the server response, not
                // from the action.
                dispatcher.Dispatch(new AggregateUpdatedAction(
                    transformHash, result.Aggregate, result.CalcRecordId));
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, keyed by transformHash.
                dispatcher.Dispatch(new AggregateSaveFailureAction(transformHash, ex.Message));
            }
        }
#pragma warning disable CA1720
        /// <summary>
        /// Fluxor runs this when a CreateCalcRecordAction is dispatched. The request carries no
        /// calc record id, so the id passed on in AggregateUpdatedAction is the one the response
        /// returns.
        /// </summary>
        [EffectMethod]
        public async Task HandleCreateCalcRecord(
            CreateCalcRecordAction action,
            IDispatcher dispatcher)
        {
            var request = new CreateAggregateCalcRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordHash = action.RecordHash,
                Description = action.Description,
                Condition = action.Condition,
            };
            await PostAsync(CREATE_CALC_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        // -----------------------------------------------------------------------
        // UPDATE CALC RECORD
        // -----------------------------------------------------------------------
        [EffectMethod]
        public async Task HandleUpdateCalcRecord(
            UpdateCalcRecordAction action,
            IDispatcher dispatcher)
        {
            // Unlike create, update sends the CalcRecordId of the record being edited and its
            // Fields.
            var request = new UpdateAggregateCalcRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordHash = action.RecordHash,
                CalcRecordId = action.CalcRecordId,
                Description = action.Description,
                Condition = action.Condition,
                Fields = action.Fields,
            };
            await PostAsync(UPDATE_CALC_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        // -----------------------------------------------------------------------
        // DELETE CALC RECORD
        // -----------------------------------------------------------------------
        [EffectMethod]
        public async Task HandleDeleteCalcRecord(
            DeleteCalcRecordAction action,
            IDispatcher dispatcher)
        {
            // Delete identifies the record only by TransformHash, RecordHash and CalcRecordId.
            var request = new DeleteAggregateCalcRecordRequest
            {
                TransformHash = action.TransformHash,
                RecordHash = action.RecordHash,
                CalcRecordId = action.CalcRecordId,
            };
            await PostAsync(DELETE_CALC_RECORD_URL, request, action.TransformHash, dispatcher);
        }

        // -----------------------------------------------------------------------
        // SET DELETE DETAILS
        // -----------------------------------------------------------------------
        [EffectMethod]
        public async Task HandleSetDeleteDetails(
            SetDeleteDetailsAction action,
            IDispatcher dispatcher)
        {
            var request = new SetAggregateDeleteDetailsRequest
            {
                TransformHash = action.TransformHash,
                RecordHash = action.RecordHash,
                DeleteChildRecords = action.DeleteChildRecords,
            };
            await PostAsync(SET_DELETE_DETAILS_URL, request, action.TransformHash, dispatcher);
        }

        // -----------------------------------------------------------------------
        // LOAD
        // -----------------------------------------------------------------------
        [EffectMethod]
        public async Task HandleLoadAggregate(
            LoadAggregateAction action,
            IDispatcher dispatcher)
        {
            // Handles errors the same way PostAsync does: a failed GET or a JSON error dispatches
            // LoadAggregateFailureAction with the exception message.
            try
            {
                // A null TransformHash is sent as an empty query value. Other values are
                // percent-encoded, so "a b" becomes "a%20b" and "&" becomes "%26", which keeps
                // them from splitting the query string.
                var agg = await CreateClient()
                    .GetFromJsonAsync<AggregateDefinitionDto>($"{GET_AGGREGATE_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}");
                // The success action is keyed by the unescaped action.TransformHash, which may be
                // null, and not by the encoded query value.
                dispatcher.Dispatch(new LoadAggregateSuccessAction(
                    action.TransformHash, agg!));
            }
            catch (Exception ex)
            {
                dispatcher.Dispatch(new LoadAggregateFailureAction(
                    action.TransformHash, ex.Message));
            }
        }
    }
#pragma warning restore CA1720
}
