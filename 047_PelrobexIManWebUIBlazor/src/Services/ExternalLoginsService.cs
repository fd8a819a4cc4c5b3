/*
 * Lists the current user's external logins and removes one through the relative
 * "api/externallogins" route on the injected HttpClient. No exceptions are caught here, so HTTP
 * and JSON errors reach the caller.
 */
using Pelrobex.Authorization.Data.Models;
using System;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services
{
	public class ExternalLoginsService : IExternalLoginsService
	{
		private readonly System.Net.Http.HttpClient httpClient;

		public ExternalLoginsService (System.Net.Http.HttpClient httpClient)
		{
			this.httpClient = httpClient;
		}

		public async Task<IEnumerable<UserLoginInfo>> GetExternalLoginsAsync ()
		{
			// A non-success status throws, and a JSON "null" body returns null.
			return await httpClient.GetFromJsonAsync<IEnumerable<UserLoginInfo>>("api/externallogins");
		}

		public async Task<OperationResult> RemoveExternalLoginAsync (UserLoginInfo userLoginInfo)
		{
			// userLoginInfo must be non-null, and its provider and key are placed into the path
			// unescaped.
			var response = await httpClient.DeleteAsync($"api/externallogins/{userLoginInfo.LoginProvider}/{userLoginInfo.ProviderKey}");
			return await OperationResult.FromResponseAsync(response);
		}
	}
}
