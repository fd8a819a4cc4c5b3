/*
 * Holds one proxy cluster: its key, a single destination key and that destination's address.
 */
namespace Pelrobex.Authorization.OpenIdDict.Utils
{
    public class ClusterDefinition
    {
        public string ClusterKey { get; set; }
        public string DestinationKey { get; set; }
        public string Address { get; set; }
    }
}
