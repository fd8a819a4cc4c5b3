/*
 * Moves a workflow action to Posted, applying any active redirect of its user, and notifies the
 * assigned user. The action is kept in a field so the notifier can build the message text from the
 * action's document and initiator.
 */
using System;
using System.Net.Mail;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Membership;
using Pelrobex.Log;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    internal class RequestAuthorisation : WorkflowBase, IAuthorisationAction, IUserNotification
    {
        private WorkflowAction _action;

        public void Process(WorkflowAction action, string noteComment)
        {
            // The field must be set before NotifyUser, since GetNotification and WorkflowDocument
            // both read it.
            _action = action;
            action.Status = WorkflowDocumentStatus.Posted;
            // The request time is recorded as the last reminder.
            action.LastReminder = DateTime.UtcNow;
            action.UserId = GetRedirectUserId(action);
            action.Update();

            NotifierFactory.WorkflowNotifier.NotifyUser(this, action.UserId);
        }

        /// <summary>
        /// Do not send notification to user's own email address, rather to the 
        /// person that the issue is assigned to
        /// </summary>
        public string GetNotification()
        {
            string initiator = _action.Document.UserId;
            User user = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, initiator);
            // Falls back to the raw user id when no User record is found for it.
            initiator = user != null ? user.UserName : initiator;
            return string.Format(WorkflowRsrc.REQUEST_AUTHORISATION_NOTIFICATION,
                    _action.Document.NaturalId, initiator);
        }

        public WorkflowDocumentStatus GetNotificationType()
        {
            return WorkflowDocumentStatus.Posted;
        }

        public WorkflowDocument WorkflowDocument { 
            get { return _action.Document; }
        }

        /// <summary>
        /// GetRedirectUser returns the same user when no redirect is active, so a note is added
        /// only when the target differs. A null result means the redirect target could not be
        /// loaded; an invalid-redirect note is then added and the action stays with the original
        /// user.
        /// </summary>
        private string GetRedirectUserId(WorkflowAction action)
        {
            User origUser = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, action.UserId);
            User newUser = WorkflowUser.GetRedirectUser(origUser);
            if (newUser != null)
            {
                if (origUser.UserId != newUser.UserId)
                {
                    CreateNote(action.Document, WorkflowRsrc.REDIRECT_AUTH,
                        string.Format(WorkflowRsrc.REDIRECT_AUTH_COMMENT, origUser.UserName, newUser.UserName));
                }
                return newUser.UserId;
            }
            CreateNote(action.Document, WorkflowRsrc.REDIRECT_AUTH,
                string.Format(WorkflowRsrc.REDIRECT_AUTH_COMMENT_INVALID_REDIRECT,
                    origUser.WorkflowPreferences.ReassignAuthorisationsTo));
            return origUser.UserId;
        }
    }
}
