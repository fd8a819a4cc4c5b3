/*
 * Switches a Windows service to a new logon account and can switch it back. ChangeConfig reads the
 * current logon before it changes the credentials, and keeps either the caller's old logon or the
 * parsed current logon for Rollback. PostConfig restarts the service so that it runs under the new
 * account. RestoreToDefault resets the service's account. Subclasses change only ServiceName.
 */
using System.Collections.Generic;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	internal class ServiceData : IPermissionConfiguration
	{
		private UserIdentity _oldLogon;

		public bool IsDefaultUser { get { return ServiceSecurity.ServiceRunningDefaultUser(ServiceName); } }
		public UserIdentity CurrentUser { get { return UserIdentity.Parse(ServiceSecurity.GetServiceLogonUser(ServiceName)); } }
		
		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			string existingLogon = ServiceSecurity.GetServiceLogonUser(ServiceName);
			ServiceSecurity.ChangeServiceCredentials(ServiceName, newLogon.QualifiedLogin, newLogon.Password);
			// A logon passed in by the caller is preferred because it can carry a password. A
			// logon built by Parse has no password, so Rollback would pass a null password.
			_oldLogon = oldLogon ?? UserIdentity.Parse(existingLogon);

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_SVC_CHANGE, ServiceName);
			message.Add(new SecurityChangeResult() { Message = msg });
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			if (_oldLogon != null)
			{
				ServiceSecurity.ChangeServiceCredentials(ServiceName, _oldLogon.GetNTLogon(), _oldLogon.Password);

				string msg = string.Format(UtilsWindowsRsrc.CONFIG_SVC_RESTORE, ServiceName);
				message.Add(new SecurityChangeResult() { Message = msg });
			}
		}

		public void PostConfig(List<SecurityChangeResult> message)
		{
			WindowsService.RestartService(ServiceName, true);
		}

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			ServiceSecurity.RestoreServiceToDefault(ServiceName);

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_SVC_RESTORE_DEFAULT, ServiceName);
			messages.Add(new SecurityChangeResult() { Message = msg });
		}

		protected virtual string ServiceName { get { return "Pelrobex Data Preview Service"; } }
	}
}
