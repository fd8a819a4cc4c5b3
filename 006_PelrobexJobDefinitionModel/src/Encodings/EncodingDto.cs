/*
 * Describes one text encoding by its web name and display name, with a boolean flag for a
 * byte-order mark.
 */
namespace Pelrobex.JobDefinition.Model.Encodings
{
    public class EncodingDto
    {
        public string WebName
        {
            get;
            set;
        }

        public string DisplayName
        {
            get;
            set;
        }

        public bool HasBom
        {
            get;
            set;
        }
    }
}
