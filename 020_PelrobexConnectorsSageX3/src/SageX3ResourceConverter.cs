/*
 * Resource enum converter bound to the SageX3Rsrc resource manager.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SageX3
{
	internal class SageX3ResourceConverter : ResourceEnumConverter
	{
		public SageX3ResourceConverter(Type type)
			: base(type, SageX3Rsrc.ResourceManager)
		{;}
	}
}
