using System;
using System.DirectoryServices;
using System.Runtime.InteropServices;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// Looks accounts up through the ADSI WinNT provider; a local account is looked up on this
	/// machine.
	/// </summary>
	public class UserAccount
	{
		private const string WINNT_PFX = "WinNT://";
		private const string USER_CLASS_SFX = ",user";

		/// <summary>
		/// Throws COMException when the account does not exist.
		/// </summary>
		public static DirectoryEntry UserDirectoryEntry(UserIdentity user)
		{
			string domain = user.LocalDomain ? Environment.MachineName : user.Domain;
			DirectoryEntry entry = new DirectoryEntry(WINNT_PFX + domain + "/" + user.UserName + USER_CLASS_SFX);
			// ADSI binds on first use; RefreshCache binds now, so a missing account fails here.
			entry.RefreshCache();
			return entry;
		}

		public static bool UserExists(UserIdentity user)
		{
			try
			{
				using (UserDirectoryEntry(user))
				{
					return true;
				}
			}
			catch (COMException)
			{
				return false;
			}
		}
	}
}
