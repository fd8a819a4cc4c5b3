/*
 * Enum type converter that passes the enum type and the DataServiceModelRsrc resource manager to
 * ResourceEnumConverter.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.DataService.Model
{
	public class ResourceConverter : ResourceEnumConverter
	{
		/// <summary>
		/// TypeConverterAttribute supplies the enum type through this constructor.
		/// </summary>
		public ResourceConverter(Type type)
			: base(type, DataServiceModelRsrc.ResourceManager)
		{
		}
	}
}
