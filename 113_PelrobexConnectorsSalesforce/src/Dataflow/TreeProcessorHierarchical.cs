/*
 * Posts messages to the Salesforce tree endpoint through a two-stage pipeline that always aborts
 * on error. The first stage builds a hierarchical tree JSON body and posts it. The second stage
 * parses the reply so each transaction is audited, clears the stored response and forwards
 * messages marked IsContinuation to a composite processor. When the pipeline completes, the
 * composite processor is told to complete too. Completion finishes only when both have finished,
 * so callers should await Completion, not the pipeline alone.
 */
using Pelrobex.Log;
using System;
using Pelrobex.Connectors.Salesforce.Model;
using System.Threading.Tasks;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    /// <summary>
    /// This message processor will send a request to Salesforce along with the appropriate audit handling.
    /// It is a hierarchical-structure update or insert processor, it consumes the entire iterator in a way that 
    /// satisfies parent progression within Salesforce, which handles bottom-up and top-down tree creation.
    /// Messages are processed one at a time.
    /// </summary>
    internal class TreeProcessorHierarchical : IMessageProcessor
    {
        private const string TRANSFORM_NAME = "Salesforce";

        private readonly IForceClient _client;
        private readonly eERPUpdateOperation _updateOp;
        private readonly Pipeline<BaseMessage> _pipeline;
        private readonly CompositeProcessor _continuationProcessor;

        /// <summary>
        /// When no update operation is given, it defaults to eUpdate.
        /// </summary>
        internal TreeProcessorHierarchical(
            IForceClient client,
            TransformDefinition tfmDef,
            ITransformAuditController auditController,
            eERPUpdateOperation updateOp = eERPUpdateOperation.eUpdate
            )
        {
            _client = client;
            _updateOp = updateOp;
            // Unlike the flat processor, this pipeline ignores the transform's error action and
            // always aborts. Posting runs as an IO-bound step and parsing as a CPU-bound step.
            _pipeline = new Pipeline<BaseMessage>(eTransformErrorAction.eTransformErrorActionAbort)
                .IOBoundStep(message => ProcessTranactionTree(message, tfmDef, client, auditController))
                .CPUBoundStep(message => PostProcessTransactionTree(message, tfmDef, auditController))
                .HandleCompletion(auditController, tfmDef.TransformId);

            _continuationProcessor = new CompositeProcessor(client, tfmDef, auditController, updateOp, true);
            // ContinueWith without options also runs when the pipeline faults or is cancelled, so
            // the continuation processor is always told to complete.
            _pipeline.Completion.ContinueWith(f => { 
                _continuationProcessor.Complete();
            });
        }

        public async Task SendAsync(BaseMessage message) => await _pipeline.SendAsync(message);
        public Task Completion => Task.WhenAll(_pipeline.Completion, _continuationProcessor.Completion);

        /// <summary>
        /// Only the pipeline is completed here. The continuation processor completes through the
        /// continuation registered in the constructor.
        /// </summary>
        public void Complete()
        {
            _pipeline.Complete();
        }

        private BaseMessage ProcessTranactionTree(BaseMessage message, TransformDefinition tfmDef, IForceClient client, ITransformAuditController auditController)
        {
            string body = string.Empty;

            // pre-processing                 
            try
            {
                // Uses hierarchical mode, unlike the flat processor.
                TreeJSONWriter jsonWriter = new TreeJSONWriter(client, _updateOp, hierarchichal: true);
                body = jsonWriter.Process(message.State, message.Description, auditController);
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                throw new SalesforceException($"Error creating post body: {ex.Message}", ex, body, string.Empty);
            }

            // processing
            try
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, $"Request: {body}");
                message.Response = client.PostTree(message.Description.name, body);
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, $"Response: {message.Response}");
            }
            catch (SalesforceException ex)
            {
                message.IsError = true;
                // A SalesforceException is turned into an error response on the message and
                // traced, so the message still reaches the parsing stage.
                message.Response = ex.Message;
                // Write trace on error response
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, $"Response: {message.Response}");
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                throw new SalesforceException($"Error posting to Salesforce: {ex.Message}", ex, body, string.Empty);
            }
            return message;
        }

        private BaseMessage PostProcessTransactionTree(BaseMessage message, TransformDefinition tfmDef, ITransformAuditController auditController)
        {
            CreateTreeResponse response = null;
            try
            {
                response = JsonConvert.DeserializeObject<CreateTreeResponse>(message.Response);
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                throw new SalesforceException("Error deserialising json", ex, string.Empty, string.Empty);
            }

            try
            {
                // Process the response, which raises checkpoint events via the auditController.
                TreeResponseParser responseParser = new TreeResponseParser(_client, tfmDef, auditController, message.Description, true);
                responseParser.Process(message.State, response);
                // Don't keep 1000 copies of the response in memory!
                message.Response = string.Empty;
                if (message.IsContinuation)
                {
                    // Blocks this step until the continuation processor has accepted the message.
                    // A failed send is reported as a parsing error by the handler below.
                    _continuationProcessor.SendAsync(message).GetAwaiter().GetResult();
                }
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                throw new SalesforceException($"Error parsing response: {ex.Message}", ex, string.Empty, string.Empty);
            }


            return message;
        }
    }
}
