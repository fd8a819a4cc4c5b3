/*
 * Names one node by hash for the has-fields query.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ReaderParentHasFieldsRequest
    {
        public string NodeHash
        {
            get;
            set;
        }
    }
}
