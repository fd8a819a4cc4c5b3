/*
 * Reads and edits the access rules of one directory for a named account or group. Each method
 * loads the directory's current DirectorySecurity and works on its rules in memory. The two
 * changing methods then write the whole security object back to the directory.
 */
using System.DirectoryServices;
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;
using System;

namespace Pelrobex.Utils.Security {
	public class DirectoryPermissions {
		public static bool ExistsACL(string directoryPath, FileSystemRights desiredFileSystemRights, string groupOrAccountName) {
			bool found = false;

			// get list of permissions
			DirectoryInfo di = new DirectoryInfo(directoryPath);
			DirectorySecurity ds = di.GetAccessControl();
			NTAccount desiredAccount = new NTAccount(groupOrAccountName);

			// checking
			foreach (FileSystemAccessRule dsAccessRule in ds.GetAccessRules(true, true, typeof(NTAccount))) {
				if (dsAccessRule.AccessControlType.Equals(AccessControlType.Allow)) {
					// One rule must hold every desired right bit at once. Asking for Read|Write
					// matches a FullControl rule but not a rule that grants only Read. Deny rules
					// are never examined.
					if ((dsAccessRule.FileSystemRights & desiredFileSystemRights) == desiredFileSystemRights && dsAccessRule.IdentityReference.Equals(desiredAccount)) {
						found = true;
						break;
					}
				}
			}

			return found;
		}

		public static void AddACL(string directoryPath, FileSystemRights desiredFileSystemRights, string groupOrAccountName) {
			// get current permissions
			DirectoryInfo di = new DirectoryInfo(directoryPath);
			DirectorySecurity ds = di.GetAccessControl();

			// add permissions
			FileSystemAccessRule rule1 = new FileSystemAccessRule(
				new NTAccount(groupOrAccountName),
				desiredFileSystemRights,
				InheritanceFlags.None,
				PropagationFlags.None,
				AccessControlType.Allow
				);
			// This rule covers the directory itself only. The InheritOnly rule below reaches
			// subfolders and files without touching the directory, so together the two rules cover
			// the whole tree.
			ds.AddAccessRule(rule1);

			FileSystemAccessRule rule2 = new FileSystemAccessRule(
				new NTAccount(groupOrAccountName),
				desiredFileSystemRights,
				InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
				PropagationFlags.InheritOnly,
				AccessControlType.Allow
				);
			ds.AddAccessRule(rule2);

			// save back
			Directory.SetAccessControl(directoryPath, ds);
		}

		public static bool RemoveACL(string directoryPath, string groupOrAccountName) {
			// get current permissions
			DirectoryInfo di = new DirectoryInfo(directoryPath);
			DirectorySecurity ds = di.GetAccessControl();

			// checking
			NTAccount desiredAccount = new NTAccount(groupOrAccountName);

			// Only explicit rules are read, so a rule inherited from a parent is never chosen for
			// removal.
			AuthorizationRuleCollection arules = ds.GetAccessRules(true, false, typeof(NTAccount));
			for (int n = 0; n< arules.Count; n++) {
				FileSystemAccessRule fsarule = arules[n] as FileSystemAccessRule;
				if (fsarule.AccessControlType.Equals(AccessControlType.Allow) && fsarule.IdentityReference.Equals(desiredAccount)) {
					// Only the first Allow rule for the account is removed. The security is
					// written back whether or not the removal succeeded.
					bool result = ds.RemoveAccessRule(fsarule);
					di.SetAccessControl(ds);
					return result;
				}
			}
			return false;
		}
	}
}
