/*
 * Passes the given type and the Sage200Rsrc resource manager to ResourceEnumConverter and adds
 * nothing of its own.
 */
using Pelrobex.Resources;
using System;


namespace Pelrobex.Connectors.Sage200
{
    internal class Sage200ResourceConverter : ResourceEnumConverter
    {
        public Sage200ResourceConverter(Type type) : base(type, Sage200Rsrc.ResourceManager)
        {
        }
    }
}
