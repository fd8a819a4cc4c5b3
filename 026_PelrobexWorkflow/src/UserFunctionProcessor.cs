using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using NHibernate;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Removes a user and everything in workflow that refers to them.
    /// </summary>
    public class UserFunctionProcessor
    {
        /// <summary>
        /// Deletes the user.  This must be done through the workflow code
        /// as the user is attached to routings and workflow definitions
        /// </summary>
        /// <param name="user">The user.</param>
        public static void DeleteUser(User user)
        {
            // A user with Posted requests cannot be removed; those requests must be resolved
            // first.
            if (OutstandingAuthorisationCount(user) > 0)
            { throw new WorkflowException(WorkflowRsrc.CANNOT_DELETE_USER_OPEN_DOCS); }
            // Pending requests are cancelled and Saved documents deleted before the routes,
            // permissions and user are removed, so nothing still points at the user.
            CancelPendingRequests(user);
            DeleteOpenDocuments(user);
            DeleteAssignedRoutings(user);
            DeleteAssignedPermissions(user);
            user.WorkflowPreferences.Delete();
            user.Delete();
        }

        internal static int OutstandingAuthorisationCount(User user)
        {
            return HibernateQuery.Query<WorkflowAction>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.UserId == user.UserId && t.Status == WorkflowDocumentStatus.Posted).Count();
        }

        private static void CancelPendingRequests(User user)
        {
            IList<WorkflowAction> actions = HibernateQuery.Query<WorkflowAction>(
                    SessionBuilderFactory.CurrentBuilder)
                    .Where(t => t.UserId == user.UserId && t.Status == WorkflowDocumentStatus.Pending)
                    .ToList();
            foreach (WorkflowAction action in actions)
            { new CancelRequest().Process(action, string.Empty); }
        }

        private static void DeleteOpenDocuments(User user)
        {
            IList<WorkflowDocument> documents = HibernateQuery.Query<WorkflowDocument>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.Status == WorkflowDocumentStatus.Saved && t.UserId == user.UserId)
                .ToList();

            // Only Saved documents are deleted here; Posted ones were already ruled out by the
            // outstanding count check.
            foreach (WorkflowDocument doc in documents)
            { new DeleteDocument().Process(doc, null, string.Empty); }
        }

        private static void DeleteAssignedPermissions(User user)
        {
            // forget about removing bits from the permission - delete the whole lot
            IList <WorkflowUserPermission> perms = HibernateQuery.Query<WorkflowUserPermission>(
                SessionBuilderFactory.CurrentBuilder).Where(t => t.User.UserId == user.UserId).ToList();
            foreach (WorkflowUserPermission perm in perms)
            { perm.Delete(); }
        }

        private static void DeleteAssignedRoutings(User user)
        {
            // removing routings is a bit more complicated, we must go through each routing, find
            // the userid selected, and removing it from the rule.
            IList<WorkflowDefinition> definitions = HibernateQuery.RetrieveAll<WorkflowDefinition>(
                SessionBuilderFactory.CurrentBuilder);
            foreach (WorkflowDefinition definition in definitions)
            {
                foreach (WorkflowRule rule in definition.Rules)
                {
                    //calculate priorities - we need to convert them from ICollection<T> to List<T>
                    List<int> priorities = new List<int>();
                    foreach (WorkflowRoute route in rule.Routes)
                        if (route.UserId == user.UserId)
                        { priorities.Add(route.Priority); }
                    // Removal runs from the highest position downward, for example positions 1 and
                    // 3 are removed as 3 then 1, so earlier removals do not shift later ones.
                    priorities.Reverse();
                    for (int i = 0; i < priorities.Count; i++)
                    { rule.Routes.RemoveAt(priorities[i]); }
                }
                definition.Update();
            }
        }
    }
}
