/*
 * Asks to connect two nodes named by hash; the two confirm flags carry the caller's consent to
 * adding missing fields and to removing extra fields.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ConnectNodeRequest
    {
        public string NodeHashOne
        {
            get;
            set;
        }

        public string NodeHashTwo
        {
            get;
            set;
        }

        public bool ConfirmAddMissingFields
        {
            get;
            set;
        }

        public bool ConfirmRemoveExtraFields
        {
            get;
            set;
        }
    }
}
