using System;
using System.DirectoryServices;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Security
{
    public class UserIdentity
    {
        #region [Constants]
        private const string LOCAL_DOMAIN = ".";
        private const char DOMAIN_SEPARATOR = '\\';
        #endregion

        # region [Public Methods]

        /// <summary>
        /// Domain of User
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Is this user a local user
        /// </summary>
        public bool LocalDomain
        {
            get { return IsDomainLocal(Domain); }
        }

        /// <summary>
        /// Login name of User (excluding the domain)
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Full Name
        /// </summary>
        public string FullName { get; set; }

        /// <summary>
        /// Password
        /// </summary>
        public string Password { get; set; }


        /// <summary>
        /// Is the user name in UPN format. ie name@domain
        /// </summary>
        public bool IsUPN { get; private set; }

        /// <summary>
        /// Retrieve a login that can be used by the system to login the user
        /// </summary>
        public string QualifiedLogin
        {
            get
            {
                if (IsUPN)
                {
                    return UserName;
                }
                return LocalDomain ? Environment.MachineName + DOMAIN_SEPARATOR + UserName : Domain + DOMAIN_SEPARATOR + UserName;
            }
        }

        /// <summary>
        /// Retrieve the resolved (domain first) name of the user
        /// </summary>
        /// <returns></returns>
        public string GetResolvedName()
        {
            // Get directory entry for user
            DirectoryEntry de = UserAccount.UserDirectoryEntry(this);

            // Resolve domain name - local will have machine name
            string resolvedDomain = LocalDomain ? Environment.MachineName : Domain.ToUpper();

            // Return the domain first form for login
            return resolvedDomain + DOMAIN_SEPARATOR + de.Name;
        }

        /// <summary>
        /// Equals a user object to another
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Equals(UserIdentity value)
        {
            // && binds tighter than ||, so the domains match when they are equal or when both are
            // local. User names and non-local domains are compared case-sensitively.
            return (UserName == value.UserName) && ((Domain == value.Domain) || (IsDomainLocal(Domain)) && IsDomainLocal(value.Domain));
        }

        /// <summary>
        /// Retrieve the NT logon for the user
        /// </summary>
        /// <returns></returns>
        public string GetNTLogon()
        {
            if (string.IsNullOrEmpty(Domain))
            {
                return UserName;
            }
            
            // Default to domain login
            return Domain + DOMAIN_SEPARATOR + UserName;
        }

        /// <summary>
        /// Convert a string to a UserIdentity object
        /// </summary>
        /// <param name="qualifiedUserName">Qualified user name</param>
        /// <returns></returns>
        public static UserIdentity Parse(string qualifiedUserName)
        {
            UserIdentity userIdentity = new UserIdentity();
            // Any "@" makes the login a UPN, and this check runs before the backslash split, so
            // "CORP\bob@x" is stored whole as a UPN. A null input throws here.
            if (IsUPNFormat(qualifiedUserName))
            {
                userIdentity.UserName = qualifiedUserName;
                userIdentity.IsUPN = true;
                userIdentity.Domain = string.Empty;
                return userIdentity;
            }
            userIdentity.IsUPN = false;

            // The string is split at the first backslash only. "CORP\bob" gives Domain "CORP" and
            // UserName "bob". "\bob" gives an empty domain, which counts as local.
            int IndexDomainSeparatorPosition = qualifiedUserName.IndexOf(DOMAIN_SEPARATOR);

            // Local login
            if (IndexDomainSeparatorPosition == -1)
            {
                userIdentity.Domain = LOCAL_DOMAIN;
                userIdentity.UserName = qualifiedUserName;
            }
            else // Domain login
            {
                userIdentity.Domain = qualifiedUserName.Substring(0, IndexDomainSeparatorPosition);
                userIdentity.UserName = qualifiedUserName.Substring(IndexDomainSeparatorPosition + 1);
            }
            return userIdentity;
        }

        # endregion

        #region [Private Methods]
        /// <summary>
        /// Check whether domain is local
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        private static bool IsDomainLocal(string domain)
        {
            // Null, empty, "." or an exact (case-sensitive) match with the machine name all count
            // as local.
            return (string.IsNullOrEmpty(domain) || domain == LOCAL_DOMAIN || Environment.MachineName == domain);
        }

        /// <summary>
        /// Check if username passed is in UPN format (user@domain.com)
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        private static bool IsUPNFormat(string userName)
        {
            return userName.Contains("@");
        }

        #endregion
    }
}
