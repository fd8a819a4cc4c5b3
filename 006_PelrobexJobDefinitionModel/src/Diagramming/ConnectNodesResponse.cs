/*
 * Result of a connect request; IsOK and NeedsConfirmation are separate booleans, so a reader
 * checks both, with child hashes and a ConnectNodeError holding the details.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ConnectNodesResponse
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

        public ConnectNodeError Error
        {
            get;
            set;
        }

        public bool NeedsConfirmation
        {
            get;
            set;
        }
    }
}
