/*
 * Binds the resource enum converter to this connector's resource strings.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.Connectors45.Sage300
{
    internal class Sage300EnumConverter : ResourceEnumConverter
    {
        public Sage300EnumConverter(Type type) : base(type, Sage300Rsrc.ResourceManager) { }
    }
}
