/*
 * Names, by hash and in one array, the nodes to delete.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class DeleteNodesRequest
    {
        public string[] NodeHashes
        {
            get;
            set;
        }
    }
}
