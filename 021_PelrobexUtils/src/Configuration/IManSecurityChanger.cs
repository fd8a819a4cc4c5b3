using System.Collections.Generic;
using Pelrobex.Utils.Security;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Configuration;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// This class changes the credentials for all iMan Services (including the SSU Integration Services), the 
	/// iMan IIS AppPool Worker Process and the Directories (and child objects) where files and data used by 
	/// iMan are stored.
	/// </summary>
	public class IManSecurityChanger
	{
		private ConfigurationServices _configurationServices;

		public IManSecurityChanger(ConfigurationServices configurationServices)
		{
			_configurationServices = configurationServices;
		}

		/// <summary>
		/// Each read builds new instances, so the state that Rollback needs lives only in the list
		/// used by a single call. ChangeConfig runs in this order.
		/// </summary>
		private List<IPermissionConfiguration> PermissionConfigurations
		{
			get 
			{
				return new List<IPermissionConfiguration>(new IPermissionConfiguration[]
				{ 
					new CertificatePermission(_configurationServices, null, null, null, null),
					new DirectoryPermissionIManDirectory(_configurationServices),
					new DirectoryPermissionInstallPath(_configurationServices),
					new PrivilegeLogonAsService(),
					new PrivilegeReplaceProcessLevelToken(),
					new ServiceData(),
					new ServiceScheduler(),
					new ServiceAuthorisation(),
					new ServiceLog(),
					new ServiceIntegration(),
					new ServiceYarp(),
					new AddUserToIISProcessGroup(),
					new IManIISAppPool(),
					new HttpListenerIManIISAppPool(),
					new DCOMPermissionSage300Printer()
				});
			}
		}

		public bool CurrentIManUserIsDefault
		{
			get
			{
				// Must be consistent.  That is, all app pools, services, etc. running as local system, or
				// all app pools etc. running as a specific user.  
				// If a mixture then throw an exception.
				bool appPool = new IManIISAppPool().IsDefaultUser;
				bool service = new ServiceData().IsDefaultUser;
				bool scheduler = new ServiceScheduler().IsDefaultUser;

				bool allComponentsService = (appPool && service && scheduler);
				// True only when none of the three parts uses the default account. The XOR below
				// throws when the parts are mixed.
				bool allComponentsUser = false == (appPool || service || scheduler);

				if (allComponentsService ^ allComponentsUser)
					return allComponentsService;

				throw new SecurityConfigurationException(UtilsWindowsRsrc.SEC_CFG_CANNOT_DETERMINE_USER);
			}
		}

		public UserIdentity CurrentIManUser
		{
			get
			{
				if (CurrentIManUserIsDefault)
					return null;
				else
				{
					// Must be consistent.  That is, all services, etc. running as local system, or
					// all services etc. running as a specific user.  If they all don't have the same user, throw an exception.
					var appPool = new IManIISAppPool().CurrentUser;
					var service = new ServiceData().CurrentUser;
					var scheduler = new ServiceScheduler().CurrentUser;

					// This relies on UserIdentity.Equals, so "." and the machine name count as the
					// same domain.
					if (appPool.Equals(service) && service.Equals(scheduler))
						return appPool;

					throw new SecurityConfigurationException(UtilsWindowsRsrc.SEC_CFG_CANNOT_DETERMINE_USER);
				}
			}
		}

		public void SetIManUserSecurity(UserIdentity oldUser, UserIdentity newUser, List<SecurityChangeResult> messages)
		{
			List<IPermissionConfiguration> addedPermissions = new List<IPermissionConfiguration>();

			try
			{
				PermissionConfigurations.ForEach(delegate(IPermissionConfiguration p)
				{
					p.ChangeConfig(newUser, oldUser, messages);
					// A step is added only after it succeeds, so a step that fails partway is
					// never rolled back.
					addedPermissions.Add(p);
				});
			}
			catch (System.Exception ex)
			{
				ProcessRollback(messages, addedPermissions, ex);
				// The original exception is thrown again after the rollback, with its original
				// stack trace.
				throw;
			}

			// Once every step has changed, the services restart and the app pools recycle, so that
			// they run under the new account.
			addedPermissions.ForEach(delegate(IPermissionConfiguration p) { p.PostConfig(messages); });
		}

		public void RestoreDefaultPermissions(UserIdentity oldUser, List<SecurityChangeResult> messages)
		{
			List<IPermissionConfiguration> restoredPermissions = new List<IPermissionConfiguration>();
			try
			{
				PermissionConfigurations.ForEach(delegate(IPermissionConfiguration p)
				{
					p.RestoreToDefault(oldUser, messages);
					restoredPermissions.Add(p);
				});
			}
			catch (System.Exception ex)
			{
				// Steps that were restored to default are undone with Rollback. That only reverts
				// state left by an earlier ChangeConfig on the same instance, and these instances
				// are new, so their fields are unset.
				ProcessRollback(messages, restoredPermissions, ex);
				throw;
			}
		}

		private void ProcessRollback(List<SecurityChangeResult> messages, List<IPermissionConfiguration> addedPermissions, System.Exception ex)
		{
			string formattedMessage = string.Format(UtilsWindowsRsrc.CONFIG_ADD_PERMISSION_EXCEPTION, ex.GetType().Name, System.Environment.NewLine, ex.Message);
			messages.Add(new SecurityChangeResult() { ChangeResultStatus = SecurityChangeResultStatus.Error, Message = formattedMessage });
			//
			// Rollback the permissions just changed before rethrowing the exception, if there are changes.
			//
			addedPermissions.ForEach(delegate(IPermissionConfiguration p)
			{
				// Each rollback runs on its own, so one failure is logged and the remaining steps
				// are still undone.
				try
				{
					p.Rollback(messages);
				}
				catch (System.Exception iex)
				{
					string msg = string.Format(UtilsWindowsRsrc.CONFIG_ADD_PERMISSION_ROLLBACK_EXCEPTION, p.GetType().Name, System.Environment.NewLine, iex.Message);
					messages.Add(new SecurityChangeResult() { ChangeResultStatus = SecurityChangeResultStatus.Error, Message = msg });
				}
			});
		}
	}
}
