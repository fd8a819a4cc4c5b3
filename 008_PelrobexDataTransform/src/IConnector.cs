/*
 * Declares a delegate that loads a transform process by assembly name, and the internal reader
 * contract, which adds an initialise step to the base connector reader.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Log;
using Pelrobex.Utils.OM;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    // ICustomLookup: the one built is 061's (Pelrobex.JobDefinition, Data/Transform/ICustomLookup.cs)

    public delegate ITransformProcess LoadConnector(string assemblyName);

    internal interface IDataReader : Pelrobex.Connectors.IBaseReader
    {
        void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode);
    }
}
