/*
 * Carries one node hash string back to the caller.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class GetGenerateNodeHashResponse
    {
        public string NodeHash
        {
            get;
            set;
        }
    }
}
