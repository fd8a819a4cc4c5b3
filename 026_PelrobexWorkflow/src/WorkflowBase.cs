/*
 * Gives workflow actions a shared way to add notes to a document.
 */
using System;
using Pelrobex.Utils.Entities;
using Pelrobex.Membership;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    public class WorkflowBase
    {
        const string WKFLOW_COMMENT_FMT = "{0}{1}{2}";

        /// <summary>
        /// Creates a note in the document.
        /// </summary>
        /// <param name="workflowDocument">The workflow document.</param>
        /// <param name="workflowAction">The workflow action.</param>
        protected void CreateNote(WorkflowDocument workflowDocument, string workflowAction, string comment)
        {
            // The note is the action text alone, or the action text and the comment on separate
            // lines joined by Environment.NewLine; for example, action "Posted" with comment "ok"
            // gives "Posted", a line break, then "ok".
            string note = workflowAction;
            if (!string.IsNullOrEmpty(comment))
            {
                note = string.Format(WKFLOW_COMMENT_FMT, workflowAction, Environment.NewLine, comment);
            }
            WorkflowNote workflowNote = new WorkflowNote()
            {
                Note = note,
                Document = workflowDocument,
                UserId = Security.CurrentUser
            };
            // The note is only added to the document's Notes collection here; it is not saved
            // through its own Update call.
            workflowDocument.Notes.Add(workflowNote);
        }
    }
}
