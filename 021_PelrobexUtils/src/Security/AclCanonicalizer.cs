using System.Collections.Generic;
using System.Linq;
using System.Security.AccessControl;

namespace Pelrobex.Utils.Security
{
	/// <summary>
	/// AddAccessRule and RemoveAccessRule throw on a DACL that is out of canonical order, which
	/// other tools can leave behind.
	/// </summary>
	public static class AclCanonicalizer
	{
		/// <summary>
		/// Puts the entries in canonical order: explicit deny, explicit allow, then the inherited
		/// entries in the order they had. Nothing is written to the object itself.
		/// </summary>
		public static void EnsureCanonical(ObjectSecurity security)
		{
			if (security.AreAccessRulesCanonical)
				return;

			RawSecurityDescriptor descriptor = new RawSecurityDescriptor(security.GetSecurityDescriptorSddlForm(AccessControlSections.Access));
			List<GenericAce> aces = descriptor.DiscretionaryAcl.Cast<GenericAce>().ToList();
			IEnumerable<GenericAce> ordered = aces.Where(a => !a.IsInherited && IsDeny(a))
				.Concat(aces.Where(a => !a.IsInherited && !IsDeny(a)))
				.Concat(aces.Where(a => a.IsInherited));

			RawAcl acl = new RawAcl(descriptor.DiscretionaryAcl.Revision, aces.Count);
			foreach (GenericAce ace in ordered)
				acl.InsertAce(acl.Count, ace);

			descriptor.DiscretionaryAcl = acl;
			security.SetSecurityDescriptorSddlForm(descriptor.GetSddlForm(AccessControlSections.Access), AccessControlSections.Access);
		}

		private static bool IsDeny(GenericAce ace)
		{
			return ace.AceType == AceType.AccessDenied || ace.AceType == AceType.AccessDeniedObject;
		}
	}
}
