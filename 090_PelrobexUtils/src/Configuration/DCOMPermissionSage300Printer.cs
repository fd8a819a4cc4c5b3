using System;
using System.Collections.Generic;
using System.Configuration;
using Microsoft.Win32;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
    /// <summary>
    /// Grants the service account local launch and activation on the DCOM application, and makes
    /// the coordinator class point at that application ID.
    /// </summary>
    class DCOMPermissionSage300Printer : IPermissionConfiguration
    {
        /// <summary>
        /// The Application Guid identifying TFM Printer
        /// </summary>
        private const string DCOM_TFM_COORD_APP_ID = "{292D0CB8-6F03-42f0-8794-54830F6972FF}";
        /// <summary>
        /// DCOM Access permissions
        /// </summary>
        private const DCOMPermissions DCOM_PERMISSIONS = DCOMPermissions.LocalLaunch | DCOMPermissions.LocalActivation;
        /// <summary>
        /// Transform Coordinator type
        /// </summary>
        private const string TFM_COORD_CLASS_ID = "{FBF6FE90-C56D-47FE-8E6D-08D2E0BDE8ED}";
        /// <summary>
        /// The registry key to find an application ID
        /// </summary>
        private const string DCOM_APP_ID_REG_KEY = "AppID";
        /// <summary>
        /// Registry key to the CLSID key
        /// </summary>
        private const string REG_KEY_FMT = @"HKEY_CLASSES_ROOT\{0}CLSID\{1}";
        /// <summary>
        /// If windows is 64 bit then CLDIs are housed hereunder
        /// </summary>
        private const string WOW_64_BIT_REG_KEY = @"Wow6432Node\";

        private UserIdentity _newLogon;
        private UserIdentity _oldLogon;

        public bool IsDefaultUser
        {
            get { throw new NotSupportedException(); }
        }

        public UserIdentity CurrentUser
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Changes the permissions for the Sage 300 integration provider
        /// </summary>
        /// <param name="newLogon">The new logon to set</param>
        /// <param name="oldLogon">The old logon to remove</param>
        /// <param name="message">Status messages</param>
        public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
        {
            // The old logon loses its rights first. It is recorded so Rollback can grant them
            // back.
            if (oldLogon != null)
            {
                DCOMPermissionHandler.RemovePermissions(ApplicationGuid, oldLogon.QualifiedLogin);
                _oldLogon = oldLogon;
            }
            // Added without checking existing rights, and _newLogon is always recorded, so
            // Rollback always removes the new logon's rights.
            DCOMPermissionHandler.AddPermissions(ApplicationGuid, ApplicationPermissions, newLogon.QualifiedLogin);
            _newLogon = newLogon;
            // Rewrites the class's AppID so activation of that class uses the application whose
            // permissions were just set.
            AddAppIDToTransformCoordinatorRegKey();
            message.Add(new SecurityChangeResult() { Message = string.Format(UtilsRsrc.CONFIG_IIS_DCOM_ADD, ApplicationGuid) });
        }

        public void Rollback(List<SecurityChangeResult> message)
        {
            // Remove new permissions
            if (_newLogon != null)
            {
                DCOMPermissionHandler.RemovePermissions(ApplicationGuid, _newLogon.QualifiedLogin);
            }

            // Revert old permissions
            if(_oldLogon != null)
            {
                // The old logon gets back the same permission set it lost.
                DCOMPermissionHandler.AddPermissions(ApplicationGuid, ApplicationPermissions, _oldLogon.QualifiedLogin);
                message.Add(new SecurityChangeResult() { Message = string.Format(UtilsRsrc.CONFIG_IIS_DCOM_REMOVE, ApplicationGuid) });
            }
        }

        public void PostConfig(List<SecurityChangeResult> message)
        {
        }

        public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
        {
            if (oldLogon != null)
            {
                DCOMPermissionHandler.RemovePermissions(ApplicationGuid, oldLogon.QualifiedLogin);
                messages.Add(new SecurityChangeResult() { Message = string.Format(UtilsRsrc.CONFIG_IIS_DCOM_RESTORE, ApplicationGuid) });
            }

            // Need to add the DCOM AppID back for the Transformation Coordinator app.
            AddAppIDToTransformCoordinatorRegKey();
        }

        /// <summary>
        /// Virtual so a subclass can target another application. The registry fix-up still always
        /// writes DCOM_TFM_COORD_APP_ID.
        /// </summary>
        protected virtual string ApplicationGuid
        {
            get { return DCOM_TFM_COORD_APP_ID; }
        }

        protected virtual DCOMPermissions ApplicationPermissions
        {
            get { return DCOM_PERMISSIONS; }
        }

        /// <summary>
        /// This method ensures that the CLSID for the Transform Coordinator application correctly
        /// references the correct COM App ID
        /// </summary>
        private void AddAppIDToTransformCoordinatorRegKey()
        {
            // On 64-bit Windows the class is looked up in the 32-bit view, e.g.
            // HKEY_CLASSES_ROOT\Wow6432Node\CLSID\{FBF6FE90-...}.
            string regKey = WindowsOS.Is64BitOperatingSystem ? WOW_64_BIT_REG_KEY : String.Empty;
            string key = string.Format(REG_KEY_FMT, regKey, TFM_COORD_CLASS_ID);

            // Null when the key or value is missing, or when the value is not a string.
            string currAppID = Registry.GetValue(key, DCOM_APP_ID_REG_KEY, null) as string;
            if (currAppID == null || currAppID != DCOM_TFM_COORD_APP_ID)
            {
                // SetValue creates the key if it does not exist.
                Registry.SetValue(key, DCOM_APP_ID_REG_KEY, DCOM_TFM_COORD_APP_ID, RegistryValueKind.String);
            }
        }
    }
}
