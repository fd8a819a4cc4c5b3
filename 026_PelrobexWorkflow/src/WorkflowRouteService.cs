using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Membership;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Contains methods for managing the routes for a <see cref="WorkflowDefinition"/>
    /// </summary>
    public class WorkflowRouteService
    {
        /// <summary>
        /// Deletes a routing
        /// </summary>
        /// <param name="route">The route to delete</param>
        public void Delete(WorkflowRoute route)
        {
            // The route is removed through its rule's collection, so the change is persisted only
            // when the rule or its definition is saved.
            WorkflowRule rule = route.Rule;
            rule.Routes.Remove(route);
        }

        /// <summary>
        /// Changes the assigned user to the given route.
        /// </summary>
        /// <param name="route">The route.</param>
        /// <param name="newUserId">New id of the user.</param>
        public void ChangeAssignedUser(WorkflowRoute route, string newUserId)
        {
            if (route.UserId != newUserId)
            {
            }
        }

        /// <summary>
        /// Counts the workflow actions still Posted to the route's user under the route's workflow definition.
        /// </summary>
        internal static int OutstandingAuthorisationCount(WorkflowRoute route)
        {
            return HibernateQuery.Query<WorkflowAction>(SessionBuilderFactory.CurrentBuilder)
                .Where(t => t.UserId == route.UserId && t.Definition.Id == route.Rule.Definition.Id && t.Status == WorkflowDocumentStatus.Posted).Count();
        }
    }
}
