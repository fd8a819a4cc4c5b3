/*
 * Produces the input transaction for a child transform by running its parent transform through the
 * data service and parsing the data that comes back. GetTransaction calls GetResult, which calls
 * Get and repeats it once on failure; Get blocks on the injected transaction result source. Text
 * returned by the service is parsed as JSON when it starts with a brace or bracket, and as XML
 * otherwise. Each path builds a TransactionIterator, and its first item is returned.
 */
using System;
using System.Text.Json;
using System.Xml;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.TransactionProvider
{
    /// <summary>
    /// Concreate class of the input provider
    /// </summary>
    public class InputTransactionProvider : IInputTransactionProvider
    {
        /// <summary>
        /// Sent to the data service together with the parent transform's hash to identify what to
        /// execute.
        /// </summary>
        private readonly JobDefinition _jobDef;
        private readonly TransformDefinition _tfmDef;
        private readonly ConfigurationServices _configurationServices;
        private readonly ITransactionResult _transactionResult;

        public InputTransactionProvider(
            JobDefinition jobDef,
            TransformDefinition childTransform,
            ConfigurationServices configurationServices,
            ITransactionResult transactionResult)
        {
            _jobDef = jobDef;
            _tfmDef = childTransform;
            _configurationServices = configurationServices;
            _transactionResult = transactionResult;
        }

        /// <exception cref="InputTransactionException"></exception>
        public Transaction GetTransaction()
        {
            TransformDefinition parentDefinition = _tfmDef.ParentTransform;

            // With no parent, or a parent that has no record definitions, there is nothing to
            // request, so null is returned instead of an exception.
            if (parentDefinition == null || parentDefinition.TransformRecordCount() == 0)
            {
                return null;
            }

            DataServiceResult result = GetResult(_jobDef, parentDefinition);

            if (result?.Data == null)
            {
                return null;
            }
            
            TransactionIterator transactionIterator = null;
            
            var resultString = result.Data.ToString();
            var isJson = resultString.StartsWith("{") || resultString.StartsWith("[");
            
            if (isJson)
            {
                var options = new JsonSerializerOptions();
                options.Converters.Add(new TransactionIteratorJsonConverter(parentDefinition, _configurationServices));
                transactionIterator = JsonSerializer.Deserialize<TransactionIterator>(result.Data.ToString(), options);
            }
            else
            {
                XmlDocument data = new XmlDocument();
                // With no resolver, the XML loader does not fetch external entities or DTDs
                // referenced by the returned text.
                data.XmlResolver = null;
                data.LoadXml(result.Data.ToString());
                TransactionFactory transactionFactory = new TransactionFactory(parentDefinition, data, _configurationServices);
                transactionIterator = transactionFactory.CreateTransactionIterator();
            }
            
            //If we build the transaction for a child and we don't get anything back
            //we throw an exception to inform this child has no results
            if (!transactionIterator.Read())
            {
                throw new InputTransactionException(JobDefinitionRsrc.INPUT_TRAN_NO_TRANSACTION);
            }
            
            // Only the first transaction is returned; any further items in the iterator are not
            // read.
            return transactionIterator.Item();
        }

        private DataServiceResult GetResult(JobDefinition jobDef, TransformDefinition parentDefinition)
        {
            // Any exception other than InputTransactionException triggers one identical second
            // request, and an exception from that attempt propagates. An
            // InputTransactionException, such as an error status reported by the transform, is not
            // repeated.
            try
            {
                return Get(jobDef, parentDefinition);
            }
            catch (Exception ex) when (ex.GetType() != typeof(InputTransactionException))
            {
                return Get(jobDef, parentDefinition);
            }
        }

        private DataServiceResult Get(JobDefinition jobDef, TransformDefinition parentDefinition)
        {
            // Blocks the calling thread until the asynchronous request finishes, so GetTransaction
            // can stay synchronous.
            return AsyncHelpers.RunSync(async () => await _transactionResult.GetResult(jobDef, parentDefinition.HashCode));
        }
    }
}
