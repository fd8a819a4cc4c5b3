using System.Collections.Generic;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// This class adds the user to the local user group used by the IIS app pool worker process.
	/// </summary>
	class AddUserToIISProcessGroup : IPermissionConfiguration
	{
		private UserIdentity _newLogon;
		private UserIdentity _oldLogon;

		/// <summary>
		/// Only the configurations that read their own current account support these two
		/// properties.
		/// </summary>
		public bool IsDefaultUser { get { throw new System.NotSupportedException(); } }
		public UserIdentity CurrentUser { get { throw new System.NotSupportedException(); } }

		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			// When the worker group is missing, this step only adds a warning and changes nothing.
			if (!CheckIISWorkerGroup(message))
				return;

			string userGroup = IISHelper.UserGroupName;
			//
			// First, let's remove the old user.  If the user we are about to add in is the same as the 
			// previous user, they will still be in the group.
			//
			if (oldLogon != null)
			if (LocalUserGroup.UserInGroup(oldLogon.QualifiedLogin, userGroup))
			{
				LocalUserGroup.RemoveUser(oldLogon.QualifiedLogin, userGroup);
				// _oldLogon is set only when the old user really was removed, so Rollback adds
				// back only someone who was in the group.
				_oldLogon = oldLogon;
			}

			//
			// Only change the setup if we need to.
			//
			if (!LocalUserGroup.UserInGroup(newLogon.QualifiedLogin, userGroup))
			{
				LocalUserGroup.AddUser(newLogon.QualifiedLogin, userGroup);
				_newLogon = newLogon;

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_GRP_ADD, userGroup);
				message.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			if (!CheckIISWorkerGroup(message))
				return;

			// The new user is removed first. When the old and new accounts are the same, adding
			// the old user back afterwards leaves that account in the group.
			if (_newLogon != null)
				LocalUserGroup.RemoveUser(_newLogon.QualifiedLogin, IISHelper.UserGroupName);

			if (_oldLogon != null)
			{
				string userGroup = IISHelper.UserGroupName;
				LocalUserGroup.AddUser(_oldLogon.QualifiedLogin, userGroup);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_GRP_RESTORE, userGroup);
				message.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			if (!CheckIISWorkerGroup(messages))
				return;

			if (oldLogon == null)
				return;

			string userGroup = IISHelper.UserGroupName;
			LocalUserGroup.RemoveUser(oldLogon.QualifiedLogin, userGroup);

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_GRP_REMOVE, userGroup);
			messages.Add(new SecurityChangeResult() { Message = msg });
		}

		public void PostConfig(List<SecurityChangeResult> message) {}

		/// <summary>
		/// Adds a warning to the messages when the group does not exist.
		/// </summary>
		private bool CheckIISWorkerGroup(List<SecurityChangeResult> messages)
		{
			string userGroup = IISHelper.UserGroupName;

			if (LocalUserGroup.GroupExists(userGroup) == false)
			{
				string msg = string.Format(UtilsWindowsRsrc.CONFIG_MISSING_IIS_GRP, userGroup);
				messages.Add(new SecurityChangeResult() { ChangeResultStatus = SecurityChangeResultStatus.Warning, Message = msg });
				return false;
			}
			return true;
		}
	}
}
