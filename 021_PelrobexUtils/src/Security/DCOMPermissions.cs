using System;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// The COM_RIGHTS_* bits of a DCOM launch and activation access mask.
	/// </summary>
	[Flags]
	public enum DCOMPermissions
	{
		Nothing = 0,
		Execute = 0x1,
		LocalLaunch = 0x2,
		RemoteLaunch = 0x4,
		LocalActivation = 0x8,
		RemoteActivation = 0x10
	}
}
