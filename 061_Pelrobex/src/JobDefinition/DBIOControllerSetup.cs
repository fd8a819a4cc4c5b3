/*
 * Switches a transform's IO controller to the database controller and resets its connection string
 * to empty.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    internal class DBIOControllerSetup : IIOControllerSetup
    {
        void IIOControllerSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            transformDef.IOController.Type = IOControllerType.eDBController;
            transformDef.IOController.SetProperty(GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, string.Empty);
        }
    }
}
