/*
 * NHibernate event listener that keeps entities within the current tenant. Loaded, updated and
 * deleted entities have their TenantId compared with the context tenant, and a mismatch throws
 * IllegalAccessException. Inserts instead stamp the context tenant onto both the entity and
 * NHibernate's state array. The context tenant comes from the enabled multitenant session filter
 * when present, otherwise from the injected tenant provider. A short list of entity type names is
 * exempt from the check, and every listener method that returns bool returns false, so none of
 * them vetoes the operation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FluentNHibernate.Utils;
using NHibernate.Event;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;

using static Pelrobex.Resources.GlobalResources;

namespace Pelrobex.Data.Repository.OM
{
    [Serializable]
    public class MultitenantAssuranceListener : IPostLoadEventListener, IPreUpdateEventListener, IPreInsertEventListener,
        IPreDeleteEventListener
    {
        private const string TENANT_ID_PROPERTY = "TenantId";
        private const string MULTITENANT_FILTER_NAME = "multitenant";
        private const string TENANT_ID_FILTER_PARAMETER = "TENANTID";
        private readonly ITenantProvider _tenantProvider;

        public MultitenantAssuranceListener(ITenantProvider tenantProvider)
        {
            _tenantProvider = tenantProvider;
        }

        public void OnPostLoad(PostLoadEvent @event)
        {
            var entity = @event.Entity;
            var entityType = entity.GetType();
            // The cast assumes every loaded entity derives from DomainObject; any other entity
            // type fails here with InvalidCastException.
            var entityTenantId = ((DomainObject) entity).TenantId;
            var providerTenantId = ResolveTenantId(@event.Session);

            EnsureTenant(entityType, entityTenantId, providerTenantId);
        }

        public bool OnPreUpdate(PreUpdateEvent @event)
        {
            EnsureTenant(@event);

            return false;
        }

        public bool OnPreInsert(PreInsertEvent @event)
        {
            // Entities whose type name equals the SYSOPT_TYPENAME resource are inserted with
            // whatever TenantId they already carry.
            if (@event.Entity.GetType().Name != RepositoryRsrc.SYSOPT_TYPENAME)
            {
                ((DomainObject) @event.Entity).TenantId = ResolveTenantId(@event.Session);
                // NHibernate writes the insert from the State array rather than from the entity,
                // so the matching slot must be updated too. If the persister maps no TenantId
                // property, the index is -1 and only the entity is changed.
                var tidIndex = Array.IndexOf(@event.Persister.PropertyNames, TENANT_ID_PROPERTY);
                if (tidIndex != -1)
                {
                    @event.State[tidIndex] = ((DomainObject) @event.Entity).TenantId;
                }
            }

            return false;
        }

        public bool OnPreDelete(PreDeleteEvent @event)
        {
            EnsureTenant(@event);

            return false;
        }

        public void OnPreLoad(PreLoadEvent @event)
        {
            var state = @event.State;
            // Overwrites the loaded TenantId value with the context tenant, but only when the
            // persister maps that property.
            var tidIndex = Array.IndexOf(@event.Persister.PropertyNames, TENANT_ID_PROPERTY);

            if (tidIndex != -1)
            {
                state[tidIndex] = ResolveTenantId(@event.Session);
            }
        }

        public Task<bool> OnPreUpdateAsync(PreUpdateEvent @event, CancellationToken cancellationToken)
        {
            EnsureTenant(@event);
            return Task.FromResult(false);
        }

        /// <summary>
        /// Same stamping as OnPreInsert, done synchronously and returned as an already completed
        /// task.
        /// </summary>
        public Task<bool> OnPreInsertAsync(PreInsertEvent @event, CancellationToken cancellationToken)
        {
            if (@event.Entity.GetType().Name != RepositoryRsrc.SYSOPT_TYPENAME)
            {
                ((DomainObject) @event.Entity).TenantId = ResolveTenantId(@event.Session);
                var tidIndex = Array.IndexOf(@event.Persister.PropertyNames, TENANT_ID_PROPERTY);
                if (tidIndex != -1)
                {
                    @event.State[tidIndex] = ((DomainObject) @event.Entity).TenantId;
                }
            }
            return Task.FromResult(false);
        }

        public Task<bool> OnPreDeleteAsync(PreDeleteEvent @event, CancellationToken cancellationToken)
        {
            EnsureTenant(@event);
            return Task.FromResult(false);
        }

        public void EnsureTenant(AbstractPreDatabaseOperationEvent @event)
        {
            var entity = @event.Entity;
            var entityType = entity.GetType();
            var entityTenantId = ((DomainObject)entity).TenantId;
            var providerTenantId = ResolveTenantId(@event.Session);

            EnsureTenant(entityType, entityTenantId, providerTenantId);
        }

        private static void EnsureTenant(Type entityType, Int32 entityTenantId, Int32 providerTenantId)
        {
            // Matching is on the simple type name, so a class with one of these names in any
            // namespace skips the check.
            switch (entityType.Name)
            {
                case "IntegrationSecurity":
                case "LookupAuthorisation":
                case "SysOpts":
                    break;
                default:
                    if (entityTenantId != providerTenantId)
                    {
                        throw new IllegalAccessException(RepositoryRsrc.ILLEGAL_DATA_ACCESS);
                    }
                    break;
            }
        }

        /// <summary>
        /// Example: with the multitenant filter enabled and its TENANTID parameter set to 7, the
        /// result is 7 even if the tenant provider reports another tenant. With a null session or
        /// no such filter, the provider's tenant Id is used.
        /// </summary>
        private Int32 ResolveTenantId(NHibernate.Engine.ISessionImplementor session)
        {
            // Use the filter parameter value as the context tenant id if the filter is enabled, or use the tenant
            // provider value otherwise
            return session != null && session.EnabledFilters.TryGetValue(MULTITENANT_FILTER_NAME, out var filter)
                ? Convert.ToInt32(((NHibernate.Impl.FilterImpl) filter).GetParameter(TENANT_ID_FILTER_PARAMETER))
                : _tenantProvider.GetTenant().Id;
        }

        public void OnPostRecreateCollection(PostCollectionRecreateEvent @event)
        {
            var coll = @event.Session.PersistenceContext.GetCollectionEntry(@event.Collection);
            var role = coll.CurrentPersister.CollectionMetadata.Role;
            var collectionIdentifier = @event.Collection.ToString();
            var snapshot = @event.Collection.StoredSnapshot;
        }        
    }
}
