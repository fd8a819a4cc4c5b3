/*
 * Wraps an NHibernate session so that lookups, queries and writes are scoped to the tenant given
 * by ITenantInfo. The generic Retrieve overloads go through GetObjectWithTenantId. That method
 * finds an entity's key properties by reflection, caches them by type name, and then either loads
 * by a composite key that carries the tenant id or runs a LINQ query that adds a TenantId
 * condition. Query, QueryOver, CreateCriteria, RetrieveByCreateCriteria and RetrieveAll each add a
 * tenant restriction, and RetrieveAll skips it for the SYSOPT type name. Most write operations
 * pass NHibernate failures through NHibernateExceptionTranslator. CreateTransaction starts a
 * transaction on the same session the other methods use.
 */
using System.Data;
using System.Linq.Expressions;
using NHibernate;
using Restrictions = NHibernate.Criterion.Restrictions;
using NHibernate.Linq;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;

using System.Reflection;

namespace Pelrobex.Data.Repository;

public class HibernateRepository
{
    private readonly ISession _session;
    private readonly ITenantInfo _tenantInfo;
    /// <summary>
    /// Holds the key properties of each entity type, keyed by the type's short Name, so later
    /// lookups of that type reuse them instead of reflecting again.
    /// </summary>
    private readonly NHibernateQueryModelCache _nHibernateQueryModelCache;

    public HibernateRepository(ISession session, ITenantInfo tenantInfo, NHibernateQueryModelCache nHibernateQueryModelCache)
    {
        _session = session;
        _tenantInfo = tenantInfo;
        _nHibernateQueryModelCache = nHibernateQueryModelCache;
    }

    /// <summary>
    /// Untyped lookup by entity name that applies no tenant check, so it returns whatever the
    /// session loads for that id. On a miss with throwNoRetrieve set, a caller message is formatted
    /// with exceptionParams; otherwise the resource message gets the entity name and id. Without
    /// the flag the result is null.
    /// </summary>
    public async Task<object?> Retrieve(string entityTypeName, object entityId, bool throwNoRetrieve = false,
        string? noRetrieveExceptionMsg = null,
        params object[] exceptionParams)
    {
        var retrievedObj = await _session.GetAsync(entityTypeName, entityId);
        if (retrievedObj != null)
        {
            return retrievedObj;
        }

        if (throwNoRetrieve)
        {
            if (string.IsNullOrEmpty(noRetrieveExceptionMsg))
            {
                noRetrieveExceptionMsg = string.Format(RepositoryRsrc.NO_MATCHING_EXCEPTION, entityTypeName, entityId);
            }
            else
            {
                noRetrieveExceptionMsg = string.Format(noRetrieveExceptionMsg, exceptionParams);
            }
            throw new NoMatchingEntityException(noRetrieveExceptionMsg);
        }

        return null;
    }

    public async Task<T?> Retrieve<T>(object entityId, LockMode lockMode,
        bool throwNoRetrieve = false, string? noRetrieveExceptionMsg = null, params object[] exceptionParams)
    {
        // A zero tenant id is rejected before any query is run, and the SYSOPT type is not exempt
        // in this overload.
        if (_tenantInfo.Id == 0)
        {
            throw new NoMatchingEntityException("Tenant Id is not set to the entity");
        }

        // The lock mode is applied either inside the composite-key Get or by a refresh after the
        // LINQ query, depending on the key layout.
        var retrievedObj = await GetObjectWithTenantId<T>(entityId, lockMode);

        if (retrievedObj != null)
        {
            return retrievedObj;
        }

        if (throwNoRetrieve)
        {
            if (string.IsNullOrEmpty(noRetrieveExceptionMsg))
            {
                noRetrieveExceptionMsg = string.Format(RepositoryRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId);
            }
            else
            {
                noRetrieveExceptionMsg = string.Format(noRetrieveExceptionMsg, exceptionParams);
            }
            throw new NoMatchingEntityException(noRetrieveExceptionMsg);
        }

        return default;
    }

