/*
 * Streams a running transform's results to SignalR clients while it runs. Start sends a Started
 * status and then, on every timer tick, a full snapshot of the transaction data. The loop ends on
 * cancellation or when the timer stops. It finishes with a last snapshot and a Completed status,
 * or an Error status if it failed before cancellation. Every status and data message goes once to
 * the tenant/job group for each format, Xml first and then JSON, awaited in turn. SignalException
 * and SignalCancelled let callers send a status outside the loop.
 */
using Microsoft.AspNetCore.SignalR;
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Tenancy.Model;
using SysTasks = System.Threading.Tasks;

namespace Pelrobex.InternalServices.DataService.Data
{
    public class TransactionFactoryDataProducer
    {
        /// <summary>
        /// With 1000 ms, connected clients receive a fresh full snapshot about once a second while
        /// the transform runs.
        /// </summary>
        private const int REFRESH_RATE_MS = 1000;

        private readonly TransactionFactory _transactionFactory;
        /// <summary>
        /// In production this wraps a PeriodicTimer. The internal constructor lets tests supply
        /// their own ticks.
        /// </summary>
        private readonly IPeriodicTimer _timer;
        private readonly IHubContext<DataServiceHub> _hubContext;
        private readonly ITenantProvider _tenantProvider;
        /// <summary>
        /// Static and shared by every instance. Each message is sent once per entry, so adding a
        /// format adds one send per message.
        /// </summary>
        private static List<DataSetFormat> _dataSetFormats = new List<DataSetFormat> { DataSetFormat.Xml, DataSetFormat.JSON };

        public TransactionFactoryDataProducer(TransactionFactory transactionFactory, IHubContext<DataServiceHub> hubContext, ITenantProvider tenantProvider)
        {
            _transactionFactory = transactionFactory;
            _timer = new PeriodicTimerWrapper(new PeriodicTimer(TimeSpan.FromMilliseconds(REFRESH_RATE_MS)));
            _hubContext = hubContext;
            _tenantProvider = tenantProvider;
        }

        // Internal for testing
        internal TransactionFactoryDataProducer(TransactionFactory transactionFactory, IPeriodicTimer timer, IHubContext<DataServiceHub> hubContext, ITenantProvider tenantProvider)
        {
            _transactionFactory = transactionFactory;
            _timer = timer;
            _hubContext = hubContext;
            _tenantProvider = tenantProvider;
        }

        /// <summary>
        /// The returned task completes only after the loop has ended and its Completed or Error
        /// status has been sent.
        /// </summary>
        public async SysTasks.Task Start(CancellationToken cancellationToken, string jobId, string transformHash)
        {
            await RunTransformResultsLoopAsync(cancellationToken, jobId, transformHash);
        }

        public async SysTasks.Task SignalException(string jobId, string transformHash, Exception exception)
        {
            // Only the exception's Message reaches clients, as the status Error.
            await SendTransformStatusToSignalR(jobId, transformHash, TransformStatusOptions.Error, exception.Message);
        }

        public async SysTasks.Task SignalCancelled(string jobId, string transformHash)
        {
            // Sent with an empty error, unlike the Completed status that the loop sends when it
            // ends after cancellation.
            await SendTransformStatusToSignalR(jobId, transformHash, TransformStatusOptions.Cancelled, string.Empty);
        }

