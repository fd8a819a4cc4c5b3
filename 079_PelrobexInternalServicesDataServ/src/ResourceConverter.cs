/*
 * Binds the enum converter base to the DataServiceModelRsrc resource manager, for enums that name
 * this converter in a TypeConverter attribute.
 */
using Pelrobex.Resources;
using System;
using System.Resources;

namespace Pelrobex.InternalServices.DataService.Model
{
    public class ResourceConverter : ResourceEnumConverter
    {
        public ResourceConverter(Type type) : base(type, DataServiceModelRsrc.ResourceManager)
        {
        }
    }
}
