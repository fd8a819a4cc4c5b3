using Pelrobex.Connectors.Salesforce.Model;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Salesforce.Model
{
    /// <summary>
    /// Data Holder object for parent Id and corresponding child record who share a relationship.
    /// </summary>
    public class Description
    {
        /// <summary>
        /// The type of object being described.
        /// </summary>
        public string ObjectName { get; private set; }

        /// <summary>
        /// The Parent ID of a set of child objects. e.g. The row number of an exported object if being sent to Salesforce
        /// </summary>
        public string ParentId { get; private set; }

        /// <summary>
        /// The Local business key.
        /// </summary>
        public List<Field> ReferenceFields { get; private set; }

        /// <summary>
        /// A generic result holder
        /// </summary>
        public RecordAttributes Result { get; set; }

        /// <summary>
        /// The arguments are stored as given, with no null checks, and the list is not copied.
        /// </summary>
        public Description(string objectName, string parentId, List<Field> referenceFields)
        {
            ObjectName = objectName;
            ParentId = parentId;
            ReferenceFields = referenceFields;
        }
    }
}
