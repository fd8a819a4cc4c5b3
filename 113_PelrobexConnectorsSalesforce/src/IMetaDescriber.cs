/*
 * Contract for a metadata describer that is set up with a ForceClient, builds descriptions and
 * returns them by import id.
 */
using Pelrobex.Connectors.Salesforce.Model;

namespace Pelrobex.Connectors.Salesforce
{
    public interface IMetaDescriber
    {
        DescribeSObjectResultSmall Describe(string importId);
        void GenerateDescriptions(string importId, bool isWrite, string lastQueried);
        void Initialise(ForceClient client);
    }
}
