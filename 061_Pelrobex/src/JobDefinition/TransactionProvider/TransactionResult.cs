/*
 * Turns the data service's subscription-based execution into a single awaited request. GetResult
 * clears the stored state, subscribes this instance, sends the transform request, then waits up to
 * 5000 ms on a wait handle. The subscriber callbacks set that handle when a result arrives or when
 * the status becomes Completed or Error. The result, status and handle fields are overwritten on
 * each call, so an instance tracks one request at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelrobex.InternalServices.DataService.Client;
using Pelrobex.InternalServices.DataService.Model;

namespace Pelrobex.JobDefinition.TransactionProvider
{
    public class TransactionResult : ITransactionResult, IDataServiceSubscriber
    {
        private readonly IDataServiceClient _dataServiceClient;
        private DataServiceResult _dataServiceResult;
        private TransformStatus _transformStatus;
        /// <summary>
        /// Set by either callback, created fresh by each GetResult call and disposed when that call
        /// ends.
        /// </summary>
        private ManualResetEventSlim _waitHandle;
        public string JobId { get; private set; }

        public TransactionResult(IDataServiceClient dataServiceClient)
        {
            _dataServiceClient = dataServiceClient;
        }

        public void TransformStatusChange(TransformStatus transformStatus)
        {
            _transformStatus = transformStatus;
            
            if (transformStatus.Status == TransformStatusOptions.Completed ||
                transformStatus.Status == TransformStatusOptions.Error)
            {
                // Null-conditional so that a status arriving before any GetResult call, when no
                // handle exists yet, is only stored.
                _waitHandle?.Set();
            }
        }

        public void OnDataServiceResult(DataServiceResult dataServiceResult)
        {
            _dataServiceResult = dataServiceResult;
            // A result alone also releases the wait, so GetResult can wake before a Completed
            // status has been received.
            _waitHandle?.Set();
        }

        public async Task<DataServiceResult> GetResult(JobDefinition jobDefinition, string transformHash)
        {
            _transformStatus = null;
            _dataServiceResult = null;
            _waitHandle = new ManualResetEventSlim(false);
            JobId = jobDefinition.JobId;

            try
            {
                await _dataServiceClient.Subscribe(this);
                await ExecuteTransform(jobDefinition, transformHash);
                bool completed = _waitHandle.Wait(5000);
                
                if (!completed)
                {
                    throw new TimeoutException("The transform did not complete within the expected time.");
                }

                // Outcomes in order: a Completed status with data returns that data; an Error
                // status throws with its message; any other case, such as a result that arrived
                // without a status, returns the stored result, which may be null.
                if (_transformStatus != null && _transformStatus.Status == TransformStatusOptions.Completed && _dataServiceResult != null)
                {
                    return _dataServiceResult;
                }
                
                if (_transformStatus?.Status == TransformStatusOptions.Error)
                {
                    throw new InputTransactionException(_transformStatus.Error);
                }

                return _dataServiceResult;
            }
            finally
            {
                // Runs after success, timeout and error alike, so the handle is disposed and the
                // subscription is removed on every exit path.
                _waitHandle?.Dispose();
                await _dataServiceClient.Unsubscribe(this);
            }
        }

        private async Task<DataServiceResponse> ExecuteTransform(JobDefinition jobDefinition, string transformHash)
        {
            // Uses the JobId property set earlier in GetResult, so GetResult must assign it before
            // this request is built.
            DataServiceRequest request = new DataServiceRequest
            {
                JobId = JobId,
                TransformHash = transformHash,
                JobDefinitionXml = jobDefinition.GetXmlNode().OuterXml
            };

            return await _dataServiceClient.ExecuteTransform(request);
        }
    }
}
