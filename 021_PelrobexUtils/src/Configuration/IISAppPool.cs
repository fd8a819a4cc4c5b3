using System;
using System.Collections.Generic;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// IMan interacts with IIS for it's PSOL API/Web interface.  This class will enable changes ot the IIS AppPool
	//  identity user.
	/// </summary>
	class IISAppPool : IPermissionConfiguration
	{
		/// <summary>
		/// Rollback applies the Password of the supplied old logon for the account it has read back. The new account's own
		/// password is not used there.
		/// </summary>
		private UserIdentity _oldLogon;
		private string _oldUserId;
		private readonly string _iisAppPool;
		private readonly IISHelper _iisHelper;

		public IISAppPool(string iisAppPool)
		{
			_iisAppPool = iisAppPool;
			_iisHelper = new IISHelper(_iisAppPool);
		}

		public bool IsDefaultUser { get { return _iisHelper.IManAppPoolUsingDefaultIdentity; } }
		public UserIdentity CurrentUser { get { return UserIdentity.Parse(_iisHelper.IManAppPoolIdentity); } }

		
		public void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message)
		{
			string existingLogon = _iisHelper.IManAppPoolIdentity;
			_iisHelper.ChangeIManAppPoolIdentity(newLogon.QualifiedLogin, newLogon.Password);
			// The old identity is read before the change, so that Rollback can put it back.
			_oldLogon = UserIdentity.Parse(existingLogon);
			if (oldLogon != null && !IISHelper.IsDefaultAppPoolUser(_oldLogon.UserName) &&
				string.Equals(oldLogon.GetNTLogon(), _oldLogon.GetNTLogon(), StringComparison.OrdinalIgnoreCase))
				_oldLogon = oldLogon;

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_APP_POOL_CHANGE, _iisHelper.IManAppPoolIdentity);
			message.Add(new SecurityChangeResult() {Message = msg});
		}

		public void Rollback(List<SecurityChangeResult> message)
		{
			if (_oldLogon != null)
			{
				// Built-in pool identities cannot be set by name with a password, so they are put
				// back through the default restore instead.
				if (IISHelper.IsDefaultAppPoolUser(_oldLogon.UserName))
				{
					_iisHelper.RestoreIManAppPoolIdentityToDefault();

					string resName = _iisHelper.IManAppPoolIdentity;
					string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_APP_POOL_RESTORE, resName);
					message.Add(new SecurityChangeResult() { Message = msg });
				}
				else
				{
					_iisHelper.ChangeIManAppPoolIdentity(_oldLogon.GetNTLogon(), _oldLogon.Password);

					string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_APP_POOL_RESTORE, _oldLogon.GetNTLogon());
					message.Add(new SecurityChangeResult() { Message = msg });
				}
			}
		}

		/// <summary>
		/// Attempt a recycle of the app pool.
		/// </summary>
		public void PostConfig(List<SecurityChangeResult> message)
		{
			// The recycle is needed so that running worker processes pick up the new identity.
			_iisHelper.RecycleIManAppPool();

			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_APP_POOL_RECYCLE, _iisHelper.IManAppPoolIdentity);
			message.Add(new SecurityChangeResult() {Message = msg});
		}

		public void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages)
		{
			// This ignores oldLogon and always resets the pool to its default identity.
			_iisHelper.RestoreIManAppPoolIdentityToDefault();

			string newIdentity = _iisHelper.IManAppPoolIdentity;
			string msg = string.Format(UtilsWindowsRsrc.CONFIG_IIS_APP_POOL_RESTORE, newIdentity);
			messages.Add(new SecurityChangeResult() { Message = msg });
		}
	}
}
