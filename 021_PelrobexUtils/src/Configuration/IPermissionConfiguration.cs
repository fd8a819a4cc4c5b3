using System.Collections.Generic;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
	/// <summary>
	/// One step of IManSecurityChanger: moves a permission from the old account to the new one,
	/// and can undo that or put the default back.
	/// </summary>
	public interface IPermissionConfiguration
	{
		bool IsDefaultUser { get; }
		UserIdentity CurrentUser { get; }

		void ChangeConfig(UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message);
		void Rollback(List<SecurityChangeResult> message);
		void PostConfig(List<SecurityChangeResult> message);
		void RestoreToDefault(UserIdentity oldLogon, List<SecurityChangeResult> messages);
	}
}
