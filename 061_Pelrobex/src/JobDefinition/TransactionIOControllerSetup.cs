/*
 * Sets the transform's IO controller to the transaction type and adds a "readfield" option with an
 * empty value.
 */
using System;

using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Creates a Transaction transformation.
    /// </summary>
    public class TransactionIOControllerSetup : IIOControllerSetup
    {
        public const String FIELD_PROPERTY = "readfield";

        public void InitialiseTransform(TransformDefinition transformDef)
        {
            IOControllerDefinition ioController = transformDef.IOController;
            ioController.Type = IOControllerType.eTransactionController;
            ioController.Options.SetProperty(FIELD_PROPERTY, String.Empty, false);
        }
    }
}
