using System;
using System.Linq;
using Pelrobex.Membership;
using Pelrobex.Utils.Entities;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Criterion;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Security is a centralised class providing static methods and members for Workflow security.
    /// </summary>
    public class Security
    {
        /// <summary>
        /// Gets the Id of the user that is logged in.
        /// </summary>
        /// <value>The name of the current user.</value>
        public static string CurrentUser
        {
            get { return MembershipHelper.GetCurrentUserId(); }
        }

        /// <summary>
        /// Aggregates the user permissions - this includes getting the permission
        /// from the specific user and returning a bitwise or of all
        /// fields.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public static WorkflowPermission AggregateUserPermissions(
                    string userId, WorkflowInstance instance)
        {
            //get all where user is set
            IQueryable<WorkflowUserPermission> perms = from t in HibernateQuery.Query<WorkflowUserPermission>(
                        SessionBuilderFactory.CurrentBuilder)
                     where t.Definition.Id == instance.Definition.Id
                     && t.User.UserId == userId
                     select t;
            //calculate permissions by 'ORing' them
            WorkflowPermission permission = default(WorkflowPermission);
            if (perms.Count() > 0)
            {
                foreach (WorkflowUserPermission entry in perms)
                { permission |= entry.Permission; }
            }
            return permission;
        }

        /// <summary>
        /// Each settable flag is turned on if it is selected and off if not; flags outside
        /// setablePermissions are left unchanged.
        /// </summary>
        public static void SetPermissions(WorkflowDefinition workflowDefinition,
            WorkflowUserPermission userPermission, 
            WorkflowPermission[] setablePermissions, WorkflowPermission[] selectedPermissions)
        {
            WorkflowPermission perm = userPermission.Permission;
            for (int i = 0; i < setablePermissions.Length; i++)
            {
                WorkflowPermission test = setablePermissions[i];
                if (selectedPermissions.Contains(test))
                {
                    // A multi-bit flag counts as set only when all of its bits are present, so a
                    // partly set flag gets its missing bits added.
                    if ((perm & test) != test)
                    { perm |= setablePermissions[i]; }
                }
                else
                {
                    // A flag is cleared only when all of its bits are set; a partly set multi-bit
                    // flag is left as it is.
                    if ((perm & test) == test)
                    { perm &= ~test; }
                }
            }

            userPermission.Permission = perm;
            userPermission.Update();
        }

        public static void AddPermissions(WorkflowUserPermission userPermission,
            params WorkflowPermission[] permissionsToAdd)
        {
            WorkflowPermission perm = userPermission.Permission;
            for (int i = 0; i < permissionsToAdd.Length; i++)
            {
                WorkflowPermission test = permissionsToAdd[i];
                if ((perm & test) != test)
                { perm |= permissionsToAdd[i]; }
            }
            userPermission.Permission = perm;
            userPermission.Update();
        }

        public static void RemovePermissions(WorkflowUserPermission userPermission,
            params WorkflowPermission[] permissionsToRemove)
        {
            WorkflowPermission perm = userPermission.Permission;
            for (int i = 0; i < permissionsToRemove.Length; i++)
            {
                WorkflowPermission test = permissionsToRemove[i];
                // Same rule as SetPermissions: only a fully present flag is removed.
                if ((perm & test) == test)
                { perm &= ~test; }
            }
            userPermission.Permission = perm;
            userPermission.Update();
        }
    }
}
