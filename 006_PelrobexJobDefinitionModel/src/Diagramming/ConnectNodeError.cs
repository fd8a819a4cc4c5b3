/*
 * Error details for a failed node connection: one message plus three string arrays for inner,
 * missing-field and extra-field messages, each null unless assigned.
 */
namespace Pelrobex.JobDefinition.Model.Diagramming
{
    public class ConnectNodeError
    {
        public string Message
        {
            get;
            set;
        }

        public string[] InnerMessages
        {
            get;
            set;
        }

        public string[] MissingFieldMessages
        {
            get;
            set;
        }

        public string[] ExtraFieldMessages
        {
            get;
            set;
        }
    }
}
