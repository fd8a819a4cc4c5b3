/*
 * Data manager for OAuth settings that saves through a combined add-or-update request carrying the
 * authorisation id held in the registration handler's state. Updates always take that route, and
 * inserts take it only when that state reports HasState; otherwise they fall through to the
 * inherited insert. Both Insert overloads make the same check, so either grid entry point behaves
 * alike.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Pelrobex.Data.Model.OAuth;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Syncfusion.Blazor;

namespace Pelrobex.IManWebUI.Blazor.Data;

public class OAuthDataManager : EntityPersistenceDataManager<OAuthViewModelDto>
{
	public const string ADD_UPDATE_METHOD = "AddOrUpdateWithAuthorisation";

	/// <summary>
	/// Taken from the handler at construction; HasState and AuthorisationId are read at each save,
	/// not copied here.
	/// </summary>
	private readonly OAuthAuthorisationState _authorisationState;

	public OAuthDataManager(IHttpClientFactory httpClientFactory, IOAuthRegistrationHandler registrationHandler)
	    : base("OAuth", httpClientFactory)
	{
	    _authorisationState = registrationHandler.OAuthAuthorisationState;
	}

	public override async Task<object> Insert(DataManager dataManager, object record, string additionalParam)
	{
		if (_authorisationState.HasState)
		{
			return await PostForAuthorisation(dataManager, record);
		}

		return await base.Insert(dataManager, record, additionalParam);
	}

	public override async Task<object> Update(DataManager dataManager, object record, string additionalParam)
	{
		// The cast throws if the record is not an OAuthViewModelDto, and whatever AuthorisationId
		// holds at this moment is sent along.
		var request = new OAuthAddUpdateWithAuthRequest(
			(OAuthViewModelDto)record,
			_authorisationState.AuthorisationId);

		var response = await Post<OAuthAddUpdateWithAuthRequest, OAuthViewModelDto>(
			dataManager,
			ADD_UPDATE_METHOD,
			request);

		return response;
	}

	/// <summary>
	/// A pending authorisation is saved through the add-or-update request that carries its id.
	/// </summary>
	protected override Task<object> PostForAuthorisation(DataManager dataManager, object record)
	{
		// Passes null for additionalParam, which Update does not use.
		return Update(dataManager, record, null);
	}

	/// <summary>
	/// Same check as the three-argument overload; primaryColumnName only reaches the base insert.
	/// </summary>
	public override async Task<object> Insert(DataManager dataManager, object record, string primaryColumnName, string additionalParam)
	{
		if (_authorisationState.HasState)
		{
			return await PostForAuthorisation(dataManager, record);
		}

		return await base.Insert(dataManager, record, primaryColumnName, additionalParam);
	}
}
