/*
 * Names by hash the node whose details are requested.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class GetNodeInfoRequest
    {
        public string NodeHash
        {
            get;
            set;
        }
    }
}
