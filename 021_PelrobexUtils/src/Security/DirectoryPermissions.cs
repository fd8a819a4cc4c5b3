/*
 * Checks, grants and removes allow rules for a named account on a directory's Windows access
 * control list. Each method reads the directory's security descriptor and inspects or changes its
 * rules; AddACL and RemoveACL run AclCanonicalizer.EnsureCanonical on it before touching any rule
 * and write it back with SetAccessControl.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Pelrobex.Utils.Security
{
    public class DirectoryPermissions
    {
        /// <summary>
        /// Checks for the existence of an access rule
        /// </summary>
        public static bool ExistsACL(string directoryPath, FileSystemRights desiredFileSystemRights, string groupOrAccountName)
        {
            bool foundRights = false;
            DirectoryInfo dInfo = new DirectoryInfo(directoryPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // The account is compared as an NTAccount, so rules are read back translated to
            // NTAccount; deny rules are never looked at, so a deny for the same account does not
            // change the answer.
            NTAccount saccount = new NTAccount(groupOrAccountName);
            foreach (FileSystemAccessRule accessRule in dSecurity.GetAccessRules(true, true, typeof(NTAccount)))
            {
                if (accessRule.AccessControlType.Equals(AccessControlType.Allow))
                {
                    // Rights are compared as bit sets: any allow rule, inherited
                    // or explicit, that grants all the desired bits counts.
                    if ((accessRule.FileSystemRights & desiredFileSystemRights) == desiredFileSystemRights
                        && accessRule.IdentityReference.Equals(saccount))
                    {
                        foundRights = true;
                        break;
                    }
                }
            }
            return foundRights;
        }

        public static void AddACL(string directoryPath, FileSystemRights desiredFileSystemRights, string groupOrAccountName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                // Windows ACLs only: off Windows the folder keeps its file-system modes
                Console.WriteLine($"Windows only: would grant {desiredFileSystemRights} on {directoryPath} to {groupOrAccountName}.");
                return;
            }
            var dInfo = new DirectoryInfo(directoryPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            AclCanonicalizer.EnsureCanonical(dSecurity);
            // This first rule covers the directory itself only, with nothing inherited by
            // children.
            var fsAccessRuleContainers = new FileSystemAccessRule(
                                            new NTAccount(groupOrAccountName),
                                            desiredFileSystemRights,
                                            InheritanceFlags.None,
                                            PropagationFlags.None,
                                            AccessControlType.Allow);
            dSecurity.AddAccessRule(fsAccessRuleContainers);
            // This second rule is inherit-only, so it applies to subfolders and files beneath the
            // directory but not to the directory itself; together the two rules cover the whole
            // tree.
            var fsAccessRuleAll = new FileSystemAccessRule(
                                            new NTAccount(groupOrAccountName),
                                            desiredFileSystemRights,
                                            InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                                            PropagationFlags.InheritOnly,
                                            AccessControlType.Allow);
            dSecurity.AddAccessRule(fsAccessRuleAll);
            // Nothing is written until both rules are added, so the change lands in a single
            // SetAccessControl call.
            dInfo.SetAccessControl(dSecurity);
        }

        public static bool RemoveACL(string directoryPath, string groupOrAccountName)
        {
            var dInfo = new DirectoryInfo(directoryPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            AclCanonicalizer.EnsureCanonical(dSecurity);
            var saccount = new NTAccount(groupOrAccountName);
            // Only explicit rules are read, so inherited rules for the account are never removed
            // here.
            AuthorizationRuleCollection rules = dSecurity.GetAccessRules(true, false, typeof (NTAccount));
            for(int i=0; i < rules.Count; i++) 
 	        { 
                var rule = rules[i] as FileSystemAccessRule; 
                // Only the first explicit allow rule for the account is removed per call, after
                // which the descriptor is written back and RemoveAccessRule's result returned;
                // with no match the directory is left untouched and false is returned.
                if (rule.AccessControlType.Equals(AccessControlType.Allow) && rule.IdentityReference.Equals(saccount))
 		        { 
 			        var removed = dSecurity.RemoveAccessRule(rule); 
                    dInfo.SetAccessControl(dSecurity); 
                    return removed;
 		        } 	
 	        }
            return false;
        }
    }
}
