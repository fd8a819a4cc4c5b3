using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Linq.Expressions;
using Pelrobex.Data.Model.EntityPersistence;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Log.Model.Entities.EventEntries;
using Pelrobex.Utils.DTO;
using JetBrains.Annotations;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

namespace Pelrobex.IManWebUI.Blazor.Data
{
  /// <summary>
  /// Grid data manager for mail-server settings. While an OAuth authorisation is pending, adds and
  /// updates are sent as one add-or-update request carrying the authorisation id instead of the
  /// normal calls.
  /// </summary>
  public class SmtpDataManager : NotifyingDataManager<SmtpEssenceDto>
  {
    public const string ADD_UPDATE_METHOD = "AddOrUpdateWithAuthorisation";

    private readonly OAuthAuthorisationState _authorisationState;

    public SmtpDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher, IOAuthRegistrationHandler registrationHandler)
      : base("Smtp", httpClientFactory, dispatcher, SetupEntity.Smtp)
    {
      _authorisationState = registrationHandler.OAuthAuthorisationState;
    }

    #region Inherited Functions

    public override async Task<object> Add(DataManager dataManager, object record, [CanBeNull] string additionalParam)
    {
      // With no pending authorisation the base add is used unchanged.
      return _authorisationState.HasState
        ? await PostForAuthorisation(dataManager, record)
        : await base.Add(dataManager, record, additionalParam);
    }

    public override async Task<object> Update(DataManager dataManager, [CanBeNull] object record,
      [CanBeNull] string primaryColumnName, [CanBeNull] string additionalParam)
    {
      // An update during a pending authorisation is also posted as an add-or-update of the record.
      return _authorisationState.HasState
        ? await PostForAuthorisation(dataManager, record)
        : await base.Update(dataManager, record, primaryColumnName, additionalParam);
    }

    #endregion

    /// <summary>
    /// Add the entry as specified.
    /// </summary>
    protected override async Task<object> PostForAuthorisation(DataManager dataManager, object record)
    {
      // Throws if the record is not an SmtpEssenceDto.
      var requestModel = new SmtpAddUpdateWithAuthRequest((SmtpEssenceDto)record, _authorisationState.AuthorisationId);
      SmtpEssenceDto savedRecord = await Post<SmtpAddUpdateWithAuthRequest, SmtpEssenceDto>(dataManager, ADD_UPDATE_METHOD, requestModel);
      // Null is passed because the change is not tied to a single key.
      NotifyChanged(null);
      return savedRecord;
    }

  }
}
