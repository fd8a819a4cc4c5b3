using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;


namespace Pelrobex.Workflow
{
    /// <summary>
    /// Workflow Cancel Action.
    /// </summary>
    internal class CancelRequest : IAuthorisationAction, IUserNotification
    {
        #region Methods

        /// <summary>
        /// Valid only after Process has run; before that _action is null and this getter throws.
        /// </summary>
        public Pelrobex.Utils.Entities.WorkflowDocument WorkflowDocument
        {
            get { return _action.Document; }
        }
	
        /// <summary>
        /// Processes the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="noteComment"></param>
        public void Process(WorkflowAction action, string noteComment)
        {
            // The message is built before the delete so the document's id is still read from a
            // live action.
            _action = action;
            _notificationMsg = string.Format(WorkflowRsrc.CANCEL_REQUEST_NOTIFICATION, action.Document.NaturalId);
            // no longer need the action so delete it
            _action.Delete();
            // Status is read after Delete; only an action that was actively awaiting authorisation
            // triggers a notification to the current user.
            if (_action.Status == WorkflowDocumentStatus.Posted)
            {
                // current user has cancelled the active authorisation, notify the users that they can continue processing
                NotifierFactory.WorkflowNotifier.NotifyUser(this, Security.CurrentUser);
            }
        }

        /// <summary>
        /// Gets the notification.
        /// </summary>
        /// <returns></returns>
        public string GetNotification()
        {
            return _notificationMsg;
        }

        /// <summary>
        /// Gets the type of the notification.
        /// </summary>
        /// <returns></returns>
        public WorkflowDocumentStatus GetNotificationType()
        {
            return WorkflowDocumentStatus.Cancelled;
        }

        #endregion Methods
        
		#region Fields

		private WorkflowAction _action;
        private string _notificationMsg;
        #endregion Fields
    }
}
