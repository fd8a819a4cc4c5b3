namespace Pelrobex.Connectors
{
    /// <summary>
    /// Constants related to connectors
    /// </summary>
    public class ConnectorConstants
    {
        /// <summary>
        /// A generic attribute name used to represent unique identifiers - there currently is no default connector attribute for this e.g. id
        /// </summary>
        public const string GENERIC_ID_ATTRIB = "id";

        /// <summary>
        /// A generic attribute name used to represent the id of the parent of a record - there currently is no default connector attribute for this e.g. id
        /// </summary>
        public const string GENERIC_PARENT_ATTRIB = "parentid";

        /// <summary>
        /// A generic attribute name used to represent the hash code - there currently is no default connector attribute for this e.g. id
        /// </summary>
        public const string GENERIC_HASHCODE_ATTRIB = "hashcode";

        /// <summary>
        /// A generic attribute name used to represent a boolean indicating whether a list field allows multiple values - there currently is no default connector attribute for this e.g. id
        /// </summary>
        public const string FLD_MULTIVALS_ATTRIB = "allowmultiplevals";

        /// <summary>
        /// A generic type attribute
        /// </summary>
        public const string TYPE_ATTRIBUTE = "type";
    }
}
