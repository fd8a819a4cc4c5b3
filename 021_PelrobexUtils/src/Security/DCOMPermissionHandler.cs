/*
 * Grants and revokes DCOM launch permissions on an application ID by running DComPerm.exe, then
 * confirms the result by reading the LaunchPermission security descriptor back from the registry.
 * AddPermissions and RemovePermissions both run the tool through SetPermissions and then inspect
 * the stored list through UserAccessControlEntry, throwing DCOMPermissionException when the
 * registry disagrees. Flag comparisons split enum values into single-bit members with
 * GetIndividualFlags, GetFlags and GetFlagValues.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace Pelrobex.Utils.Security
{
	/// <summary>
    /// This class was created off the back of the following guff
    ///     http://msdn.microsoft.com/en-us/library/ms809311.aspx
    ///     and http://support.microsoft.com/kb/158508
    ///     http://www.microsoft.com/downloads/details.aspx?FamilyID=161ac79e-5cb4-41c0-97aa-4f5bba1f7249&displaylang=en
    ///     and http://social.msdn.microsoft.com/Forums/en-US/wcf/thread/f3ea26c9-e5b5-431d-8344-bd11ef04ae9a/
    /// 
    /// For long term management of the installations of this product, these permissions will
    /// need to be administered against the specific WCF COM class of choice
    /// </summary>
	internal class DCOMPermissionHandler
	{
		// Registry path where DCOM app IDs are registered
		const string APP_ID_REG_PATH = @"HKEY_CLASSES_ROOT\AppID\{0}";
		// Registry key under the app registry path that holds permission information
		const string REG_KEY = "LaunchPermission";

		// EXE in permissions utility(part of the resource kit) to change permissions
		const string DCOM_PERM_EXE = "DComPerm.exe";

        /// <summary>
        /// Filled with the app ID, the set or remove action, the account name in quotes and the
        /// comma-joined level codes, e.g. ending in level:ll,ra.
        /// </summary>
        const string DCOM_PERMISSION_ARGS_FMT = "-al {0} {1} \"{2}\" permit level:{3}";
        const string DCOM_SET_ACTION = "set";
        const string DCOM_REMOVE_ACTION = "remove";

        const string PERM_LOCAL_LAUNCH = "ll";
        const string PERM_LOCAL_ACTIVATION = "la";
        const string PERM_REMOTE_LAUNCH = "rl";
        const string PERM_REMOTE_ACTIVATION = "ra";


        public void AddPermissions(string appGuid, DCOMPermissions desiredPermissions, string groupOrAccountName)
        {
            //Present the access control list as text to the command prompt
            SetPermissions(appGuid, true, desiredPermissions, groupOrAccountName);
            // The tool's output is not consulted; success means the account's registry entry now
            // holds every requested flag.
            if (!CheckPermissions(appGuid, desiredPermissions, groupOrAccountName))
            {
                throw new DCOMPermissionException(string.Format(UtilsWindowsRsrc.DCOM_PERM_ADD_EXCEPTION, appGuid));
            }
        }

        public void RemovePermissions(string appGuid, string groupOrAccountName)
        {
            DCOMPermissions noPermissions = DCOMPermissions.Nothing;
            SetPermissions(appGuid, false, noPermissions, groupOrAccountName);
            // Removal counts as done only once no allowed entry in the registry matches the
            // account name.
            if (UserAccessControlEntry(appGuid, groupOrAccountName) != null)
            {
                throw new DCOMPermissionException(string.Format(UtilsWindowsRsrc.DCOM_PERM_REMOVE_EXCEPTION, appGuid));
            }
        }

		/// <summary>
		/// Returns false when no matching allowed entry exists; otherwise every requested
		/// single-bit flag must appear in the entry's access mask. A mask with any bit outside the
		/// enum's single-bit members splits into an empty set, so any non-empty request then fails.
		/// </summary>
		public static bool CheckPermissions(string appGuid, DCOMPermissions desiredPermissions, string groupOrAccountName)
        {
            CommonAce ace = UserAccessControlEntry(appGuid, groupOrAccountName);
            bool permissionPresent = false;
            if(ace != null) {
                DCOMPermissions targetPerms = (DCOMPermissions) ace.AccessMask;
                var byDesiredFlag = GetIndividualFlags(desiredPermissions);
                permissionPresent = byDesiredFlag.Intersect(GetIndividualFlags(targetPerms)).ToList().Count == byDesiredFlag.Count();
            }
			return permissionPresent;
        }

		/// <summary>
		/// A missing AppID key gives null and a missing value gives the empty default; either means
		/// no entry. SIDs that cannot be translated to an account name are skipped.
		/// </summary>
		static CommonAce UserAccessControlEntry(string appGuid, string groupOrAccountName)
		{
            // current DCOM permission information
            var permBytes = (byte[])Registry.GetValue(string.Format(APP_ID_REG_PATH, appGuid), REG_KEY, new byte[0]);
            if (permBytes == null || permBytes.Length == 0)
			{
				return null;
			}

            // permission entries
            var securityDescriptor = new RawSecurityDescriptor(permBytes, 0);
            AceEnumerator acl = securityDescriptor.DiscretionaryAcl.GetEnumerator();
            while (acl.MoveNext())
			{	
                var ace = acl.Current;
                if (ace.AceType == AceType.AccessAllowed)
                {
                    var commonAce = ace as CommonAce;
					try
					{
                        var account = (NTAccount)commonAce.SecurityIdentifier.Translate(typeof (NTAccount));
                        // This is a lower-case substring test on the DOMAIN\name form, so "users"
                        // matches "BUILTIN\Users"; the first allowed entry that matches wins.
                        if (account.Value.ToLower().Contains(groupOrAccountName.ToLower()))
						{
							return commonAce;
						}
					}
					catch (IdentityNotMappedException)
					{
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the level codes from the requested flags and runs DComPerm.exe from the
		/// application base directory; with none of the four flags set the level list after
		/// "level:" is empty.
		/// </summary>
		void SetPermissions(string appGuid, bool setPermissions, DCOMPermissions desiredPermissions, string groupOrAccountName)
        {
            string permissions = string.Empty;
            AddPermissionString(desiredPermissions, DCOMPermissions.LocalLaunch, PERM_LOCAL_LAUNCH, ref permissions);
            AddPermissionString(desiredPermissions, DCOMPermissions.LocalActivation, PERM_LOCAL_ACTIVATION, ref permissions);
            AddPermissionString(desiredPermissions, DCOMPermissions.RemoteLaunch, PERM_REMOTE_LAUNCH, ref permissions);
            AddPermissionString(desiredPermissions, DCOMPermissions.RemoteActivation, PERM_REMOTE_ACTIVATION, ref permissions);
		    using (var proc = new Process())
            {
                string action = setPermissions ? DCOM_SET_ACTION : DCOM_REMOVE_ACTION;
                string dcomPermDir = ExecutablePath();
                string dcomPermissionExe = Path.Combine(dcomPermDir, DCOM_PERM_EXE);
                // account names cannot contain quotes; stripping them keeps the name inside its argument
                var accountName = groupOrAccountName?.Replace("\"", string.Empty);
				var parameters = string.Format(DCOM_PERMISSION_ARGS_FMT, appGuid, action, accountName, permissions);
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
                proc.StartInfo.CreateNoWindow = false;
                proc.StartInfo.FileName = dcomPermissionExe;
                proc.StartInfo.WorkingDirectory = dcomPermDir;
                proc.StartInfo.Arguments = parameters;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardOutput=true;
                proc.Start();
                // Standard output is drained before WaitForExit so the tool cannot block on a full
                // output pipe.
                var rawOutput = proc.StandardOutput.ReadToEnd();
                proc.WaitForExit();
	            var exitCode = proc.ExitCode;
        	}
        }

        private string ExecutablePath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        static void AddPermissionString(DCOMPermissions desiredPermissions, DCOMPermissions permissionToAdd, string permissionId, ref string permissionString)
        {
            // A code is added only when all of that flag's bits are set, with commas between
            // codes: LocalLaunch plus RemoteActivation gives "ll,ra".
            if ((desiredPermissions & permissionToAdd) == permissionToAdd)
            {
				permissionString += (!string.IsNullOrEmpty(permissionString) ? "," : string.Empty);
				permissionString += permissionId;
            }
        }

		/// <summary>
		/// Ported from here http://stackoverflow.com/questions/5183103/enum-bitwise-comparison/5338893#5338893
		/// </summary>
		public static IEnumerable<Enum> GetIndividualFlags(Enum value)
		{
			return GetFlags(value, GetFlagValues(value.GetType()).ToArray());
		}

		static IEnumerable<Enum> GetFlags(Enum value, Enum[] values)
		{
			ulong bits = Convert.ToUInt64(value);
			var results = new List<Enum>();
			// Walks from the highest member down, taking each whose bits all remain and clearing
			// them: 5 with masks 4, 2, 1 takes 4 (leaving 1), skips 2, then takes 1 (leaving 0).
			for (int i = values.Length - 1; i >= 0; i--)
			{
				ulong mask = Convert.ToUInt64(values[i]);
				if (i == 0 && mask == 0L)
					break;
				if ((bits & mask) == mask)
				{
					results.Add(values[i]);
					bits -= mask;
				}
			}
			// Leftover bits no member covers give an empty result; otherwise the taken members are
			// returned lowest first. A zero value also gives empty here, since GetFlagValues
			// supplies no zero member.
			if (bits != 0L)
				return Enumerable.Empty<Enum>();
			if (Convert.ToUInt64(value) != 0L)
				return results.Reverse<Enum>();
			if (bits == Convert.ToUInt64(value) && values.Length > 0 && Convert.ToUInt64(values[0]) == 0L)
				return values.Take(1);
			return Enumerable.Empty<Enum>();
		}

		static IEnumerable<Enum> GetFlagValues(Type enumType)
		{
			// flag only grows across iterations, relying on Enum.GetValues returning members in
			// ascending order; only members equal to a power of two are yielded, so members 0, 1,
			// 2, 3, 4 give 1, 2 and 4.
			ulong flag = 0x1;
			foreach (var value in Enum.GetValues(enumType).Cast<Enum>())
			{
				ulong bits = Convert.ToUInt64(value);
				if (bits == 0L)
					continue; // skip the zero value
				while (flag < bits) flag <<= 1;
				if (flag == bits)
					yield return value;
			}
		}
    }

}
