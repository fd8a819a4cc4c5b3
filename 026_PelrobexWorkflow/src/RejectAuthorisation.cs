/*
 * Rejects an authorisation and sends its document back to its owner. An empty or null comment
 * throws before anything changes. Otherwise the action is marked Rejected and a note carrying the
 * comment is saved on the document. The document's remaining Pending actions are then deleted, and
 * RejectDocument returns the document to Saved and notifies its owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Linq;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Action to reject an authorisation
    /// </summary>
    public class RejectAuthorisation : WorkflowBase, IAuthorisationAction
    {
        private WorkflowAction _action;
        private string _comment;

        /// <summary>
        /// Processes the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        public void Process(WorkflowAction action, string noteComment)
        {
            _action = action;
            _comment = noteComment;
            if(string.IsNullOrEmpty(noteComment))
            { throw new WorkflowException(WorkflowRsrc.REJECT_DOCUMENT_EMPTY_COMMENT); }
            action.Status = WorkflowDocumentStatus.Rejected;
            action.Update();
            CreateNote(action.Document, WorkflowRsrc.REJECT_AUTH_RESPONSE, noteComment);
            action.Document.Update();
            // The rejected action is already Rejected here, so the Pending-only query leaves it in
            // place and removes just the actions not yet requested.
            DeletePendingAuthorisations(action);
            ChangeDocumentStatus(action);
        }

        private readonly ISession _session = SessionBuilderFactory.CurrentBuilder.CurrentSession;
        private void DeletePendingAuthorisations(WorkflowAction action)
        {           
            IList<WorkflowAction> actions = (from t in _session.Query<WorkflowAction>()
                                             where t.Document == action.Document
                                                && t.Status == WorkflowDocumentStatus.Pending
                                             select t).ToList();
            foreach (WorkflowAction delAction in actions)
            { delAction.Delete(); }
        }

        private void ChangeDocumentStatus(WorkflowAction action)
        {
            RejectDocument doc = new RejectDocument();
            // No transaction is passed, because RejectDocument only changes status and sends a
            // notification.
            doc.Process(action.Document, null, string.Empty);
        }
    }
}
