using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using System.Threading.Tasks;
using Pelrobex.Data.Model.EntityPersistence;
using Pelrobex.Data.Model.SystemConnector;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.Utils.DTO;
using JetBrains.Annotations;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;

namespace Pelrobex.IManWebUI.Blazor.Data
{
  /// <summary>
  /// Grid data manager for system connectors. While an OAuth authorisation is pending, adds are
  /// sent as one add-or-update request carrying the authorisation id.
  /// </summary>
  public class SystemConnectorDataManager : NotifyingDataManager<SystemConnectorDTO>
  {
    public const string ADD_UPDATE_METHOD = "AddOrUpdateWithAuthorisation";

    private OAuthAuthorisationState _authorisationState;

    public SystemConnectorDataManager(IHttpClientFactory httpClientFactory, IDispatcher dispatcher, IOAuthRegistrationHandler registrationHandler)
      : base("SystemConnection", httpClientFactory, dispatcher, SetupEntity.SystemConnector)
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

    public override async Task<object> Remove(DataManager dataManager, [CanBeNull] object record,
        string primaryColumnName, [CanBeNull] string additionalParam)
    {
      // A remove is always sent as a delete, whether or not an authorisation is pending.
      return await base.Remove(dataManager, record, primaryColumnName, additionalParam);
    }

    #endregion
    
    /// <summary>
    /// Add the System Connector specified.
    /// </summary>
    protected override async Task<object> PostForAuthorisation(DataManager dataManager, object record)
    {
      // Throws if the record is not a SystemConnectorDTO.
      SystemConnectorDTO connector = (SystemConnectorDTO)record;
      SystemConnectorAddUpdateWithAuthRequest requestModel = new(connector, _authorisationState.AuthorisationId);
      SystemConnectorDTO systemConnector = await Post<SystemConnectorAddUpdateWithAuthRequest, SystemConnectorDTO>(dataManager, ADD_UPDATE_METHOD, requestModel);
      // Listeners are told which system changed, using the id from the submitted record rather
      // than the saved one.
      NotifyChanged(connector.SystemId);
      return systemConnector;
    }

  }
}
