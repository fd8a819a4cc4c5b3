using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Log;
using Pelrobex.Utils.OM;
using System.Linq;

namespace Pelrobex.Data.Transform
{
    public interface ICustomLookup
    {
        /// <summary>
        /// select is passed by reference so the implementation can change the selected columns seen
        /// by the caller.
        /// </summary>
        string[] Lookup(SystemConnectorDTO system, ref string[] select, string from, string where, string value, bool required);
    }

    /// <summary>
    /// Resolves a transform process from the given assembly name.
    /// </summary>
    public delegate ITransformProcess LoadConnector(string assemblyName);

    internal interface IDataReader : Pelrobex.Connectors.IBaseReader
    {
        void Initialise(TransformDefinition tfmDef, IOControllerAdapter IOController, bool designerMode);
    }
}
