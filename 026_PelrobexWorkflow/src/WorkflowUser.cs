using System;
using System.Collections.Generic;
using Pelrobex.Membership;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Log;

namespace Pelrobex.Workflow
{
    /// <summary>
    /// Provides the methods to manage/get the current workflow user 
    /// </summary>
    public class WorkflowUser
    {
        public static bool IsWorkflowUser
        {
            get { return MembershipHelper.GetHibernateUser().WorkflowPreferences != null; }
        }

        public static bool IsWorkflowOnlyUser
        {
            get 
            {
                User user = MembershipHelper.GetHibernateUser();
                return (user.WorkflowPreferences!=null && user.WorkflowPreferences.WorkflowOnlyUser);
            }
        }

        public static WorkflowUserPreferences CurrentUserPreferences
        {
            get { return MembershipHelper.GetHibernateUser().WorkflowPreferences; }
        }

        /// <summary>
        /// Returns only users that have workflow preferences; users without preferences are removed
        /// from the loaded list.
        /// </summary>
        public static IList<User> WorkflowUsers
        {
            get
            {
                // Get all users that are workflow users:
                IList<User> users = HibernateQuery.RetrieveAll<User>(SessionBuilderFactory.CurrentBuilder);
                for (int i = 0; i < users.Count; i++)
                {
                    if (users[i].WorkflowPreferences == null)
                    {
                        // Removing shifts the next user into index i, so i is stepped back to
                        // check that slot again.
                        users.RemoveAt(i);
                        i--;
                    }
                }
                return users;
            }
        }

        /// <summary>
        /// Checks if the user has an active redirect, if so it is the redirectable
        /// user that is returned.
        /// WARNING: DOES NOT CHECK IF USER SHOULD HAVE ACCESS TO AUTHS OF REDIRECTABLE
        /// USER - THIS IS CHECKED ONCE THE WORKFLOW STATUS FOR AN ACTION IS BEING UPDATED 
        /// </summary>
        /// <param name="user">current user</param>
        /// <returns>user auths should be routed to</returns>
        public static User GetRedirectUser(User user)
        {
            // A redirect applies only while ReassignAuthorisationsTo is non-empty and ReassignEnd
            // is not yet past; otherwise the user keeps their own authorisations.
            WorkflowUserPreferences pref = user.WorkflowPreferences;
            if (pref.ReassignAuthorisationsTo == string.Empty ||
                    pref.ReassignEnd < DateTime.Now)
            { return user; }

            // The lookup result is returned as is; callers must handle a user that cannot be
            // retrieved.
            return HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder,
                pref.ReassignAuthorisationsTo);
        }

        /// <summary>
        /// Creates a redirect for the user's authorisations.
        /// WARNING: USE WITH CARE IF AN AUTH IS IN WORKFLOW WHILST IT IS REDIRECTED WILL
        /// RESULT IN WORFKLOW EXCEPTIONS AS THERE IS NO PROVISION TO CHANGE THE USER DURING
        /// AN ISSUE (RequestAuthorisation), IT CAN BE ADDED TO THE USER BUT THE INITIAL
        /// NOTIFICATION WILL BE SENT TO THE ORIGINAL USER - CAN'T REASSIGN COMPLETELY BECAUSE
        /// THE ORIGINAL USER ID WILL RESULT IN A WORKFLOW EXCEPTION TO SAY THEY DON'T HAVE ACCESS
        /// </summary>
        /// <param name="redirectFrom">user currently having auths</param>
        /// <param name="redirectTo">user new auths should be gotten by</param>
        public static void SetUserAuthorisationRedirect(User redirectFrom,
            User redirectTo, DateTime validTo)
        {
            //find the actual date that was selected if valid, which is the 
            // difference between the current date and the following date at midnight
            // e.g. 6th October 07:54:33 + 1 day - 7th October 00:00:00

            validTo = new DateTime(validTo.Year, validTo.Month, validTo.Day).AddDays(1);
            // Because validTo is moved to the following midnight, choosing today still passes this
            // check.
            if (validTo < DateTime.Now)
            { throw new ArgumentException(WorkflowRsrc.REDIRECT_AUTH_VALID_TO_IN_PAST); }

            // A redirect is refused while the source user has Posted authorisations, because
            // requests already issued to them would not follow the redirect.
            if (UserFunctionProcessor.OutstandingAuthorisationCount(redirectFrom) > 0)
            {
                throw new WorkflowException(WorkflowRsrc.REDIRECT_AUTH_USER_OPEN_DOCS);
            }

            //then set the user's redirect fields
            WorkflowUserPreferences pref = redirectFrom.WorkflowPreferences;
            // Start is stamped now and end is the midnight after the chosen day, so the chosen day
            // is fully included.
            pref.ReassignAuthorisationsTo = redirectTo.UserId;
            pref.ReassignStart = DateTime.Now;
            pref.ReassignEnd = validTo;

            pref.Update();
        }
    }
}
