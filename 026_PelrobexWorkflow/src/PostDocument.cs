/*
 * Posts a Saved or Cancelled document and decides whether it needs authorisation. After the header
 * fields are set and the document is saved as Posted, it needs authorisation if it has no
 * matching-from document or its match is out of tolerance. It then takes the first rule whose
 * condition holds and creates an action for each route whose condition holds. Only the first such
 * action is requested straight away. If no authorisation is started, the document is closed
 * instead. Rule and route conditions are VBScript expressions evaluated against the transaction.
 */
using System;
using System.Net.Mail;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Data.Transform;
using Pelrobex.VBScriptParser;
using Pelrobex.Resources;
using Pelrobex.Security.Cryptography;
using Pelrobex.Log;
using Pelrobex.Resources.Logging;

namespace Pelrobex.Workflow
{
    public class PostDocument : WorkflowBase, IDocumentAction
    {
        private readonly ISessionBuilder _builder;
        private VBScriptEvaluator _evaluator;
        /// <summary>
        /// Initializes a new instance of the <see cref="PostDocument"/> class.
        /// </summary>
        public PostDocument()
        {
            _builder = SessionBuilderFactory.CurrentBuilder;
        }

        /// <summary>
        /// Processes the specified workflow document.
        /// </summary>
        /// <param name="workflowDocument">The workflow document.</param>
        /// <param name="transaction">The transaction.</param>
        /// <param name="comment">The comment.</param>
        public bool Process(WorkflowDocument workflowDocument, Transaction transaction, string comment)
        {
            // Documents in any other status, such as Posted or Closed, are refused before anything
            // is changed.
            if (workflowDocument.Status != WorkflowDocumentStatus.Saved
                && workflowDocument.Status != WorkflowDocumentStatus.Cancelled)
            { throw new WorkflowException(WorkflowRsrc.DOC_ACTION_INVALID_DOCUMENT_STATUS_POST); }

            workflowDocument.UpdatedBy = Security.CurrentUser;
            workflowDocument.Updated = DateTime.UtcNow;
            workflowDocument.Status = WorkflowDocumentStatus.Posted;
            DocumentFieldSetter.SetDocumentHeaderFields(workflowDocument, transaction);
            // The document is first written as Posted; it becomes Closed below only if no
            // authorisation is started.
            DocumentMatcher.UpdateMatchedDocument(workflowDocument, DocumentMatchingStatus.PendingMatch);
            CreateNote(workflowDocument, WorkflowRsrc.POST_DOCUMENT, comment);
            workflowDocument.Update();

            // Stays true unless actions are created, so the return value is true only when an
            // authorisation was started and the document remains Posted.
            bool postDone = true;
            if (RequiresAuthorisation(workflowDocument))
            {
                WorkflowRule rule = GetMatchingRule(workflowDocument, transaction);
                if (rule != null)
                {
                    CreateActions(workflowDocument, rule, transaction);
                    postDone = false;
                }
            }
            if (postDone)
            {
                workflowDocument.Status = WorkflowDocumentStatus.Closed;
                workflowDocument.Update();
            }
            return !postDone;
        }

        /// <summary>
        /// A document without a matching-from document always needs authorisation. With one, the
        /// transform definition for the document's instance is used to check the match; an
        /// out-of-tolerance match adds a re-authorisation note and returns true, while an
        /// in-tolerance match returns false, which closes the document.
        /// </summary>
        private bool RequiresAuthorisation(WorkflowDocument workflowDocument)
        {
            if (workflowDocument.MatchingFromDocument == null) { return true; }
            DocumentMatcher matcher = new DocumentMatcher(
                TransformDefinitionFactory.GetDefinitionForWorkflow(workflowDocument.Instance),
                workflowDocument.MatchingFromDocument);
            if (!matcher.MatchedTransactionInTolerance(workflowDocument))
            {
                CreateNote(workflowDocument, WorkflowRsrc.POST_DOCUMENT, WorkflowRsrc.DOCUMENT_MATCH_TOL_REAUTH_MSG);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With no rule on the document the id stays 0, so every rule is tried in collection order
        /// and the first whose condition holds wins. With a rule set, for example id 7 among rules
        /// 5 and 7, only rule 7 is evaluated, and null is returned if its condition fails.
        /// </summary>
        private WorkflowRule GetMatchingRule(WorkflowDocument workflowDocument, Transaction transaction)
        {
            int ruleId = 0;
            if (workflowDocument.WorkflowRule != null)
            { ruleId = workflowDocument.WorkflowRule.Id; }
            foreach (WorkflowRule rule in workflowDocument.Definition.Rules)
            {
                if (ruleId == rule.Id || ruleId == 0)
                {
                    if (EvaluateCondition(transaction, rule.Condition))
                    {
                        return rule;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Every route whose condition holds gets a Pending action saved for its user. If no route
        /// matches, the method throws after the document has already been saved as Posted.
        /// </summary>
        private void CreateActions(WorkflowDocument workflowDocument, WorkflowRule rule, Transaction transaction)
        {
            bool isFirst = true;
            int creates = 0;
            foreach (WorkflowRoute route in rule.Routes)
            {
                if (EvaluateCondition(transaction, route.Condition))
                {
                    WorkflowAction action = new WorkflowAction(_builder);
                    action.Definition = workflowDocument.Definition;
                    action.Document = workflowDocument;
                    action.UserId = route.UserId;
                    action.Status = WorkflowDocumentStatus.Pending;
                    action.Update();
                    // Only the first matching route is sent to RequestAuthorisation, which moves
                    // it to Posted and notifies the user; the others remain Pending.
                    if (isFirst)
                    {
                        new RequestAuthorisation().Process(action, string.Empty);
                        isFirst = false;
                    }
                    creates++;
                }
            }
            if (creates == 0)
            {
                throw new WorkflowException(string.Format(WorkflowRsrc.NO_MATCHING_ROUTES,
                    workflowDocument.Id, rule.Definition.Id, rule.RuleId));
            }
        }

        /// <summary>
        /// The evaluator is resolved on first use and reused for later conditions on the same
        /// instance.
        /// </summary>
        private bool EvaluateCondition(Transaction transaction, string condition)
        {
            if (_evaluator == null)
            {
                _evaluator = WorkflowServices.Resolve<VBScriptEvaluator>();
            }
            bool bResult = false;
            object tempResult = _evaluator.EvaluateInlineStatement(transaction, condition);
            // The result must print as a Boolean.TryParse value such as "True" or "false"; a
            // numeric result like 1 prints as "1" and throws, as does null.
            if (tempResult == null || !Boolean.TryParse(tempResult.ToString(), out bResult))
            { 
                throw new WorkflowException(WorkflowRsrc.CONDITION_RETURNED_NON_BOOL);
            }
            return bResult;
        }
    }
}
