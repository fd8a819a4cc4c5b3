/*
 * Posts each BaseMessage to the Salesforce tree endpoint through a single-step, single-threaded
 * pipeline and audits the result. For each message, the step builds a non-hierarchical tree JSON
 * body from the message's transactions, posts it for the message's object and then parses the
 * reply so each transaction gets its audit events. A SalesforceException from the post is kept on
 * the message instead of being thrown, and its text goes through the same parsing path. Any other
 * failure is traced and rethrown as a SalesforceException. The pipeline's error action comes from
 * the transform's audit definition. Callers send messages, call Complete and then await
 * Completion.
 */
using Pelrobex.Log;
using System;
using Pelrobex.Connectors.Salesforce.Model;
using System.Threading.Tasks;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Newtonsoft.Json;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    /// <summary>
    /// This message processor will send a request to Salesforce along with the appropriate audit handling.
    /// It is a flat-structure update only processor where each message is processed serially.
    /// </summary>
    internal class TreeProcessorFlat : IMessageProcessor
    {
        private const string TRANSFORM_NAME = "Salesforce";

        private readonly IForceClient _client;
        private readonly eERPUpdateOperation _updateOp;
        private readonly Pipeline<BaseMessage> _pipeline;

        internal TreeProcessorFlat(
            IForceClient client,
            eERPUpdateOperation updateOp,
            TransformDefinition tfmDef,
            ITransformAuditController auditController
            )
        {
            _client = client;
            _updateOp = updateOp;
            // A single step means messages are processed one at a time, in order. HandleCompletion
            // is given the audit controller and transform id.
            _pipeline = new Pipeline<BaseMessage>(tfmDef.AuditDefinition.ErrorAction)
             .SingleThreadedStep(message => ProcessTranactionTree(message, tfmDef, client, auditController))
             .HandleCompletion(auditController, tfmDef.TransformId);
        }

        public async Task SendAsync(BaseMessage message) => await _pipeline.SendAsync(message);

        public Task Completion => _pipeline.Completion;

        public void Complete() => _pipeline.Complete();

        private BaseMessage ProcessTranactionTree(BaseMessage message, TransformDefinition tfmDef, IForceClient client, ITransformAuditController auditController)
        {
            string body = string.Empty;
            string errResponse = string.Empty; // holder for raw error response

            // pre-processing                 
            try
            {
                TreeJSONWriter jsonWriter = new TreeJSONWriter(client, _updateOp);
                // The writer reads the transactions through the message's saved iterator state and
                // returns the full request text.
                body = jsonWriter.Process(message.State, message.Description, auditController);
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                // If building the body failed, body is still empty when it is attached to the
                // exception.
                throw new SalesforceException($"Error creating post body. {ex.Message}", ex, body, string.Empty);
            }

            // processing
            try
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, $"Request: [{body}]");
                message.Response = client.PostTree(message.Description.name, body);
            }
            catch (SalesforceException ex)
            {
                message.IsError = true;
                // The error text replaces the response, so the parsing step below receives the
                // exception message instead of a tree response.
                message.Response = ex.Message;
            }
            catch (Exception ex)
            {
                auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, ex.ToString());
                throw new SalesforceException("Error posting to Salesforce", ex, body, errResponse);
            }
            auditController.WriteTrace(tfmDef.TransformId, TraceType.PlainText, TraceLevel.Trace, TRANSFORM_NAME, $"Response: [{message.Response}]");

            return PostProcessTransactionTree(message, tfmDef, auditController);
        }

        private BaseMessage PostProcessTransactionTree(BaseMessage message, TransformDefinition tfmDef, ITransformAuditController auditController)
        {
            CreateTreeResponse response = null;
            try
            {
                // A response that does not parse as a CreateTreeResponse is traced and rethrown as
                // a deserialisation error.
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
                TreeResponseParser responseParser = new TreeResponseParser(_client, tfmDef, auditController, message.Description, false);
                responseParser.Process(message.State, response);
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
