/*
 * Sends each message through a two-step dataflow pipeline. The I/O-bound step builds a composite
 * graph body with a new CompositeGraphJSONWriter and posts it through the client. The CPU-bound
 * step turns the reply into per-record audit entries through CompositeGraphResponseParser. A
 * SalesforceException during the post marks the message as an error instead of failing the step,
 * so the second step can audit every record of the batch. Continuation messages are fed back into
 * the same pipeline after their response is parsed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class CompositeGraphProcessor : IMessageProcessor
    {
        private readonly Pipeline<BaseMessage> _pipeline;
        private readonly IForceClient _client;
        private readonly eERPUpdateOperation _updateOp;
        private readonly bool _hierarchichal;

        internal CompositeGraphProcessor(IForceClient client,
            TransformDefinition tfmDef,
            ITransformAuditController auditController,
            eERPUpdateOperation updateOp,
            bool hierarchichal)
        {
            _client = client;
            _updateOp = updateOp;
            _hierarchichal = hierarchichal;

            var errAction = tfmDef.AuditDefinition.ErrorAction;

            // Steps run in this order for each message. Completion is reported to the audit
            // controller under the transform id.
            _pipeline = new Pipeline<BaseMessage>(errAction)
                .IOBoundStep(message => ProcessTranactionTree(message, tfmDef, client, auditController, errAction))
                .CPUBoundStep(message => PostProcessTransactionTree(message, tfmDef, auditController))
                .HandleCompletion(auditController, tfmDef.TransformId);
        }

        public async Task SendAsync(BaseMessage message)
        {
            await _pipeline.SendAsync(message);
        }

        public void Complete() => _pipeline.Complete();

        public Task Completion
        {
            get => _pipeline.Completion;
        }

        private BaseMessage ProcessTranactionTree(BaseMessage message,
            TransformDefinition tfmDef, IForceClient client, ITransformAuditController auditController,
            eTransformErrorAction errAction = eTransformErrorAction.eTransformErrorActionContinue)
        {
            string requestBody = string.Empty;
            string response = string.Empty;
            try
            {
                // A fresh writer per message keeps its synchronise-mode state from leaking between
                // batches.
                var jsonWriter =
                    new CompositeGraphJSONWriter(client, _updateOp, _hierarchichal) ;
                requestBody = jsonWriter.Process(message.State, message.Description, auditController, errAction);
            }
            catch (Exception e)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", e.ToString());
                // The assignment above did not complete, so requestBody is still empty here.
                throw new SalesforceException("Error creating post body.", e, requestBody);
            }

            try
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", "Request");
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", requestBody);
                message.Response = client.PostCompositeGraph(requestBody);
            }
            catch (SalesforceException e)
            {
                message.IsError = true;
                message.Response = e.Message;                
            }
            catch (Exception e)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", e.ToString());
                // The response local is never assigned, so it is passed on empty.
                throw new SalesforceException("Error posting to Salesforce", e, requestBody, response);
            }

            if (message.Response != null)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", "Response");
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", message.Response);
            }

            return message;
        }

        /// <summary>
        /// Runs after ProcessTranactionTree. It either audits a batch-wide error or parses the
        /// composite graph reply into per-record results.
        /// </summary>
        private BaseMessage PostProcessTransactionTree(BaseMessage message,
            TransformDefinition tfmDef, ITransformAuditController auditController)
        {
            CompositeGraphResponse response = null;
            if (message.IsError)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", "Error response: " + message.Response);
                // Every record of the batch is audited with the error; under Stop the run then ends.
                var errors = new List<ErrorEntry> { new ErrorEntry { ErrorReason = message.Response, ResultCode = "Salesforce" } };
                var transactions = new TransactionIterator(message.State, Version6Helper.ConfigurationServices);
                while (transactions.Read())
                {
                    auditController.OnError(tfmDef.TransformId, errors, transactions.Item());
                }
                // Under any other error action the message is returned without its response being
                // parsed.
                if (tfmDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                {
                    throw new SalesforceException(message.Response, "");
                }
                return message;
            }

            try
            {
                // A reply that is not valid composite-graph JSON stops processing with a formatted
                // resource message.
                response = JsonConvert.DeserializeObject<CompositeGraphResponse>(message.Response);
            }
            catch (Exception e)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", e.ToString());
                throw new SalesforceException(string.Format(SalesforceRsrc.COMPOSITE_CANNOT_DESERIALISE_RESPONSE,
                    Environment.NewLine, e.Message, e), "");
            }

            try
            {
                var parser = new CompositeGraphResponseParser(_client, tfmDef, _updateOp, auditController, _hierarchichal);
                parser.Process(message.State, message.Description, response);
                // The response text is cleared once it has been applied to the transactions.
                message.Response = string.Empty;

                if (message.IsContinuation)
                {
                    // Blocks this step until the send task finishes, so the continuation re-enters
                    // the pipeline from the first step.
                    SendAsync(message).GetAwaiter().GetResult();
                }

            }
            catch (Exception e)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace,
                    "Salesforce", e.ToString());
                throw new SalesforceException("Error parsing response: " + e.Message, e, "");
            }

            return message;
        }
    }
}
