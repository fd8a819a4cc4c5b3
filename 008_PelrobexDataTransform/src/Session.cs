/*
 * Holds the context for one job run, copied from the integration instance, and limits how many
 * runs of the job can be active at once. Unless in design mode with a positive MaxInstances, no
 * lock is taken. Otherwise the constructor takes a concurrency lock for the job and throws
 * InvalidOperationException when it cannot. ReleaseLock or Dispose gives the lock back.
 * LogJobSuccess sends an end-of-run request through the mediator and blocks until it completes.
 */
using System;
using MediatR;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Concurrency.Locking;

namespace Pelrobex.Data.Transform
{
    public class Session : ISession
    {
        #region Fields
        /// <summary>
        /// Set to null after a successful release, so later ReleaseLock or Dispose calls do
        /// nothing.
        /// </summary>
        private ILockingHelper _jobConcurrencyLock;
        private readonly IMediator _mediatr;
        private bool _acquiredLock;
        private LicWrp _lic;
        #endregion Fields

        #region Constructor / Destructor
        public Session(IntegrationInstanceDto integrationInstance, JobDefinition.JobDefinition jobDefinition, bool designMode, ILicenseService licenseService, ILockingHelper jobConcurrencyLock, IMediator mediatr)
        {
            _jobConcurrencyLock = jobConcurrencyLock;
            _mediatr = mediatr;
            DesignMode = designMode;
            Instance = integrationInstance.NextInstance;
            MaxInstances = integrationInstance.MaxInstances;
            LastSuccessRundate = integrationInstance.LastRunDate;
            JobDefinition = jobDefinition;
            // Must follow the assignments above because AcquireLock reads MaxInstances, DesignMode
            // and JobDefinition.
            AcquireLock();
            InitialiseLicense(licenseService);
        }
        #endregion Constructor / Destructor

        #region Properties
        public bool DesignMode { get; private set; }
        public long Instance { get; private set; }
        public int MaxInstances { get; private set; }
        public JobDefinition.JobDefinition JobDefinition { get; private set; }
        public DateTime LastSuccessRundate { get; }
        #endregion Properties

        #region Methods
        public void LogJobSuccess() =>
            AsyncHelpers.RunSync(async () => await _mediatr.Send(new LogEndRequest(JobDefinition.JobId, DateTime.Now)));

        private void AcquireLock()
        {
            // A MaxInstances of zero or less means no limit. No lock is taken and _acquiredLock
            // stays false, so ReleaseLock has nothing to release.
            if (MaxInstances > 0 && !DesignMode)
            {
                _acquiredLock = _jobConcurrencyLock.AcquireLock(JobDefinition.JobId, MaxInstances);
                ExceptionExtensions.Check<InvalidOperationException>(_acquiredLock, $"Job with ID [{JobDefinition.JobId}] failed to acquire semaphore lock or maximum concurrent job count reached.");
            }
        }

        private void InitialiseLicense(ILicenseService licenseService)
        {
        }

        private void CheckJobLicRestrictions()
        {
            _lic.ValJob(JobDefinition);
        }

        public void ReleaseLock()
        {
            if (_acquiredLock && _jobConcurrencyLock != null && !DesignMode)
            {
                // When the release fails this throws before the field is cleared, so a later call
                // tries to release again.
                ExceptionExtensions.Check<InvalidOperationException>(_jobConcurrencyLock.ReleaseLock(), $"Job with ID [{JobDefinition.JobId}] failed to gracefully release its semaphore lock.");
                _jobConcurrencyLock = null;
            }
        }
        #endregion Methods

        #region Dispose Pattern
        #region Fields
        private bool _disposedValue;
        #endregion Fields

        #region Methods
        /// <summary>
        /// The lock is released at most once through Dispose, guarded by _disposedValue.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                    ReleaseLock();
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }
        #endregion Methods
        #endregion Dispose Pattern
    }
}
