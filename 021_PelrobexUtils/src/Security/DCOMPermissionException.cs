using System;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// DCOM launch permissions read back from the registry do not show the change just made.
	/// </summary>
	public class DCOMPermissionException : Exception
	{
		public DCOMPermissionException(string message) : base(message) { }
	}
}
