using System;
using System.DirectoryServices;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// Static methods for querying and setting local group membership
	/// </summary>
	public class LocalUserGroup
	{
        private const string GROUP_CLASS = "group";
        private const string COMPUTER_CLASS_SFX = ",computer";
        private const string WINNT_PFX = "WinNT://";

		public static bool UserInGroup(string userName, string group) {
            UserIdentity login = UserIdentity.Parse(userName);
            using (var localComputer = new DirectoryEntry(WINNT_PFX + Environment.MachineName + COMPUTER_CLASS_SFX)) {
				// Check if the user exists
				if (!UserAccount.UserExists(login)) {
					return false;
                }
				// Check if the group exists
				DirectoryEntry grp = localComputer.Children.Find(group, GROUP_CLASS);
				if (grp != null) {
					return FindUserInGroup(login, grp) != null;
                }
            }
            return false;
        }

		public static void AddUser(string userName, string group) {
            UserIdentity login = UserIdentity.Parse(userName);
            using (var localComputer = new DirectoryEntry(WINNT_PFX + Environment.MachineName + COMPUTER_CLASS_SFX)) {
                DirectoryEntry u = UserAccount.UserDirectoryEntry(login);
                DirectoryEntry grp = localComputer.Children.Find(group, GROUP_CLASS);
                if (grp != null) {
                    // ADSI group Add and Remove take the member's ADsPath.
                    grp.Invoke("Add", new object[] {u.Path});
                }
            }
        }

        public static void RemoveUser(string userName, string group) {
            UserIdentity login = UserIdentity.Parse(userName);
            using (var localComputer = new DirectoryEntry(WINNT_PFX + Environment.MachineName + COMPUTER_CLASS_SFX)) {
                UserAccount.UserDirectoryEntry(login); // make sure we found a user account
                DirectoryEntry grp = localComputer.Children.Find(group, GROUP_CLASS);
                if (grp != null) {
                    DirectoryEntry u = FindUserInGroup(login, grp);
                    if (u != null) { // only attempt to remove the user if he's in the group
                        grp.Invoke("Remove", new object[] {u.Path});
                    }
                }
            }
        }

        /// <summary>
        /// Find throws COMException when no group of that name exists, and that is what turns into
        /// false.
        /// </summary>
        public static bool GroupExists(string group) {
            try {
                using (var localComputer = new DirectoryEntry(WINNT_PFX + Environment.MachineName + COMPUTER_CLASS_SFX)) {
                    // See if the group already exists
                    localComputer.Children.Find(group, GROUP_CLASS);
                    return true;
                }
            } catch (COMException) {
                return false;
            }
        }

        /// <summary>
        /// Matches "/domain/user" in lower case as the end of each member's path, a local account's
        /// domain being the machine name as UserAccount looks it up. So "corp/svc" does not match a
        /// member "CORP/svcadmin".
        /// </summary>
        private static DirectoryEntry FindUserInGroup(UserIdentity logon, DirectoryEntry grp) {
            string userLogon = ((logon.LocalDomain ? Environment.MachineName : logon.Domain) + "/" + logon.UserName).ToLower();
            foreach (object member in (System.Collections.IEnumerable)grp.Invoke("Members", new object[0])) {
				using (var mde = new DirectoryEntry(member)) {
                    if (mde.Path.ToLower().EndsWith("/" + userLogon))
                        return mde;
                }
            }
            return null;
        }
	}
}
