/*
 * Treats a connector as Sage200 when its Assembly text contains ".Sage200.", matched
 * case-sensitively.
 */
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Transform.Connectors
{
    internal static class Sage200Util
    {
        public static bool IsSage200Connector(this SystemConnectorDTO systemConnectorDTO)
        {
            return systemConnectorDTO.Assembly.Contains(".Sage200.");
        }
    }
}
