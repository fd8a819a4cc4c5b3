using Fluxor;
using Pelrobex.IManWebUI.Blazor.Store.SetupEntityUseCase;
using Syncfusion.Blazor;

namespace Pelrobex.IManWebUI.Blazor.Data;

/// <summary>
/// A data manager for entity persistence that broadcasts a global entity-changed
/// notification whenever a setup entity is inserted, updated or removed.
///
/// CRUD operations themselves are inherited unchanged from
/// <see cref="EntityPersistenceDataManager{TRequest}"/>; concrete managers only
/// need to supply the entity key and the controller path.
/// </summary>
public abstract class NotifyingDataManager<TRequest>(
    string controllerPath,
    IHttpClientFactory httpClientFactory,
    IDispatcher dispatcher,
    SetupEntity entity)
    : EntityPersistenceDataManager<TRequest>(controllerPath, httpClientFactory)
{
    /// <summary>
    /// Changes are only broadcast after the base operation completes, so a failed insert, update or
    /// remove sends no notification.
    /// </summary>
    private readonly IDispatcher _dispatcher = dispatcher;

    /// <summary>
    /// The global setup entity associated with this manager. Used to notify
    /// all interested components when an entity has been modified.
    /// </summary>
    private readonly SetupEntity _entity = entity;

    public override async Task<object> InsertAsync(DataManager dataManager, object record, string additionalParam)
    {
        var result = await base.InsertAsync(dataManager, record, additionalParam);
        // The id comes from IdOf, which is null unless a subclass overrides it, so listeners may
        // get a notification with no id.
        NotifyChanged(IdOf(record));
        return result;
    }

    public override async Task<object> UpdateAsync(DataManager dataManager, object record, string primaryColumnName, string additionalParam)
    {
        var result = await base.UpdateAsync(dataManager, record, primaryColumnName, additionalParam);
        NotifyChanged(IdOf(record));
        return result;
    }

    public override async Task<object> RemoveAsync(DataManager dataManager, object primaryColumnValue, string primaryColumnName, string additionalParam)
    {
        var result = await base.RemoveAsync(dataManager, primaryColumnValue, primaryColumnName, additionalParam);
        // Only string keys carry through; a numeric or other key type becomes a null id.
        NotifyChanged(primaryColumnValue as string);
        return result;
    }

    /// <summary>
    /// Extracts the identifier of a persisted record. The default implementation
    /// returns no identifier; managers whose records carry an id should override this.
    /// </summary>
    protected virtual string? IdOf(object record) => null;

    /// <summary>
    /// Dispatches a global notification that this entity has been inserted,
    /// updated or removed.
    /// </summary>
    protected void NotifyChanged(string? entityId = null)
        => _dispatcher.Dispatch(new SetupEntityChangedAction(_entity, entityId));
}
