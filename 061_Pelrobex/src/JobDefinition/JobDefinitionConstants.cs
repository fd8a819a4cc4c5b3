namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// Attribute names shared by job definition XML nodes.
    /// </summary>
    public class JobDefinitionConstants
    {
        #region Fields
        /// <summary>
        /// Used for Grouping of Parent and sub Nodes for priority
        /// </summary>
        public const string GENERIC_ID_ATTRIB = "id";
        public const string GENERIC_PARENT_ATTRIB = "parentid";
        public const string GENERIC_HASHCODE_ATTRIB = "hashcode";
        public const string FLD_MULTIVALS_ATTRIB = "allowmultiplevals";
        public const string TYPE_ATTRIBUTE = "type";
        #endregion Fields
    }
}
