/*
 * Wraps the user-management endpoints under "manage/users", using paths relative to the injected
 * HttpClient's base address. Reads deserialize JSON directly with GetFromJsonAsync, which throws
 * on a non-success status. Writes pass the raw response to OperationResult.FromResponseAsync. No
 * state other than the client is shared between calls.
 */
using Microsoft.AspNetCore.WebUtilities;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.Data.Models.Request;
using Pelrobex.Authorization.Data.Models.ViewModels;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Services
{
    public class UsersService : IUsersService
    {
        private readonly HttpClient httpClient;

        public UsersService(HttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<PagedList<UserDetailsViewModel>> GetUsers(GetUsersRequest request)
        {
            var queryParameters = new Dictionary<string, string>
            {
                ["currentPage"] = request.CurrentPage.ToString(),
                ["pageSize"] = request.PageSize.ToString()
            };

            // query refers to the same dictionary, not a copy, so the Add below changes
            // queryParameters too.
            var query = queryParameters;

            // A null or empty filter is left out; otherwise it is sent under the key "UsersFilter"
            // from nameof, in PascalCase unlike the other keys.
            if (!string.IsNullOrEmpty(request.UsersFilter))
                query.Add(nameof(request.UsersFilter), request.UsersFilter);

            // AddQueryString URL-encodes keys and values, e.g. page 2 with size 10 gives
            // "manage/users?currentPage=2&pageSize=10".
            var url = QueryHelpers.AddQueryString("manage/users", query);

            return await httpClient.GetFromJsonAsync<PagedList<UserDetailsViewModel>>(url);
        }

        public async Task<OperationResult> RegisterUser(RegisterViewModel registerViewModel)
        {
            var response = await httpClient.PostAsJsonAsync("manage/users", registerViewModel);
            return await OperationResult.FromResponseAsync(response);
        }

        public async Task<UserDetailsViewModel> GetUser(string userName)
        {
            // userName goes into the path without escaping.
            return await httpClient.GetFromJsonAsync<UserDetailsViewModel>($"manage/users/name/{userName}");
        }

        public async Task<UserDetailsViewModel> GetUserById(String userId)
        {
            return await httpClient.GetFromJsonAsync<UserDetailsViewModel>($"manage/users/id/{userId}");
        }

        public async Task<OperationResult> UpDateUser(UserDetailsViewModel userDetails)
        {
            // The update is addressed by Id, whereas delete addresses the user by UserName.
            var response = await httpClient.PostAsJsonAsync($"manage/users/{userDetails.Id}", userDetails);

            return await OperationResult.FromResponseAsync(response);
        }

        public async Task<OperationResult> DeleteUser(UserDetailsViewModel userDetails)
        {
            var response = await httpClient.DeleteAsync($"manage/users/{userDetails.UserName}");

            return await OperationResult.FromResponseAsync(response);
        }

        public async Task<OperationResult> LockUser(UserDetailsViewModel userDetails)
        {
            // Lock and unlock send no body; the action and the user Id are carried entirely in the
            // path.
            var response = await httpClient.PostAsync("manage/users/lock/" + userDetails.Id, null);

            return await OperationResult.FromResponseAsync(response);
        }

        public async Task<OperationResult> UnlockUser(UserDetailsViewModel userDetails)
        {
            var response = await httpClient.PostAsync("manage/users/unlock/" + userDetails.Id, null);

            return await OperationResult.FromResponseAsync(response);
        }
    }
}
