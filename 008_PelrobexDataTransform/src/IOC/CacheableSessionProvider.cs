/*
 * Builds sessions for a job and keeps each loaded job definition in memory, keyed by integration
 * id, so later sessions skip reopening it. GetSession takes a fresh instance from the instance
 * provider, then gets the definition through GetJobDefinition, which reads the cache or opens the
 * saved definition and stores it. InvalidateCache drops one entry so the next session reloads it.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using MediatR;
    using Pelrobex.Data.Model.Integration;
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Concurrency.Locking;
    using Pelrobex.Utils.Data;
    using Pelrobex.Utils.Reflection;
    using System;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;

    public class CacheableSessionProvider : ISessionProvider
    {
        private readonly IIntegrationInstanceProvider _integrationInstanceProvider;
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly ILicenseService _licenseService;
        private readonly ILockProvider _lockProvider;
        private readonly IMediator _mediator;

        /// <summary>
        /// Keys are IntegrationId values taken from the instance, not the job id given to
        /// GetSession, so one cached object serves every session of that integration.
        /// </summary>
        private readonly ConcurrentDictionary<string, JobDefinition> _jobDefCache =
            new ConcurrentDictionary<string, JobDefinition>();

        public CacheableSessionProvider(IIntegrationInstanceProvider integrationInstanceProvider,
            JobDefinitionLoader jobDefinitionLoader, ILicenseService licenseService, ILockProvider lockProvider,
            IMediator mediator)
        {
            _integrationInstanceProvider = integrationInstanceProvider;
            _jobDefinitionLoader = jobDefinitionLoader;
            _licenseService = licenseService;
            _lockProvider = lockProvider;
            _mediator = mediator;
        }

        public async Task<ISession> GetSession(string jobId, bool designMode)
        {
            IntegrationInstanceDto instance = await _integrationInstanceProvider.GetAndIncrement(jobId);
            JobDefinition copy = await GetJobDefinition(instance);

            return new Session(instance, copy, false, _licenseService, _lockProvider.GetLockHelper(), _mediator);
        }

        public void InvalidateCache(string jobId)
        {
            // TryRemove simply returns false when no entry has this key, so invalidating an
            // uncached id is harmless.
            _jobDefCache.TryRemove(jobId, out _);
        }

        private async Task<JobDefinition> GetJobDefinition(IntegrationInstanceDto instance)
        {
            if (!_jobDefCache.TryGetValue(instance.IntegrationId, out JobDefinition jobDefinition))
            {
                jobDefinition =
                    await _jobDefinitionLoader.OpenJobDefinition(instance, Pelrobex.JobDefinition.JobDefinitionOpenFileType.Saved);
                // If two calls miss at once, both load; GetOrAdd returns whichever definition was
                // stored first, so all callers end up sharing one object and the other load is
                // discarded.
                jobDefinition = _jobDefCache.GetOrAdd(instance.IntegrationId, jobDefinition);
            }

            return jobDefinition;
        }
    }
}
