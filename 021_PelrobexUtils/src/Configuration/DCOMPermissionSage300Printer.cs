using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// Grants the new account local launch and activation rights on a fixed DCOM application.
	/// </summary>
	class DCOMPermissionSage300Printer : IPermissionConfiguration
	{
		internal const string DCOM_TFM_COORD_APP_ID = "{292D0CB8-6F03-42f0-8794-54830F6972FF}";
		private const DCOMPermissions DCOM_PERMISSIONS = DCOMPermissions.LocalLaunch | DCOMPermissions.LocalActivation;

		private const string TFM_COORD_CLASS_ID = "{FBF6FE90-C56D-47FE-8E6D-08D2E0BDE8ED}";

		private const string DCOM_APP_ID_REG_KEY = "AppID"; // The application ID (registry) Key in the *COORD registry key
		private const string REG_KEY_FMT = "HKEY_CLASSES_ROOT\\{0}CLSID\\{1}";

		private const string WOW_64_BIT_REG_KEY = "Wow6432Node\\";

		private UserIdentity _newLogon;
		private UserIdentity _oldLogon;

		public bool IsDefaultUser { get { throw new System.NotSupportedException(); } }
		public UserIdentity CurrentUser { get { throw new System.NotSupportedException(); } }
		
		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			//
			// First, let's remove the old user.  If the user we are about to add in is the same as the 
			// previous user, they will still be in the DCOM component security list.  We don't remove the
			// user altogether because it might be something that already exists in the DCOM list.
			//
			if (oldLogon != null)
			{
				DCOMPermissionHandler dcomSetup = new DCOMPermissionHandler();
				dcomSetup.RemovePermissions(ApplicationGuid, oldLogon.QualifiedLogin);
				_oldLogon = oldLogon;
			}

			DCOMPermissionHandler dcomWrapper = new DCOMPermissionHandler();
			dcomWrapper.AddPermissions(ApplicationGuid, ApplicationPermissions, newLogon.QualifiedLogin);
			_newLogon = newLogon;

			// The AppID link is written on every change so that the class key points to the
			// application whose permissions were just set.
			AddAppIDToTransformCoordinatorRegKey();

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DCOM_ADD, ApplicationGuid);
			message.Add(new SecurityChangeResult() { Message = msg });
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			if (_newLogon != null)
			{
				DCOMPermissionHandler dcomSetup = new DCOMPermissionHandler();
				dcomSetup.RemovePermissions(ApplicationGuid, _newLogon.QualifiedLogin);
			}

			if (_oldLogon != null)
			{
				DCOMPermissionHandler dcomWrapper = new DCOMPermissionHandler();
				dcomWrapper.AddPermissions(ApplicationGuid, ApplicationPermissions, _oldLogon.QualifiedLogin);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DCOM_REMOVE, ApplicationGuid);
				message.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		public void PostConfig(List<SecurityChangeResult> message){}

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			if (oldLogon != null)
			{
				DCOMPermissionHandler dcomSetup = new DCOMPermissionHandler();
				dcomSetup.RemovePermissions(ApplicationGuid, oldLogon.QualifiedLogin);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_DCOM_RESTORE, ApplicationGuid);
				messages.Add(new SecurityChangeResult() { Message = msg });
			}

			// The AppID link is written even when there is no old user to remove.
			AddAppIDToTransformCoordinatorRegKey();
		}

		protected virtual string ApplicationGuid { get { return DCOM_TFM_COORD_APP_ID; } }
		protected virtual DCOMPermissions ApplicationPermissions { get { return DCOM_PERMISSIONS; } }
		
		/// <summary>
		/// If the AppID value is missing from the Transform Coordinator class registry key, 
		/// then add this value and set it to the Transform Coordinator application guid.
		/// </summary>
		private void AddAppIDToTransformCoordinatorRegKey()
		{
			// On 64-bit Windows the class is looked up under Wow6432Node, the registry view for
			// 32-bit components.
			string wow6432NodeReg = (WindowsOS.Is64BitOperatingSystem ? WOW_64_BIT_REG_KEY : string.Empty);
			string tfmCoordRegKey = string.Format(REG_KEY_FMT, wow6432NodeReg, TFM_COORD_CLASS_ID);

			string appID = (Registry.GetValue(tfmCoordRegKey, DCOM_APP_ID_REG_KEY, null) as string);
			// The value is written only when it is missing or different, so a correct value is
			// left untouched.
			if (appID == null || appID != DCOM_TFM_COORD_APP_ID)
				Registry.SetValue(tfmCoordRegKey, DCOM_APP_ID_REG_KEY, DCOM_TFM_COORD_APP_ID, RegistryValueKind.String);
		}
	}
}
