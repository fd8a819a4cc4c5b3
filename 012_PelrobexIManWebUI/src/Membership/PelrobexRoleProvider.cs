// Missing class (named by the site's pages, declared nowhere): the role provider of the site. A role is an
// eSecurityRoles name, held per user and per job in USERAUTH (ROLEID is the role's value).
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Security;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Membership
{
    /// <summary>
    /// Every query opens its own SQL connection and gets its parameters from Command, so role names
    /// must be eSecurityRoles names: Enum.Parse turns each into the stored ROLEID number and throws
    /// on any other name.
    /// </summary>
    public class PelrobexRoleProvider : RoleProvider
    {
        public override string ApplicationName { get; set; }

        /// <summary>
        /// These job-scoped overloads sit outside the RoleProvider base and also filter USERAUTH by
        /// JOBID.
        /// </summary>
        public string[] GetUsersInRole(string roleName, string jobId)
        {
            return Query("select USERID from USERAUTH where ROLEID = @role and JOBID = @job", roleName, jobId, null).ToArray();
        }

        public bool IsUserInRole(string username, string roleName, string jobId)
        {
            return Query("select USERID from USERAUTH where ROLEID = @role and JOBID = @job and USERID = @user", roleName, jobId, username).Any();
        }

        public void AddUsersToRoles(string[] usernames, string[] roleNames, string jobId)
        {
            // Inserts one USERAUTH row for each role and user pair, each over its own connection;
            // two roles and three users make six inserts, each with an empty application id.
            foreach (string role in roleNames)
                foreach (string user in usernames)
                    Execute("insert into USERAUTH (JOBID, USERID, ROLEID, APPLICATIONID) values (@job, @user, @role, @app)", role, jobId, user);
        }

        public void RemoveUsersFromRoles(string[] usernames, string[] roleNames, string jobId)
        {
            // Deletes each role and user pair within the given job only, so the same user's rows
            // in other jobs remain.
            foreach (string role in roleNames)
                foreach (string user in usernames)
                    Execute("delete from USERAUTH where ROLEID = @role and JOBID = @job and USERID = @user", role, jobId, user);
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            // Without a job, any job counts: a single USERAUTH row for the user and the role is
            // enough.
            return Query("select USERID from USERAUTH where ROLEID = @role and USERID = @user", roleName, null, username).Any();
        }

        public override string[] GetUsersInRole(string roleName)
        {
            // distinct, because one user can hold the same role in several jobs.
            return Query("select distinct USERID from USERAUTH where ROLEID = @role", roleName, null, null).ToArray();
        }

        public override string[] GetRolesForUser(string username)
        {
            // Tests each eSecurityRoles name in turn, one query per role, and keeps the roles the
            // user holds in some job.
            return Enum.GetNames(typeof(eSecurityRoles)).Where(r => IsUserInRole(username, r)).ToArray();
        }

        public override string[] GetAllRoles()
        {
            return Enum.GetNames(typeof(eSecurityRoles));
        }

        public override bool RoleExists(string roleName)
        {
            return Enum.IsDefined(typeof(eSecurityRoles), roleName);
        }

        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }

        /// <summary>
        /// Every command gets all four parameters even when its SQL uses fewer; a null job or user
        /// is sent as DBNull.
        /// </summary>
        private static SqlCommand Command(SqlConnection connection, string sql, string roleName, string jobId, string user)
        {
            var command = new SqlCommand(sql, connection);
            command.Parameters.AddWithValue("@role", (int)Enum.Parse(typeof(eSecurityRoles), roleName));
            command.Parameters.AddWithValue("@job", (object)jobId ?? DBNull.Value);
            command.Parameters.AddWithValue("@user", (object)user ?? DBNull.Value);
            command.Parameters.AddWithValue("@app", string.Empty);
            return command;
        }

        private static List<string> Query(string sql, string roleName, string jobId, string user)
        {
            var result = new List<string>();
            using (var connection = new SqlConnection(PelrobexDataUtils.ConnectionString()))
            {
                connection.Open();
                using (var reader = Command(connection, sql, roleName, jobId, user).ExecuteReader())
                    while (reader.Read())
                        result.Add(reader.GetString(0).Trim());
            }
            return result;
        }

        private static void Execute(string sql, string roleName, string jobId, string user)
        {
            using (var connection = new SqlConnection(PelrobexDataUtils.ConnectionString()))
            {
                connection.Open();
                Command(connection, sql, roleName, jobId, user).ExecuteNonQuery();
            }
        }
    }
}
