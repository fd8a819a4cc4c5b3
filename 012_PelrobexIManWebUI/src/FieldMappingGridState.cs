using System.Data;

using Pelrobex.JobDefinition.Revisioning;

namespace Pelrobex.IManWebUI
{
    /// <summary>
    /// Holds all data required to display the mapping grid and respond to renaming events.
    /// </summary>
    [System.Serializable()]
    public class FieldMappingGridState
    {
        /// <summary>
        /// Serializable so the grid state can be kept between requests; both tables and the
        /// revision list travel together.
        /// </summary>
        public DataTable OldTable { get; set; }
        public DataTable NewTable { get; set; }
        public RevisionList RevisionList { get; set; }
    }
}
