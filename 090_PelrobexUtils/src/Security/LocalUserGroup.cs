using System;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Pelrobex.Utils.Security {
    public class LocalUserGroup {
        private const string GROUP_CLASS = "group";
        private const string COMPUTER_CLASS_SFX = ",computer";
        private const string WINNT_PFX = "WinNT://";

        // pass the logon name in form domain\loginname
        public static bool UserInGroup(string userName, string group) {
            UserIdentity user = UserIdentity.Parse(userName);
            using (DirectoryEntry machine = new DirectoryEntry(LocalUserGroup.WINNT_PFX + Environment.MachineName + LocalUserGroup.COMPUTER_CLASS_SFX)) {
                // If UserAccount.UserExists reports the user missing, the method returns false
                // before any group lookup.
                if (!UserAccount.UserExists(user))
                    return false;
                DirectoryEntry grp = machine.Children.Find(group, LocalUserGroup.GROUP_CLASS);
                if (grp != null)
                    return LocalUserGroup.FindUserInGroup(user, grp) != null;
            }
            return false;
        }

        public static void AddUser(string userName, string group) {
            UserIdentity user = UserIdentity.Parse(userName);
            using (DirectoryEntry machine = new DirectoryEntry(LocalUserGroup.WINNT_PFX + Environment.MachineName + LocalUserGroup.COMPUTER_CLASS_SFX)) {
                DirectoryEntry userentry = UserAccount.UserDirectoryEntry(user);
                DirectoryEntry grp = machine.Children.Find(group, LocalUserGroup.GROUP_CLASS);
                if (grp != null) {
                    // The ADSI Add method takes the path of the account to add, so the user is
                    // first resolved to its own directory entry.
                    grp.Invoke("Add", new object[]{userentry.Path});
                }
            }
        }

        public static void RemoveUser(string userName, string group) {
            UserIdentity user = UserIdentity.Parse(userName);
            using (DirectoryEntry machine = new DirectoryEntry(WINNT_PFX + Environment.MachineName + COMPUTER_CLASS_SFX)) {
                DirectoryEntry userentry = UserAccount.UserDirectoryEntry(user);
                DirectoryEntry grp = machine.Children.Find(group, LocalUserGroup.GROUP_CLASS);
                if (grp != null) {
                    DirectoryEntry user_in_grp = LocalUserGroup.FindUserInGroup(user, grp);
                    if (user_in_grp != null) {
                        // Removal passes the path exactly as the group lists it among its members,
                        // as found by FindUserInGroup.
                        grp.Invoke("Remove", new object[]{user_in_grp.Path});
                    }
                }
            }
        }

        public static bool GroupExists(string group) {
            try {
                using (DirectoryEntry machine = new DirectoryEntry(LocalUserGroup.WINNT_PFX + Environment.MachineName + LocalUserGroup.COMPUTER_CLASS_SFX)) {
                    // A missing group shows up only as the COMException thrown by Find. The entry
                    // that is found is discarded.
                    machine.Children.Find(group, GROUP_CLASS);
                    return true;
                }
            } catch(COMException) {
                return false;
            }
        }

        private static DirectoryEntry FindUserInGroup(UserIdentity logon, DirectoryEntry grp) {
            // Member paths end in "domain/name", so the lowercased "/domain/name" is matched against
            // the end of each lowercased member path; a local account's domain is the machine name.
            string match = ("/" + (logon.LocalDomain ? Environment.MachineName : logon.Domain) + "/" + logon.UserName).ToLower();

            foreach(object member in (System.Collections.IEnumerable)grp.Invoke("Members")) {
                using (DirectoryEntry user = new DirectoryEntry(member)) {
                    if (user.Path.ToLower().EndsWith(match))
                        return user;
                }
            }
            return null;
        }
    }
}
