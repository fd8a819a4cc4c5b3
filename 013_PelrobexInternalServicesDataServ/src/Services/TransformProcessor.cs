/*
 * Runs one scheduled work item. It first marks the requested transform and the transforms to run
 * in the data cache. It then executes those transforms one after another on the thread pool,
 * feeding each step's TransactionFactory into the next, and the first step may be seeded from the
 * parent transform's cached XML data set. Cancellation ends the run silently, other failures are
 * stored in the cache against the work item's hash, and the item's cancellation registration is
 * removed both on the empty-list return and after the run.
 */
using Microsoft.AspNetCore.SignalR;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.DataService.Data;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Tenancy.Providers;
using System.Collections.Concurrent;
using System.Threading.Tasks.Dataflow;
using System.Xml;

namespace Pelrobex.InternalServices.DataService.Services
{
    public partial class TransformProcessor
    {
        public static async Task ProcessWorkItem(
            ScheduleWorkItem workItem,
            ITransformProcessExecuter transformProcessExecuter,
            ITransformCoordinatorFactory transformCoordinatorFactory,
            ITraceWriter traceWriter,
            IHubContext<DataServiceHub> hubContext,
            ITransformCancellationRegistry cancellationRegistry)
        {
            ITransformCoordinator transformCoordinator = transformCoordinatorFactory.Get(workItem.JobDefinition.JobId, traceWriter);
            
            // The requested transform's entry is invalidated first. Then each transform about to
            // run gets an entry holding the job definition under its own hash.
            workItem.DataCache.InvalidateCacheItem(workItem.TransformHash);
            
            foreach (var transformJob in workItem.TransformsToRun)
            {
                workItem.DataCache.SetCacheItem(transformJob.TransformHash, workItem.JobDefinition);
            }

            // The run order is reversed here, so the element checked below for a parent data set
            // is the first one after reversing.
            workItem.TransformsToRun.Reverse();
            var transactionFactory = (TransactionFactory?)null;

            var transformCount = workItem.TransformsToRun.Count;
            // With nothing to run, the registration is dropped here because the try/finally below
            // is never reached. The cache changes made above still stand.
            if (transformCount == 0)
            {
                // Nothing to process 
                cancellationRegistry.Remove(workItem.CancellationKey, workItem.CancellationTokenSource);
                return;
            }

            var transform = workItem.TransformsToRun.FirstOrDefault();
            // Only the first transform can be seeded from existing data. When its parent's cached
            // data set is non-empty, that data is parsed as XML and wrapped in a
            // TransactionFactory; otherwise the chain starts from null.
            if (transform.ParentTransformDefinition != null)
            {
                string dataSet = workItem.DataCache.GetDataSet(transform.ParentTransformDefinition.HashCode);
                if (!string.IsNullOrEmpty(dataSet))
                {
                    var xmlDoc = new XmlDocument();
                    xmlDoc.LoadXml(dataSet);
                    transactionFactory = new TransactionFactory(transform.TransformDefinition, xmlDoc);
                }
            }

            var workCancellationToken = workItem.CancellationTokenSource.Token;

            try
            {
                // The chain runs on a thread-pool thread. Awaiting it keeps the finally below from
                // running until the chain has ended.
                await Task.Run(async () =>
                {
                    TransactionFactory? currentTransactionFactory = null;

                    try
                    {
                        foreach (var transformJob in workItem.TransformsToRun)
                        {
                            // The first call gets the seed factory, which may be null, and later
                            // calls get the factory the previous step returned. If a step returns
                            // null, the next step falls back to the seed.
                            if (currentTransactionFactory == null)
                                currentTransactionFactory = await ProcessResult(
                                    workItem.JobDefinition.JobId,
                                    workItem.DataCache,
                                    workItem.TenantProvider,
                                    transformProcessExecuter,
                                    transformCoordinator,
                                    transactionFactory,
                                    transformJob,
                                    hubContext,
                                    workCancellationToken);
                            else
                                currentTransactionFactory = await ProcessResult(
                                    workItem.JobDefinition.JobId,
                                    workItem.DataCache,
                                    workItem.TenantProvider,
                                    transformProcessExecuter,
                                    transformCoordinator,
                                    currentTransactionFactory,
                                    transformJob,
                                    hubContext,
                                    workCancellationToken);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (AggregateException aggregateException) when (TryGetOperationCanceled(aggregateException, out _))
                    {
                        // Cancellation may be wrapped in a background AggregateException from sub-steps.
                    }
                    catch (AggregateException aggregateException)
                    {
                        // Non-cancellation failures are recorded against the work item's
                        // TransformHash, not the hash of the step that failed. They are not
                        // rethrown, so the Task.Run completes normally.
                        workItem.DataCache.SetException(workItem.TransformHash, aggregateException);
                    }
                    catch (Exception exception)
                    {
                        workItem.DataCache.SetException(workItem.TransformHash, exception);
                    }
                });
            }
            finally
            {
                // Runs after success, cancellation or a recorded failure, so the registry entry
                // does not outlive the run.
                cancellationRegistry.Remove(workItem.CancellationKey, workItem.CancellationTokenSource);
            }
        }

        /// <summary>
        /// Flattens nested AggregateExceptions and takes the first OperationCanceledException,
        /// which also matches subclasses such as TaskCanceledException. Returns false when none is
        /// present.
        /// </summary>
        private static bool TryGetOperationCanceled(AggregateException aggregateException, out OperationCanceledException? operationCanceledException)
        {
            operationCanceledException = aggregateException.Flatten().InnerExceptions
                .OfType<OperationCanceledException>()
                .FirstOrDefault();
            return operationCanceledException != null;
        }
    }
}
