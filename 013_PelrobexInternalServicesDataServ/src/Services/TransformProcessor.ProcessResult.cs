using Microsoft.AspNetCore.SignalR;
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Data;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.InternalServices.DataService.Services
{
    public partial class TransformProcessor
    {
        /// <summary>
        /// Runs one transform of the chain on the parent's data, streaming its data and status to the
        /// job's SignalR groups while it runs, and caches its result. The returned factory holds the
        /// result, which the next transform of the chain takes as its input.
        /// </summary>
        private static async Task<TransactionFactory> ProcessResult(
            string jobId,
            DataCache dataCache,
            ITenantProvider tenantProvider,
            ITransformProcessExecuter transformProcessExecuter,
            ITransformCoordinator transformCoordinator,
            TransactionFactory? parentTransactionFactory,
            TransformJob transformJob,
            IHubContext<DataServiceHub> hubContext,
            CancellationToken cancellationToken)
        {
            var transactionFactory = transformProcessExecuter.GetTransactionFactory(parentTransactionFactory, transformJob);
            var producer = new TransactionFactoryDataProducer(transactionFactory, hubContext, tenantProvider);

            // The producer polls until this run ends; stopping it sends the final data and Completed.
            using var producerCancellation = new CancellationTokenSource();
            var producerTask = producer.Start(producerCancellation.Token, jobId, transformJob.TransformHash);
            try
            {
                await transformCoordinator.ExecuteTransformAsync(transactionFactory, transformJob.ParentTransformDefinition, cancellationToken);
                dataCache.SetDataSet(transformJob.TransformHash, transformProcessExecuter.GetData(transactionFactory));
            }
            catch (Exception exception)
            {
                producerCancellation.Cancel();
                await producerTask;
                if (cancellationToken.IsCancellationRequested)
                    await producer.SignalCancelled(jobId, transformJob.TransformHash);
                else
                    await producer.SignalException(jobId, transformJob.TransformHash, exception);
                throw;
            }

            producerCancellation.Cancel();
            await producerTask;
            return transactionFactory;
        }
    }
}
