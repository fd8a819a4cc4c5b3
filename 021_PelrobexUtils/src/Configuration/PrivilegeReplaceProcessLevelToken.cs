/*
 * Reuses the grant, rollback and restore steps of PrivilegeLogonAsService for
 * SeAssignPrimaryTokenPrivilege, in place of the service logon right.
 */
namespace Pelrobex.Utils.Configuration
{
	class PrivilegeReplaceProcessLevelToken : PrivilegeLogonAsService
	{
		private const string LOGON_RIGHT = "SeAssignPrimaryTokenPrivilege";

		protected override string Permission { get { return LOGON_RIGHT; } }
	}
}
