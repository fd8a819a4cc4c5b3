/*
 * Attribute that tags a declaration with a single IOControllerType, which is read back through its
 * property.
 */
using Pelrobex.Resources;
using System;

namespace Pelrobex.JobDefinition
{
    public class IOControllerTypeAttribute : Attribute
    {
        public IOControllerTypeAttribute(IOControllerType ioControllerType) 
        {
            this.IOControllerType = ioControllerType;
        }

        public IOControllerType IOControllerType { get; }
    }
}
