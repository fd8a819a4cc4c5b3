/*
 * Result of a disconnect: a success flag and an array of child node hashes.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class DisconnectNodesResponse
    {
        public bool IsOK
        {
            get;
            set;
        }

        public string[] ChildHashes
        {
            get;
            set;
        }
    }
}
