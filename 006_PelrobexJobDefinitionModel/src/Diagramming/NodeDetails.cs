/*
 * Details for one node: an IsOK flag, the transform's hash and Id, a comment, and an Error string
 * kept apart from IsOK, so the type allows both to be set at once.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class NodeDetails
    {
        public bool IsOK
        {
            get;
            set;
        }

        public string TransformHash
        {
            get;
            set;
        }

        public string TransformId
        {
            get;
            set;
        }

        public string Comment
        {
            get;
            set;
        }

        public string Error
        {
            get;
            set;
        }
    }
}