    public async Task<T?> Retrieve<T>(object entityId, bool throwNoRetrieve = false, string? noRetrieveExceptionMsg = null, params object[] exceptionParams)
    {
        var entityType = typeof(T);

        // The SYSOPT type is the only one allowed with a zero tenant, and the else branch below
        // loads it plainly by id with no tenant scoping.
        if (_tenantInfo.Id == 0 && entityType.Name != RepositoryRsrc.SYSOPT_TYPENAME) //ignore sysopt for now
        {
            throw new IllegalAccessException("Tenant Id is not set to the entity");
        }

        T? retrievedObj;

        if (entityType.Name != RepositoryRsrc.SYSOPT_TYPENAME)
        {
            retrievedObj = await GetObjectWithTenantId<T>(entityId);
        }
        else
        {
            retrievedObj = await _session.GetAsync<T>(entityId);
        }

        if (retrievedObj != null)
        {
            return retrievedObj;
        }

        if (throwNoRetrieve)
        {
            if (string.IsNullOrEmpty(noRetrieveExceptionMsg))
            {
                noRetrieveExceptionMsg = string.Format(RepositoryRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId);
            }
            else
            {
                noRetrieveExceptionMsg = string.Format(noRetrieveExceptionMsg, exceptionParams);
            }
            throw new NoMatchingEntityException(noRetrieveExceptionMsg);
        }

        return default;
    }

    /// <summary>
    /// Retrieve data by create "criteria".
    /// </summary>
    /// <param name="criteria">Based on the criteria query.</param>
    /// <typeparam name="T"> type of return result.</typeparam>
    /// <returns>list of type T.</returns>
    public async Task<IList<T>> RetrieveByCreateCriteria<T>(ICriteria criteria)
    {
        // The restriction is added to the caller's criteria object itself, so it stays on that
        // object after this call.
        criteria.Add(Restrictions.Eq("TenantId", _tenantInfo.Id));
        return await criteria.ListAsync<T>();
    }

    public async Task<IList<T>> RetrieveAll<T>()
    {
        var entityType = typeof(T);

        ICriteria criteria = _session.CreateCriteria(typeof(T));
        // For example, with tenant 7 every type other than SYSOPT returns only rows whose TenantId
        // is 7, while SYSOPT returns all rows.
        if (entityType.Name != RepositoryRsrc.SYSOPT_TYPENAME)
        {
            criteria.Add(Restrictions.Eq("TenantId", _tenantInfo.Id));
        }

        return await criteria.ListAsync<T>();
    }

    public IQueryable<T> Query<T>() where T : DomainObject
    {
        //Check if the query is IntegrationSecurity
        if (typeof(T) == typeof(Integration.IntegrationSecurity)) //IntegrationSecurity doesn't inherit from a domain object
        {
            // IntegrationSecurity is scoped through the TenantId of its linked
            // IntegrationInstance. The as-cast back to IQueryable<T> holds because T is exactly
            // that type in this branch.
            return _session.Query<Integration.IntegrationSecurity>()
                .Where(a => a.IntegrationInstance!.TenantId == _tenantInfo.Id).AsQueryable() as IQueryable<T>;
        }
        return _session.Query<T>().Where(a => a.TenantId == _tenantInfo.Id);
    }

    public IQueryOver<T, T> QueryOver<T>() where T : DomainObject
    {
        return _session.QueryOver<T>().Where(x => x.TenantId == _tenantInfo.Id); //all QueryOver should have TenantId restriction - we should not use QueryOver directly
    }

    public ICriteria CreateCriteria<T>()
    {
        return _session.CreateCriteria(typeof(T)).Add(Restrictions.Eq("TenantId", _tenantInfo.Id)); //all criteria should have TenantId restriction - we should not use CreateCriteria directly
    }

    #region Data Update Operations

