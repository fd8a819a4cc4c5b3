/*
 * Sends each message's transactions to Salesforce through a two-step dataflow pipeline. The first,
 * I/O-bound step writes a composite request body from the message's iterator state and posts it.
 * The second, CPU-bound step deserialises the reply and hands it to the response parser. Results
 * travel on the message itself: Response holds the reply text or an error text, and IsError marks
 * a post that the client rejected. A message flagged as a continuation is sent back into the
 * pipeline after parsing, so it can go round several times. Callers send messages, call Complete,
 * then await Completion.
 */
using Pelrobex.Log;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Connectors.Salesforce.Dataflow.Model;
using ErrorEntry = Pelrobex.Log.Model.ErrorEntry;

namespace Pelrobex.Connectors.Salesforce.Dataflow
{
    internal class CompositeProcessor : IMessageProcessor
    {
        /// <summary>
        /// Built once in the constructor. The configured error action decides, at the end of the
        /// pipeline, whether a failed message is rethrown or dropped.
        /// </summary>
        private readonly Pipeline<BaseMessage> _pipeline;
        private readonly IForceClient _client;
        private readonly eERPUpdateOperation _updateOp;
        private readonly bool _hierarchichal;

        internal CompositeProcessor(
            IForceClient client, 
            TransformDefinition tfmDef, 
            ITransformAuditController auditController,
            eERPUpdateOperation updateOp,
            bool hierarchichal)
        {
            _client = client;
            _updateOp = updateOp;
            _hierarchichal = hierarchichal;

            eTransformErrorAction errAction = tfmDef.AuditDefinition.ErrorAction;

            // The writer step is always given Continue as its error action, whatever the
            // configured action is. The configured action only reaches the pipeline and the
            // parser.
            _pipeline = new Pipeline<BaseMessage>(errAction)
                .IOBoundStep(message => ProcessTranactionTree(
                    message, 
                    tfmDef, 
                    client, 
                    auditController, 
                    eTransformErrorAction.eTransformErrorActionContinue))
                .CPUBoundStep(message => PostProcessTransactionTree(message, tfmDef, auditController))
                .HandleCompletion(auditController, tfmDef.TransformId);
        }

        public async Task SendAsync(BaseMessage message)
        {
            await _pipeline.SendAsync(message);
        }

        public void Complete() => _pipeline.Complete();

        public Task Completion => _pipeline.Completion;

        private BaseMessage ProcessTranactionTree(
            BaseMessage message,
            TransformDefinition tfmDef,
            IForceClient client, 
            ITransformAuditController auditController, 
            eTransformErrorAction errAction = eTransformErrorAction.eTransformErrorActionContinue)
        {
            // Both start empty so that the exceptions below can carry whatever text exists at the
            // point of failure. If the writer throws, the wrapped exception carries an empty body.
            string requestBody = string.Empty;
            string response = string.Empty;
            
            try
            {
                CompositeJSONWriter writer = new CompositeJSONWriter(
                    client: client, 
                    updateOp: _updateOp,
                    hierarchichal: _hierarchichal);
                
                requestBody = writer.Process(
                    state: message.State,
                    description: message.Description,
                    auditController: auditController, 
                    errAction: errAction);
            }
            catch(Exception ex)
            {
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    ex.ToString());
                
                throw new SalesforceException("Error creating post body.", ex, requestBody, "");
            }

            try
            {     
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    $"Request: [{requestBody}]");

                // The raw reply is stored on the message for the post-processing step. Nothing is
                // parsed here.
                message.Response = client.PostComposite(requestBody);              
            }
            catch(SalesforceException sex)
            {
                message.IsError = true;
                message.Response = sex.Message;
            }
            catch(Exception ex)
            {
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    ex.ToString());

                // Any other failure is wrapped together with the request body, so the exception
                // shows exactly what was posted.
                throw new SalesforceException("Error posting to Salesforce", ex, requestBody, response);
            }
            
            // Response can still be null here, for example when PostComposite returned null, and
            // then no response trace is written.
            if(message.Response != null)
            {
                auditController.WriteTrace(
                tfmDef.TransformId, 
                TraceType.PlainText, 
                TraceLevel.Trace, 
                "Salesforce", 
                $"Response: [{message.Response}]");
            }

            return message;
        }

        private BaseMessage PostProcessTransactionTree(
            BaseMessage message, 
            TransformDefinition tfmDef, 
            ITransformAuditController auditController)
        {
            // Stays null until the reply has been deserialised. It is then passed whole to the
            // parser.
            CompositeResponseRoot responseRoot = null;

            if(message.IsError)
            {
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    $"Error response: [{message.Response}]");

                // Every record of the batch is audited with the error; under Stop the run then ends.
                var errors = new List<ErrorEntry> { new ErrorEntry { ErrorReason = message.Response, ResultCode = "Salesforce" } };
                // A fresh iterator over the message's state visits each transaction. Every one
                // receives the same single error entry.
                var transactions = new TransactionIterator(message.State, Version6Helper.ConfigurationServices);
                while(transactions.Read())
                {
                    auditController.OnError(tfmDef.TransformId, errors, transactions.Item());
                }

                // The error is audited before the throw, so records are logged even when the run
                // stops.
                if(tfmDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                {
                    throw new SalesforceException(message.Response, "", "");
                }

                // The message still moves on after an error under Continue or RejectRecord, and it
                // is never parsed.
                return message;
            }
            
            try
            {
                // When the post failed, Response holds an error text rather than JSON, so such
                // messages are returned above before this call.
                responseRoot = JsonConvert.DeserializeObject<CompositeResponseRoot>(message.Response);
            }
            catch(Exception ex)
            {
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    ex.ToString());

                throw new SalesforceException("Error deserialising json", ex, "","");
            }

            try
            {                
                // A new parser is built for each message. It shares the client, update operation
                // and hierarchy flag with the writer step, so requests and replies are read the
                // same way.
                CompositeResponseParser parser = new CompositeResponseParser(
                        client: _client, 
                        transformDef: tfmDef, 
                        updateOperation: _updateOp,
                        auditController: auditController,
                        hierarchichal: _hierarchichal);
                
                parser.Process(
                    state: message.State,
                    description: message.Description,
                    responses: responseRoot);

                // The response is cleared before any resend, so a continuation does not carry the
                // previous reply into its next post.
                message.Response = string.Empty;

                if(message.IsContinuation)
                {
                    // This blocks the post-processing step until the pipeline's first block
                    // accepts the message. Under Abort, once the pipeline's shared completion
                    // source is cancelled or faulted, the message is not resent.
                    SendAsync(message).GetAwaiter().GetResult();
                }
            }
            catch(Exception ex)
            {
                auditController.WriteTrace(
                    tfmDef.TransformId, 
                    TraceType.PlainText, 
                    TraceLevel.Trace, 
                    "Salesforce", 
                    ex.ToString());
                
                // Every parsing failure, including one the parser raises for an Abort, is wrapped
                // here, and its message is prefixed.
                throw new SalesforceException($"Error parsing response: {ex.Message}", ex, "", "");
            }

            return message;
        }
    }
}
