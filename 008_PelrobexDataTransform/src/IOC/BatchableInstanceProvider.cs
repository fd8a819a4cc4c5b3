using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition;

namespace Pelrobex.Data.Transform.IOC
{
    /// <summary>
    /// Provides integration instances for jobs.
    /// </summary>
    /// <remarks>
    /// This exists to reserve instance numbers in batches to avoid storms of database updates.
    /// For a relatively low TPS integration (e.g.) 2(!) it would result in two 'auto' integrations per second,
    /// which would be a considerable load on the database.
    /// Instead we have a local store of instance numbers... all access must be through the one instance of this.
    /// The IEA: local store of 100, dip into the database with a R-M-W once per 100 jobs only.
    /// </remarks>
    class BatchableInstanceProvider : IIntegrationInstanceProvider
    {
        const int BATCH_SIZE = 100;

        private readonly IMediator _mediator;
        private readonly ConcurrentDictionary<String, IntegrationInstanceProvider> _instances =
            new ConcurrentDictionary<string, IntegrationInstanceProvider>();

        public BatchableInstanceProvider(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// One provider per job id. GetOrAdd makes sure concurrent first calls end up sharing the
        /// same provider and its semaphore. A NoMatchingEntityException from the store is reported
        /// as an invalid job id.
        /// </summary>
        public async Task<IntegrationInstanceDto> GetAndIncrement(string jobId)
        {
            try
            {
                if (!_instances.TryGetValue(jobId, out IntegrationInstanceProvider provider))
                {
                    provider = new IntegrationInstanceProvider(_mediator, jobId);
                    provider = _instances.GetOrAdd(jobId, provider);
                }

                return await provider.GetAndIncrement();
            }
            catch (NoMatchingEntityException)
            {
                throw new JobDefinitionException(string.Format(JobDefinitionRsrc.JOB_REC_INVALID_ID, jobId));
            }
        }

        private class IntegrationInstanceProvider
        {
            private readonly IMediator _mediator;
            private readonly string _jobId;

            public IntegrationInstanceProvider(IMediator mediator, string jobId)
            {
                _mediator = mediator;
                _jobId = jobId;
                _semaphore = new SemaphoreSlim(1);
            }

            private IntegrationInstanceDto _integrationInstance;
            private readonly SemaphoreSlim _semaphore;
            /// <summary>
            /// This holds the end of the reserved batch. When NextInstance reaches it, the batch is
            /// used up and a new one is reserved.
            /// </summary>
            private long _nextBatchInstanceNumber = 0;

            public async Task<IntegrationInstanceDto> GetAndIncrement()
            {
                try
                {
                    await _semaphore.WaitAsync();

                    // The semaphore keeps the check, the database reservation and the increment
                    // atomic for this job.
                    if (_integrationInstance == null || _nextBatchInstanceNumber == _integrationInstance.NextInstance)
                    {
                        // The INCREMENT command ups the instance number by BATCH_SIZE *and* returns the new 'end'.
                        
                        IntegrationInstanceDto dto = await _mediator.Send(new IncrementInstanceCommand(_jobId, BATCH_SIZE));

                        _integrationInstance = dto;
                        _nextBatchInstanceNumber = _integrationInstance.NextInstance;

                        // For example, if the store returns NextInstance = 300, this batch covers
                        // 201 to 300. NextInstance is reset to 200, and the increment below hands
                        // out 201 first.
                        _integrationInstance.NextInstance -= BATCH_SIZE; // Adjust for the batch
                    }

                    // Increment-for-read
                    _integrationInstance.NextInstance++;

                    // A copy is returned so callers cannot change the shared batch counter.
                    return Copy(_integrationInstance);
                }
                finally
                {
                    _semaphore.Release();
                }
            }

            private IntegrationInstanceDto Copy(IntegrationInstanceDto instanceToCopy)
            {
                return new IntegrationInstanceDto
                {
                    IntegrationId = instanceToCopy.IntegrationId,
                    Description = instanceToCopy.Description,
                    ConfigurationFile = instanceToCopy.ConfigurationFile,
                    IsPaused = instanceToCopy.IsPaused,
                    LastRunDate = instanceToCopy.LastRunDate,
                    MaxInstances = instanceToCopy.MaxInstances,
                    NextInstance = instanceToCopy.NextInstance
                };
            }
        }
    }
}
