/*
 * Builds a ResourceEnumConverter for the given type, always using the Sage200Rsrc resource manager
 * as its resources.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.Connectors.Sage200
{
    class SageX3ResourceConverter : ResourceEnumConverter
    {
        public SageX3ResourceConverter(Type type)
            : base(type, Sage200Rsrc.ResourceManager)
        {

        }
    }
}
