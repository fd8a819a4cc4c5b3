/*
 * Edit form for a basic-auth record that debounces both test-URL typing and header edits. Each
 * change cancels the previous token source and starts a new 500 ms delay. Only a delay left
 * uncancelled for its full span runs UpdateParameters, which copies the last typed URL onto the
 * DTO, validates it and re-renders. ValidateAdminUrl hands a DTO to the injected processor under a
 * fixed check name.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;
using System.Threading;
using System.Collections.Generic;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Utils.ResilientHttp;
using Pelrobex.IManWebUI.Blazor.Components.HttpRequestMetrialisation;
using System.Net.Http;
using System;


namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	public partial class BasicAuthorisationEditForm : ComponentBase
	{
		private const string REVEAL_AREA        = "BasicAuth";
		private const string HEADERS_FIELD      = "Headers";
		private string _testUrlInput;
		private string _testUrlWarning;
		/// <summary>
		/// Replaced on every input; cancelling the old one stops the pending delay and its
		/// continuation, so only the latest change is applied.
		/// </summary>
		private CancellationTokenSource _cancellation = new CancellationTokenSource();

		public HttpHeadersControl HttpHeadersControl { get; set; }
		[Parameter] public BasicAuthDto BasicAuthorization { get; set; }
		[Inject] protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }

		protected HttpHeaderList HttpHeaderList { get; set; }

		protected HttpHeaderConfiguration HeaderConfiguration { get; } = new() { RevealArea = REVEAL_AREA, DictionaryField = HEADERS_FIELD, ShowRevealAll = true };

		public MaterialisedRequest RequestMaterialisation { get; }
		private IReadOnlyDictionary<string, string> _revealedHeaders;
		

		private async Task HandleArgsChange(InputEventArgs args) 
		{
			// Typing "a", "ab", "abc" within 500 ms stores each value, but only the delay started
			// by "abc" reaches UpdateParameters.
			_testUrlInput = args.Value;
			_cancellation.Cancel();
			_cancellation = new CancellationTokenSource();
			await Task.Delay(500, _cancellation.Token)
				.ContinueWith(UpdateParameters, _cancellation.Token);
		}

		private async Task HandleHttpHeadersChange(ValueChangeEventArgs<Dictionary<string, string>> inputargs)
		{
			// Headers are written to the DTO at once; only the URL update and validation wait for
			// the debounce.
			BasicAuthorization.Headers = (Dictionary<string, string>)HttpHeaderList;
			_cancellation.Cancel();
			_cancellation = new CancellationTokenSource();
			await Task.Delay(500, _cancellation.Token)
				.ContinueWith(UpdateParameters, _cancellation.Token);
		}

		private Task UpdateParameters(Task obj)
		{
			// Any exception from the update, validation or re-render is caught and discarded.
			try
			{	
				BasicAuthorization.TestUrl = _testUrlInput;

				ValidateTestUrl();

				StateHasChanged();
			}
			catch (Exception)
			{
			}

			// Returns the finished delay task it was given, not a new one.
			return obj;
		}

		private async Task ValidateAdminUrl(BasicAuthDto basicAuth) 
		{
			await EntityCheckRequestProcessor.Process(basicAuth, "HttpBasicAuthCheck");
		}
	}
}
