/*
 * Grants a user rights on a folder as one step of a credential change, and can undo that step.
 * ChangeConfig removes the old user's folder entry if it holds Modify, then adds the new user's
 * entry, and records each user it changed in _oldLogon and _newLogon. Rollback reverses only those
 * recorded changes, and RestoreToDefault removes the old user's entry. The folder and the rights
 * come from the virtual FilePath and Permission, so a subclass can target another folder with the
 * same flow. Each call appends a message to the shared result list.
 */
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.IO;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;

namespace Pelrobex.Utils.Configuration
{
	internal class DirectoryPermissionIManDirectory : IPermissionConfiguration
	{
		/// <summary>
		/// Folder permissions
		/// </summary>
		private UserIdentity _newLogon;
		private UserIdentity _oldLogon;
		private ConfigurationServices _configurationServices;

		public DirectoryPermissionIManDirectory(ConfigurationServices configurationServices)
		{
			_configurationServices = configurationServices;
		}

		public bool IsDefaultUser { get { throw new System.NotSupportedException(); } }
		public UserIdentity CurrentUser { get { throw new System.NotSupportedException(); } }

		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			string folderPath = FilePath;

			//
			// First, let's remove the old user's permissions to the folder structure
			//
			if (oldLogon != null)
			{
				// The old user's entry is removed, and _oldLogon recorded, only when that user
				// holds Modify on the folder. Otherwise Rollback has nothing of the old user's to
				// put back.
				if (DirectoryPermissions.ExistsACL(folderPath, FileSystemRights.Modify, oldLogon.QualifiedLogin))
				{
					 DirectoryPermissions.RemoveACL(folderPath, oldLogon.QualifiedLogin);
					 _oldLogon = oldLogon;
				}
			}

			//
			// Now, let's add/change the user permission to their new account.
			//
			DirectoryPermissions.AddACL(folderPath, Permission, newLogon.QualifiedLogin);
			// _newLogon is set only after AddACL returns. If AddACL throws, Rollback removes no
			// entry for the new user.
			_newLogon = newLogon;

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_ADD, Permission, folderPath);
			message.Add(new SecurityChangeResult() {Message = msg});
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			string folderPath = FilePath;

			// The new user's entry is removed first, then the old user's entry is added back with
			// the current Permission rights.
			if (_newLogon != null)
				DirectoryPermissions.RemoveACL(folderPath, _newLogon.QualifiedLogin);

			if (_oldLogon != null)
			{
				DirectoryPermissions.AddACL(folderPath, Permission, _oldLogon.QualifiedLogin);
				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_RESTORE, Permission, folderPath);
				message.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		public void PostConfig(List<SecurityChangeResult> message) { }

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			if (oldLogon != null)
			{
				string folderPath = FilePath;

				DirectoryPermissions.RemoveACL(folderPath, oldLogon.QualifiedLogin);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DIR_REMOVE, Permission, folderPath);
				messages.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		protected virtual string FilePath
		{
			get
			{
				string iManDir = _configurationServices.ConfigurationProvider.ConfigDirectory;
				// One trailing backslash is trimmed so that GetParent returns the folder above the
				// config directory. For example, C:\Data\Config\ becomes C:\Data\Config, which
				// gives C:\Data.
				iManDir = ((iManDir[iManDir.Length - 1] == '\\') ? iManDir.Substring(0, iManDir.Length - 1) : iManDir);
				return Directory.GetParent(iManDir).ToString();
			}
		}
		protected virtual FileSystemRights Permission { get { return FileSystemRights.Modify; } }
	}
}
