/*
 * Request shape naming one node by hash and giving its new integer X and Y position.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ChangePositionRequest
    {
        public string NodeHash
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