        /// <summary>
        /// If the token is cancelled before starting, no Started status is sent and the loop is
        /// skipped, but data and Completed are still sent. Cancelling during a wait makes
        /// WaitForNextTickAsync throw OperationCanceledException. The catch then sees the token
        /// cancelled and sends completion rather than an error. If the timer reports no further
        /// ticks, the loop ends normally.
        /// </summary>
        private async SysTasks.Task RunTransformResultsLoopAsync(CancellationToken cancellationToken, string jobId, string transformHash)
        {
            try
            {
                //Send "started" status at the beginning
                if (!cancellationToken.IsCancellationRequested)
                {
                    await SendTransformStatusToSignalR(jobId, transformHash, TransformStatusOptions.Started); 
                }              

                // Send data on each tick while not cancelled
                while (!cancellationToken.IsCancellationRequested && await _timer.WaitForNextTickAsync(cancellationToken))
                {
                    await SendDataToSignalR(jobId);
                }

                await SendCompletionToSignalR(jobId, transformHash);
            }
            catch (Exception ex)
            {
                // An exception thrown while the error or completion messages are being sent here
                // is not caught and leaves Start.
                if (!cancellationToken.IsCancellationRequested)
                {
                    await SendTransformStatusToSignalR(jobId, transformHash, TransformStatusOptions.Error, ex.Message);                   
                }
                else
                {                    
                    await SendCompletionToSignalR(jobId, transformHash);
                }
            }
        }

        private async SysTasks.Task SendCompletionToSignalR(string jobId, string transformHash)
        {
            //As this is a poll we send this whatever happens.
            await SendDataToSignalR(jobId);

            // Completed always follows the final data push, so clients have the last snapshot
            // before they see the status.
            await SendTransformStatusToSignalR(jobId, transformHash, TransformStatusOptions.Completed);            
        }   

        private async SysTasks.Task SendTransformStatusToSignalR(string jobId, string transformHash, TransformStatusOptions transformStatusOptions, string error = "")
        {
            // One status object is built and sent unchanged to every format group.
            var status = new Pelrobex.InternalServices.DataService.Model.TransformStatus
            {
                TransformHash = transformHash,
                Status = transformStatusOptions,
                Error = error
            };
           
            foreach (var dataSetFormat in _dataSetFormats)
            {
                await SendTransformStatusByFormatToSignalR(jobId, status, dataSetFormat);
            }            
        }

        private async SysTasks.Task SendTransformStatusByFormatToSignalR(string jobId, Model.TransformStatus transformStatus, DataSetFormat dataSetFormat)
        {
            var messageGroup = GetMessageGroup(_tenantProvider.GetTenant().Id, jobId, dataSetFormat);
            await _hubContext.Clients.Group(messageGroup).SendAsync("ReceiveTransformStatusFromSignalR", transformStatus);
        }

        private async SysTasks.Task SendDataToSignalR(string jobId)
        {   
            foreach (var dataSetFormat in _dataSetFormats)
            {
                await SendDataByFormatterToSignalR(jobId, dataSetFormat);
            }            
        }

        private async SysTasks.Task SendDataByFormatterToSignalR(string jobId, DataSetFormat dataSetFormat)
        {
            // TransformHash comes from the factory's own transform definition, not from the hash
            // the loop was started with. A new iterator and a new JSON form of the definition are
            // made for each format, so each group gets its own copy.
            var dataServiceResult = new DataServiceResult
            {
                TenantId = _tenantProvider.GetTenant().Id,
                JobId = jobId,
                TransformHash = _transactionFactory.TransformDefinition.HashCode,
                // Newtonsoft doesn't seem to be able to serialize the sorted dictionary of the transaction. 
                // System.Text.Json('JsonSerializer') did manage it. It did it in about 64 seconds, so it is not performant 
                // but it does work.
                Data = _transactionFactory.CreateTransactionIterator(),
                TransformDefinition = JobDefinition.TransformDefinitionJSONTransformer.ToJSON(_transactionFactory.TransformDefinition).ToString()
            };

            var messageGroup = GetMessageGroup(_tenantProvider.GetTenant().Id, jobId, dataSetFormat);
            await _hubContext.Clients.Group(messageGroup).SendAsync("ReceiveDataFromSignalR", dataServiceResult);
        }

        /// <summary>
        /// The group name is built from tenant, job and format, the same way DesignTimeTraceWriter
        /// builds it, so traces and results reach clients joined to matching groups.
        /// </summary>
        private string GetMessageGroup(int tenantId, string jobId, DataSetFormat dataSetFormat)
        {
            return new SignalRGroup(tenantId, jobId, dataSetFormat).ToString();
        }
     
    }

}
