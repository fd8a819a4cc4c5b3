using System.Collections.Generic;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// Grants the "log on as a service" right to the service account through the LSA.
	/// </summary>
	internal class PrivilegeLogonAsService : IPermissionConfiguration
	{
		/// <summary>
		/// Logon as a service right.
		/// </summary>
		private const string LOGON_RIGHT = "SeServiceLogonRight";

		private UserIdentity _newLogon;
		private UserIdentity _oldLogon;

		public bool IsDefaultUser { get { throw new System.NotSupportedException(); } }
		public UserIdentity CurrentUser { get { throw new System.NotSupportedException(); } }


		/// <summary>
		/// Logon as a service is not visible from the GUI.  You just place the user into the local security
		/// LSA account agent.
		/// </summary>
		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			//
			// First, let's remove the old user if we are changing the service privileges.  If the user 
			// we are about to add in is the same as the previous user, they will still be in the group.
			//
			if (oldLogon != null)
			if (LsaUtility.CheckRight(oldLogon.QualifiedLogin, Permission))
			{
				// Passing true removes the right, and passing false grants it.
				LsaUtility.SetRight(oldLogon.QualifiedLogin, Permission, true);
				// _oldLogon is recorded only if the old user really held the right.
				_oldLogon = oldLogon;
			}

			// The right is granted to the new user even if that user already has it.
			LsaUtility.SetRight(newLogon.QualifiedLogin, Permission, false);
			_newLogon = newLogon;

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_PRIVILEGE_ADD, Permission);
			message.Add(new SecurityChangeResult() {Message = msg});
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			// The right is removed before the old user gets it back, so that identical users keep
			// it.
			if (_newLogon != null)
				LsaUtility.SetRight(_newLogon.QualifiedLogin, Permission, true);

			if (_oldLogon != null)
			{
				LsaUtility.SetRight(_oldLogon.QualifiedLogin, Permission, false);
				string msg = string.Format(UtilsWindowsRsrc.CONFIG_PRIVILEGE_RESTORE, Permission);
				message.Add(new SecurityChangeResult() {Message = msg});
			}
		}

		public void PostConfig(List<SecurityChangeResult> message) { }

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			if (oldLogon != null)
			{
				if (LsaUtility.CheckRight(oldLogon.QualifiedLogin, Permission))
					LsaUtility.SetRight(oldLogon.QualifiedLogin, Permission, true);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_PRIVILEGE_REMOVE, Permission);
				messages.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		protected virtual string Permission { get { return LOGON_RIGHT; } }
	}
}
