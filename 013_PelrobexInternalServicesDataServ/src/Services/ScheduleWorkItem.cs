/*
 * Immutable bundle of everything a queued background transform run needs: the tenant and
 * authentication providers, the job's cache and definition, the requested hash, the transforms to
 * run, and the cancellation source together with its registry key.
 */
using Pelrobex.InternalServices.Client;
using Pelrobex.JobDefinition;
using Pelrobex.Tenancy.Model;
using System.Collections.Generic;
using System.Threading;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class ScheduleWorkItem
    {
        public ScheduleWorkItem(ITenantProvider tenantProvider, IClientAuthenticationHeaderProvider clientAuthenticationHeaderProvider, DataCache dataCache, JobDefinition.JobDefinition jobDefinition, string transformHash, List<TransformJob> transformsToRun, CancellationTokenSource cancellationTokenSource, string cancellationKey)
        {
            TenantProvider = tenantProvider;
            ClientAuthenticationHeaderProvider = clientAuthenticationHeaderProvider;
            DataCache = dataCache;
            JobDefinition = jobDefinition;
            TransformHash = transformHash;
            TransformsToRun = transformsToRun;
            CancellationTokenSource = cancellationTokenSource;
            CancellationKey = cancellationKey;
        }

        public ITenantProvider TenantProvider { get; }
        public IClientAuthenticationHeaderProvider ClientAuthenticationHeaderProvider { get; }
        public DataCache DataCache { get; }
        public JobDefinition.JobDefinition JobDefinition { get; }
        public string TransformHash { get; }
        /// <summary>
        /// Built by DataServiceManager: the requested transform comes first, followed by each
        /// ancestor whose cache entry was missing, changed or in error, walking upward.
        /// </summary>
        public List<TransformJob> TransformsToRun { get; }
        public CancellationTokenSource CancellationTokenSource { get; }
        /// <summary>
        /// Keeping the key with its source lets TransformCancellationRegistry.Remove be called with
        /// this exact pair, which leaves a later registration under the same key in place.
        /// </summary>
        public string CancellationKey { get; }
    }
}
