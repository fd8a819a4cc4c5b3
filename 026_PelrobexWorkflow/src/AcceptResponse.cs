using System.Linq;
using NHibernate.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Workflow action that accepts an authorisation response.
    /// </summary>
    public class AcceptResponse : WorkflowBase, IAuthorisationAction
    {
        #region Plugin members

        /// <summary>
        /// Processes the specified action.
        /// </summary>
        /// <param name="action">The parent <see cref="WorkflowAction"/>.</param>
        /// <param name="noteComment"></param>
        public void Process(WorkflowAction action, string noteComment)
        {
            // The action is marked approved and saved before the next request is looked up; the
            // routes still waiting their turn are the Pending actions PostDocument created.
            action.Status = WorkflowDocumentStatus.Approved;
            action.Update();
            CreateNote(action.Document, WorkflowRsrc.ACCEPT_AUTH_RESPONSE, noteComment);
            action.Document.Update();
            RaiseNextActionRequest(action);
        }
        
        /// <summary>
        /// When no request remains, the whole document is accepted; otherwise the first remaining
        /// request is raised.
        /// </summary>
        private void RaiseNextActionRequest(WorkflowAction action)
        {
            var actionRequests = from t in _session.Query<WorkflowAction>()
                                 where t.Document.Id == action.Document.Id &&
			                             t.Status == WorkflowDocumentStatus.Pending
                                 select t;
            if (actionRequests.Count() == 0)
            {
                new AcceptAuthorisation().Process(action.Document, null, string.Empty);
            }
            else
            {
                new RequestAuthorisation().Process(actionRequests.First(), string.Empty);
            }
        }

        #endregion Plugin members
	
        #region Fields

        /// <summary>
        /// The session is captured at construction, so this object must be created while a session
        /// is bound and used only within it.
        /// </summary>
        private readonly NHibernate.ISession _session = SessionBuilderFactory.CurrentBuilder.CurrentSession;
        #endregion Fields
    }
}
