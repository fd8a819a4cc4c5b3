/*
 * Names by hash the one node whose connection is to be removed.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class RemoveConnectionRequest
    {
        public string NodeHash
        {
            get;
            set;
        }
    }
}
