/*
 * Binds the ResourceEnumConverter base to UtilsRsrc.ResourceManager for the enum type passed in.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Utils
{
	public class UtilsEnumConverter : ResourceEnumConverter
	{
		public UtilsEnumConverter(Type type) : base(type, UtilsRsrc.ResourceManager)
		{
		}
	}
}