    public virtual async Task RefreshObject<T>(T obj) where T : DomainObject
    {
        try
        {
            await _session.RefreshAsync(obj);
        }
        catch (StaleObjectStateException Ex)
        {
            // Reloads the entity before rethrowing so the caller holds current state when it sees
            // the conflict; a second conflict during this refresh propagates to the caller.
            await _session.RefreshAsync(obj);
            throw new StaleObjectStateException(Ex.EntityName, Ex.Identifier);
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    /// <summary>
    /// Unlike the single-argument overload, this one translates no exceptions and has no
    /// stale-state handling.
    /// </summary>
    public virtual async Task RefreshObject<T>(T obj, LockMode lockMode) where T : DomainObject
    {
        await _session.RefreshAsync(obj, lockMode);
    }

    public virtual async Task Evict<T>(T obj) where T : DomainObject
    {
        await _session.EvictAsync(obj);
    }

    public virtual async Task Flush()
    {
        try
        {
            await _session.FlushAsync();
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    public virtual async Task Delete<T>(T obj) where T : DomainObject
    {
        try
        {
            await _session.DeleteAsync(obj);
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    /// <summary>
    /// The result of MergeAsync is discarded, so a detached obj passed in stays detached and only
    /// its state is copied into the session.
    /// </summary>
    public virtual async Task Merge<T>(T obj) where T : DomainObject
    {
        try
        {
            await _session.MergeAsync(obj);
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    public virtual async Task Insert<T>(T obj) where T : DomainObject
    {
        try
        {
            var entityType = typeof(T);
            // The tenant is filled in only when the object has none and a tenant is known, and
            // SYSOPT objects keep whatever they carry. For example, obj.TenantId 0 with tenant 7
            // becomes 7, while obj.TenantId 3 stays 3.
            if (obj.TenantId == 0 && _tenantInfo.Id != 0 && entityType.Name != RepositoryRsrc.SYSOPT_TYPENAME)
            {
                obj.TenantId = _tenantInfo.Id;
            }
            await _session.SaveAsync(obj);
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    public virtual void UpdateSync<T>(T obj) where T : DomainObject
    {
        // Synchronous counterpart of Update, without stale-state handling or exception
        // translation.
        _session.SaveOrUpdate(obj);
    }

    public virtual async Task Update<T>(T obj) where T : DomainObject
    {
        try
        {
            await _session.SaveOrUpdateAsync(obj);
        }
        catch (StaleObjectStateException Ex)
        {
            // On a version conflict the object is reloaded through RefreshObject before a new
            // exception with the same entity name and id is thrown, so the caller's instance shows
            // the stored state.
            await RefreshObject(obj);
            throw new StaleObjectStateException(Ex.EntityName, Ex.Identifier);
        }
        catch (Exception e)
        {
            throw NHibernateExceptionTranslator.TranslateException(e);
        }
    }

    #endregion

    #region Stateless Session Operations

    /// <summary>
    /// The caller decides between Commit and Rollback on the returned wrapper, which disposes the
    /// NHibernate transaction when it is disposed.
    /// </summary>
    public virtual HibernateTransaction CreateTransaction(IsolationLevel isolationLevel = IsolationLevel.ReadCommitted)
    {
        var transaction = _session.BeginTransaction(isolationLevel);
        return new HibernateTransaction(transaction);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Decides the lookup path for T from its cached key model. The model is built on first use by
    /// calling the non-public GetTypeSpecificSignatureProperties through reflection, and
    /// TenantIsPartOfKey records whether TenantId is among the key properties.
    /// </summary>
    private async Task<T?> GetObjectWithTenantId<T>(object entityId, LockMode? lockMode = null)
    {
        var entityType = typeof(T);
        // T is created without running any constructor. The instance serves as the receiver for
        // the reflection call and, on the composite-key path, as the identifier object.
        var uninitialisedEntity = (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(entityType);
        var queryModel = _nHibernateQueryModelCache.TryGet(entityType.Name);
        if (queryModel == null)
        {
            var keyProperties = entityType.GetMethod("GetTypeSpecificSignatureProperties", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(uninitialisedEntity, null) as IEnumerable<PropertyInfo>;
            // TenantIsPartOfKey is true only if a key property is named exactly TenantId.
            var bTenantIsPartOfKey = keyProperties.Any(p => p.Name == "TenantId");
            queryModel = new NHibernateQueryModel { KeyProperties = keyProperties, TenantIsPartOfKey = bTenantIsPartOfKey };
            queryModel = _nHibernateQueryModelCache.GetOrAdd(entityType.Name, queryModel);
        }

        // When TenantId is not in the mapped key, a Get by id cannot restrict the tenant, so a
        // LINQ query adds that condition instead.
        if (queryModel.TenantIsPartOfKey == false)
        {
            //can't just use session.get<some object>, this is the case for some Load Targets and this.QueryUsingCompositeKey for now
            var expressionResult = await QueryUsingCompositeExpression<T>(entityId, queryModel);
            if (expressionResult != null && lockMode != null)
            {
                // The LINQ query requests no lock, so a requested lock is taken by refreshing the
                // found entity with lockMode.
                await _session.RefreshAsync(expressionResult, lockMode);
            }
            return expressionResult;
        }

        // The uninitialised entity becomes the identifier, and QueryUsingCompositeKey fills its
        // tenant and key values.
        return await QueryUsingCompositeKey<T>(entityId, lockMode, uninitialisedEntity, queryModel);
    }

    /// <summary>
    /// Fills each key property of the blank entity and passes it to GetAsync as the identifier.
    /// TenantId gets the current tenant, a property whose type name matches the id's type gets the
    /// id itself, a string property gets entityId.ToString(), and any other property is set to
    /// null. For example, keys TenantId (int) and Code (string) with entityId 42 give TenantId
    /// equal to the tenant and Code equal to "42". With a null entityId only TenantId is set.
    /// </summary>
    private async Task<T?> QueryUsingCompositeKey<T>(object entityId, LockMode lockMode, T uninitialisedEntity,
        NHibernateQueryModel queryModel)
    {
        foreach (var property in queryModel.KeyProperties)
        {
            if (property.Name == "TenantId")
            {
                property.SetValue(uninitialisedEntity, _tenantInfo.Id);
            }
            else if (entityId != null)
            {
                // Only short type names are compared, so a property type and id type with the same
                // Name in different namespaces count as a match.
                if (property.PropertyType.Name == entityId.GetType().Name)
                {
                    property.SetValue(uninitialisedEntity, entityId);
                }
                else if (property.PropertyType.Name.ToLower() == "string")
                {
                    property.SetValue(uninitialisedEntity, entityId.ToString());
                }
                else
                {
                    property.SetValue(uninitialisedEntity, null);
                }
            }
        }

        return await _session.GetAsync<T>(uninitialisedEntity, lockMode);
    }

    /// <summary>
    /// Builds one equality filter per key property and adds item.TenantId == tenant, then returns
    /// the first match. For example, keys A and B with entityId {A=1, B=2} produce A == 1, B == 2
    /// and TenantId == tenant.
    /// </summary>
    private async Task<T?> QueryUsingCompositeExpression<T>(object entityId, NHibernateQueryModel queryModel)
    {
        //This is similar to the underlying code with prperty access and reflection in HiberNateKeyManyToOnePartHandler. Here it is performed in reverse as we generate the where clause form a component id.
        //Only single level composite keys or/and composite fields are supported at present. Multi-level nesting of composite keys is not handled as the code is more complex and it requires additional handling in HiberNateKeyManyToOnePartHandler. That is a high risk, so we don't tackle it.
        var parameter = Expression.Parameter(typeof(T), "item");
        IQueryable<T> query = _session.Query<T>();

        // A single key property is compared with entityId directly. With more than one, entityId
        // must be an object that exposes the key values as same-named properties.
        if (queryModel.KeyProperties.Count() == 1)
        {
            var keyProperty = queryModel.KeyProperties.First();
            var keyPropertyInstanceType = typeof(T).GetProperty(keyProperty.Name);
            var left = Expression.Property(parameter, keyProperty.Name);
            // The constant has entityId's runtime type and Expression.Equal needs matching operand
            // types, so an id of another type, such as a long for an int key, makes building the
            // expression throw.
            var right = Expression.Constant(entityId);
            var lxQuery = Expression.Lambda<Func<T, bool>>(Expression.Equal(left, right), parameter);

            query = query.Where(lxQuery);
        }
        else
        {
            foreach (var keyProperty in queryModel.KeyProperties)
            {
                // A key name that entityId lacks as a property gives a null from GetProperty, and
                // the call on it throws a NullReferenceException.
                var keyPropertyValue = entityId.GetType().GetProperty(keyProperty.Name)!.GetValue(entityId);
                var left = Expression.Property(parameter, keyProperty.Name);
                var right = Expression.Constant(keyPropertyValue);
                var lxQuery = Expression.Lambda<Func<T, bool>>(Expression.Equal(left, right), parameter);

                query = query.Where(lxQuery);
            }

        }

        //add tenantid to expression
        var tenantIdLeft = Expression.Property(parameter, "TenantId");
        // The tenant condition is added on both paths, so a key that matches a row in another
        // tenant yields null.
        var tenantIdRight = Expression.Constant(_tenantInfo.Id);
        var expression = Expression.Lambda<Func<T, bool>>(Expression.Equal(tenantIdLeft, tenantIdRight), parameter);

        // Returns null when no row matches both the key and the tenant.
        return await query.Where(expression).FirstOrDefaultAsync();
    }

    #endregion
}
