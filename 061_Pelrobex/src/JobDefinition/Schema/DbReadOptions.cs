using Pelrobex.Data.Model;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Schema
{
    // Resolved database read configuration - hierarchy type and on-change column.
    public class DbReadOptions
    {
        public eInputReaderHeirarchyType HierarchyType { get; set; }

        // Column position used as ComponentIdFieldValue (and OnChangeFieldValue when hierarchical).
        public int OnChangeFieldPosition { get; set; }
    }

    // A column reported by a database query.
    public class DbColumnSchema
    {
        public string Name { get; set; }
        public string DataType { get; set; }
    }
}
