/*
 * Sends documents through a two-step pipeline. The first step builds the multipart body with
 * DocumentJSONWriter and posts it; the second parses the JSON reply and hands each result to
 * DocumentResponseParser for auditing and Id back-fill. The message object carries the iterator
 * state, the description and the raw response between the two steps. Callers send messages with
 * SendAsync, call Complete when done, and await Completion.
 */
using Newtonsoft.Json;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using System.Threading.Tasks;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class DocumentProcessor : IMessageProcessor
    {
        private readonly Pipeline<BaseMessage> _pipeline;
        private readonly IForceClient _client;
        private readonly eERPUpdateOperation _updateOp;
        private readonly bool _hierarchichal;

        internal DocumentProcessor(IForceClient client, TransformDefinition tfmDef, ITransformAuditController auditController, eERPUpdateOperation updateOp, bool hierarchichal)
        {
            _client = client;
            _updateOp = updateOp;
            _hierarchichal = hierarchichal;
            eTransformErrorAction errAction = tfmDef.AuditDefinition.ErrorAction;
            _pipeline = new Pipeline<BaseMessage>(errAction)
                /* needs to be serial, JSON is not thread-safe */
                .IOBoundStep(message => ProcessTranactionTree(message, tfmDef, client, auditController, errAction))
                // we can parallelise the output to the destination
                .CPUBoundStep(message => Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(async () => await PostProcessTransactionTree(message, tfmDef, auditController)))
                .HandleCompletion(auditController, tfmDef.TransformId);
        }

        public async Task SendAsync(BaseMessage message)
        {
            await _pipeline.SendAsync(message);
        }
        public void Complete() => _pipeline.Complete();

        public Task Completion { get => _pipeline.Completion; }

        /// <summary>
        /// A failure while building the body is traced and rethrown as SalesforceException. A
        /// SalesforceException from the post is not rethrown: the message is flagged IsError and
        /// the exception text becomes the Response passed to the next step. Other post failures are
        /// traced and rethrown. A non-null response is traced in full.
        /// </summary>
        private BaseMessage ProcessTranactionTree(BaseMessage message, TransformDefinition tfmDef, IForceClient client, ITransformAuditController auditController, eTransformErrorAction errAction = eTransformErrorAction.eTransformErrorActionRejectRecord)
        {

            byte[] payload = null;
            var deserialisedMessage = string.Empty;

            try
            {
                var documentWriter = new DocumentJSONWriter(client, _updateOp);
                payload = documentWriter.Process(message.State, message.Description, auditController, errAction);
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", ex.ToString());
                throw new SalesforceException("Error creating post body.", ex, "", "");
            }

            try
            {
  
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", "Request");

                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", $"Binary data of length: {payload.Length}");

                message.Response = client.PostMultipart(payload, DocumentJSONWriter.BOUNDARY_NAME);
            }
            catch (SalesforceException sfEx)
            {
                message.IsError = true;
                message.Response = sfEx.Message;
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", ex.ToString());
                throw new SalesforceException("Error posting to Salesforce", ex, "", deserialisedMessage);
            }

            if (message.Response != null)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", $"Response");
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", message.Response);
            }
            return message;
        }

        /// <summary>
        /// Expects Response to be a JSON array of results, read in the same order the parser walks
        /// the transactions. After parsing, Response is cleared. A continuation message is then
        /// sent back into the start of the pipeline for another write-and-post pass before this
        /// step returns.
        /// </summary>
        private async Task<BaseMessage> PostProcessTransactionTree(BaseMessage message, TransformDefinition tfmDef, ITransformAuditController auditController)
        {
            var response = new DocumentResultRoot();


            try
            {
                response.documentResponse = JsonConvert.DeserializeObject<System.Collections.Generic.List<DocumentResult>>(message.Response);
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", ex.ToString());
                throw new SalesforceException("Error deserialising json", ex, "", "");
            }
            try
            {
                var responseParser = new DocumentResponseParser(_client, tfmDef, _updateOp, auditController);
                responseParser.Process(message.State, message.Description, response);

                message.Response = string.Empty;

                if (message.IsContinuation)
                {
                    await SendAsync(message);
                }

                return message;
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, "Salesforce", ex.ToString());
                throw new SalesforceException("Error parsing response: " + ex.Message, ex, "", "");
            }
        }

    }
}
