/*
 * Sends Pop inserts and updates to an authorisation-aware endpoint whenever the OAuth registration
 * handler's state reports HasState, and otherwise hands them to the base notifying data manager.
 * InsertAsync and UpdateAsync each check that state on every call, so the path is chosen per save,
 * not at construction. The authorised path wraps the record with the authorisation id, posts it,
 * and raises the change notification itself.
 */
using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System;
using System.Threading.Tasks;

using System.Net.Http;
using System.Net.Http.Json;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using System.Text.Json;
using Pelrobex.IManWebUI.Blazor.Model;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Pop;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

namespace Pelrobex.IManWebUI.Blazor.Data
{
    public class PopDataManager : NotifyingDataManager<PopEssenceDto>
    {
        public const string ADD_UPDATE_METHOD = "AddOrUpdateWithAuthorisation";

        /// <summary>
        /// Taken from the registration handler once, in the constructor, and read on every insert
        /// and update to choose the save path and supply AuthorisationId.
        /// </summary>
        private readonly OAuthAuthorisationState _authorisationState;

        public PopDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher, IOAuthRegistrationHandler registrationHandler)
          : base("Pop", httpClientFactory, dispatcher, SetupEntity.Pop)
        {
          _authorisationState = registrationHandler.OAuthAuthorisationState;
        }

        public async override Task<object> InsertAsync(DataManager dataManager, object record, string additionalParam)
        {
            if (_authorisationState.HasState)
                return await PostForAuthorisation(dataManager, record);
            else
                return await base.InsertAsync(dataManager, record, additionalParam);
        }

        public async override Task<object> UpdateAsync(DataManager dataManager, object record, string primaryColumnName, string additionalParam)
        {
            if (_authorisationState.HasState)
                return await PostForAuthorisation(dataManager, record);
            else
                return await base.UpdateAsync(dataManager, record, primaryColumnName, additionalParam);
        }

        private async Task<object> PostForAuthorisation(DataManager dataManager, object record)
        {
            // The record is cast to PopEssenceDto, so a record of any other type fails here with
            // an InvalidCastException before anything is posted.
            PopAddUpdateWithAuthRequest request = new((PopEssenceDto)record, _authorisationState.AuthorisationId);

            // Both inserts and updates use the same AddOrUpdateWithAuthorisation method, so the
            // server, not this class, decides which one applies.
            PopEssenceDto addedOrUpdated = await Post<PopAddUpdateWithAuthRequest, PopEssenceDto>(dataManager, ADD_UPDATE_METHOD, request);

            // Reached only after the post returns, so listeners are not told of a change when Post
            // throws.
            NotifyChanged();

            return addedOrUpdated;

        }
    }
}
