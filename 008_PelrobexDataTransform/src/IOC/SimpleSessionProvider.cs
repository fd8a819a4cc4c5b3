/*
 * Builds a session for a job with no caching: every call takes a new integration instance, opens
 * the saved job definition for it, and passes both to Session with the design-mode flag, license
 * service, a lock helper and the mediator.
 */
namespace Pelrobex.Data.Transform.IOC
{
    using MediatR;
    using Pelrobex.Data.Transform;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;
    using Pelrobex.Utils.Concurrency.Locking;
    using System.Threading.Tasks;

    public class SimpleSessionProvider : ISessionProvider
    {
        private readonly IIntegrationInstanceProvider _integrationInstanceProvider;
        private readonly JobDefinitionLoader _jobDefinitionLoader;
        private readonly ILicenseService _licenseService;
        private readonly ILockProvider _lockProvider;
        private readonly IMediator _mediator;

        public SimpleSessionProvider(IIntegrationInstanceProvider integrationInstanceProvider,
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
            // Must run first, because the job definition is opened for this instance.
            var instance = await _integrationInstanceProvider.GetAndIncrement(jobId);

            // The definition is reopened on every call, so changes to the saved definition are
            // seen by the next session.
            var jobDef = await _jobDefinitionLoader.OpenJobDefinition(instance, Pelrobex.JobDefinition.JobDefinitionOpenFileType.Saved);

            // A lock helper is requested per session; whether it is shared depends on the lock
            // provider in use.
            return new Session(instance, jobDef, designMode, _licenseService, _lockProvider.GetLockHelper(), _mediator);
        }
    }
}
