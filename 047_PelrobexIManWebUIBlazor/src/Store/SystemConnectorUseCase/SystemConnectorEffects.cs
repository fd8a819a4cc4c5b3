/*
 * Fluxor effects that turn system-connector actions into HTTP calls on the "authorizedClient"
 * named client and answer with result actions. Reads of the setup and the systems list use GET,
 * with the transform hash URL-escaped into the query string. Every write goes through PostSetup,
 * which posts a JSON request, dispatches either SystemConnectorSetupSavedAction with the returned
 * setup or SystemConnectorSaveFailureAction, and returns whether it succeeded. The import, system
 * and view handlers use that flag to dispatch LoadFieldMapAction only after a successful save. A
 * fresh client is taken from the factory on each call.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.SystemConnectorUseCase
{
	public partial class SystemConnectorEffects
	{
		private const String GET_SETUP_URL = "integration/systemconnector/setup";
		private const String GET_SYSTEMS_URL = "integration/systemconnector/systems";
		private const String SET_SYSTEM_URL = "integration/systemconnector/setsystem";
		private const String SET_IMPORT_URL = "integration/systemconnector/setimport";
		private const String UPDATE_OPERATION_URL = "integration/systemconnector/updateoperation";
		private const String SET_VIEW_URL = "integration/systemconnector/viewid";
		private const String REFRESH_METADATA_URL = "integration/systemconnector/refreshmetadata";

		private readonly IHttpClientFactory _httpClientFactory;

		public SystemConnectorEffects(IHttpClientFactory httpClientFactory)
		{
		    _httpClientFactory = httpClientFactory;
		}

		/// <summary>The design service is called through the proxy with the signed-in session.</summary>
		private HttpClient CreateClient() => _httpClientFactory.CreateClient("authorizedClient");

		[EffectMethod]
		public async Task HandleLoadSetupAction(LoadSystemConnectorSetupAction action, IDispatcher dispatcher)
		{
			try
			{
				var client = CreateClient();
				// A null hash is replaced by an empty value, because EscapeDataString throws on
				// null. For example, hash "a b" is sent as transformHash=a%20b.
				var url = $"{GET_SETUP_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}";
				var setup = await client.GetFromJsonAsync<SystemConnectorSetupDto>(url);
				dispatcher.Dispatch(new LoadSystemConnectorSetupSuccessAction(action.TransformHash, setup));
			}
			catch (Exception ex)
			{
				// A network error, a non-success status raised by GetFromJsonAsync, or unreadable
				// JSON all end up here and are reported with the exception message instead of
				// escaping the effect.
				dispatcher.Dispatch(new LoadSystemConnectorSetupFailureAction(action.TransformHash, ex.Message));
			}
		}

		/// <summary>
		/// This handler goes through PostSetup, so it ends in the same saved or save-failure action
		/// as the other writes. The returned success flag is not used.
		/// </summary>
		[EffectMethod]
		public Task HandleRefreshMetaDataAction(RefreshSystemConnectorMetaDataAction action, IDispatcher dispatcher)
			=> PostSetup(action.TransformHash, REFRESH_METADATA_URL,
				new RefreshSystemConnectorMetaDataRequest { TransformHash = action.TransformHash }, dispatcher);

		[EffectMethod]
		public async Task HandleRefreshSystemsAction(RefreshSystemConnectorSystemsAction action, IDispatcher dispatcher)
		{
			try
			{
				var client = CreateClient();
				var url = $"{GET_SYSTEMS_URL}?transformHash={Uri.EscapeDataString(action.TransformHash ?? string.Empty)}";
				var systems = await client.GetFromJsonAsync<List<SystemConnectorOptionDto>>(url);
				// A JSON-null body gives a null list, which is replaced by an empty list so the
				// refreshed action never carries null.
				dispatcher.Dispatch(new SystemConnectorSystemsRefreshedAction(action.TransformHash, systems ?? new List<SystemConnectorOptionDto>()));
			}
			catch (Exception)
			{
			}
		}

		[EffectMethod]
		public async Task HandleSetImportAction(SetSystemConnectorImportAction action, IDispatcher dispatcher)
		{
			var ok = await PostSetup(action.TransformHash, SET_IMPORT_URL,
				new SetSystemConnectorImportRequest { TransformHash = action.TransformHash, ImportId = action.ImportId }, dispatcher);
			// The field map is reloaded only after the import change was saved. When PostSetup
			// returns false, only its failure action is dispatched.
			if (ok)
				dispatcher.Dispatch(new LoadFieldMapAction(action.TransformHash));
		}

		[EffectMethod]
		public async Task HandleSetSystemAction(SetSystemConnectorSystemAction action, IDispatcher dispatcher)
		{
			var ok = await PostSetup(action.TransformHash, SET_SYSTEM_URL,
				new SetSystemConnectorSystemRequest { TransformHash = action.TransformHash, SystemId = action.SystemId }, dispatcher);
			// As with the import, the field map reload follows only a successful system change.
			if (ok)
				dispatcher.Dispatch(new LoadFieldMapAction(action.TransformHash));
		}

		[EffectMethod]
		public async Task HandleSetViewAction(SetSystemConnectorViewAction action, IDispatcher dispatcher)
		{
			var ok = await PostSetup(action.TransformHash, SET_VIEW_URL,
				new SetSystemConnectorViewRequest
				{
					TransformHash = action.TransformHash,
					RecordHash = action.RecordHash,
					ViewId = action.ViewId
				}, dispatcher);
			// The field map is reloaded by transform hash alone, even though the view change also
			// names a record hash.
			if (ok)
				dispatcher.Dispatch(new LoadFieldMapAction(action.TransformHash));
		}

		/// <summary>
		/// As with the metadata refresh, the success flag is discarded, so nothing follows beyond
		/// the saved or failure action.
		/// </summary>
		[EffectMethod]
		public Task HandleUpdateOperationAction(UpdateSystemConnectorOperationAction action, IDispatcher dispatcher)
			=> PostSetup(action.TransformHash, UPDATE_OPERATION_URL,
				new UpdateSystemConnectorOperationRequest
				{
					TransformHash = action.TransformHash,
					UpdateOperation = action.UpdateOperation
				}, dispatcher);

		/// <summary>
		/// Shared write path. It posts the request as JSON. On a non-success status it reads the
		/// body as error text and falls back to the reason phrase when the body is empty; for
		/// example, a 500 with an empty body reports "Internal Server Error". On success it reads
		/// the updated setup from the body. It returns true only after the saved action has been
		/// dispatched.
		/// </summary>
		private async Task<bool> PostSetup<TRequest>(string transformHash, string url, TRequest request,
			IDispatcher dispatcher)
		{
			try
			{
				var client = CreateClient();
				var response = await client.PostAsJsonAsync(url, request);
				if (!response.IsSuccessStatusCode)
				{
					var err = await response.Content.ReadAsStringAsync();
					dispatcher.Dispatch(new SystemConnectorSaveFailureAction(transformHash,
						string.IsNullOrEmpty(err) ? response.ReasonPhrase : err));
					return false;
				}

				// The success body is read as the full setup after the change. A JSON-null body
				// yields a null setup in the saved action.
				var setup = await response.Content.ReadFromJsonAsync<SystemConnectorSetupDto>();
				dispatcher.Dispatch(new SystemConnectorSetupSavedAction(transformHash, setup));
				return true;
			}
			catch (Exception ex)
			{
				// Exceptions from sending the request, or from reading or parsing either body,
				// become a save-failure action carrying the exception message, and the method
				// returns false.
				dispatcher.Dispatch(new SystemConnectorSaveFailureAction(transformHash, ex.Message));
				return false;
			}
		}
	}
}
