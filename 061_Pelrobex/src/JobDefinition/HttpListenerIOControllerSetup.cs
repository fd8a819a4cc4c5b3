/*
 * Sets only the controller type to the HTTP listener type, with no properties added.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class HttpListenerIOControllerSetup : IIOControllerSetup
    {
        #region IIOControllerSetup Members

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            transformDef.IOController.Type = IOControllerType.eHttpListenerController;
        }

        #endregion
    }
}
