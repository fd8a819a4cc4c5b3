/*
 * Request shape for adding a diagram node, with the same fields as AddEntryNodeRequest plus a
 * NodeHash, so the new node's hash is set in the request next to its parent hash, type, SubType,
 * connector assembly and position.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class AddNodeRequest
    {
        public string ParentNodeHash
        {
            get;
            set;
        }

        public string NodeHash
        {
            get;
            set;
        }

        public TransformTypes TransformType
        {
            get;
            set;
        }

        public int SubType
        {
            get;
            set;
        }

        public string ConnectorAssembly
        {
            get;
            set;
        }

        public int X
        {
            get;
            set;
        }

        public int Y
        {
            get;
            set;
        }
    }
}
