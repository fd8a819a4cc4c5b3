/*
 * Request shape for adding a diagram node under a parent node hash, with its transform type,
 * integer SubType, connector assembly name and integer X and Y position; unlike AddNodeRequest it
 * has no NodeHash.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class AddEntryNodeRequest
    {
        public string ParentNodeHash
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
