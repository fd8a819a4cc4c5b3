namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// One step of a parsed JSON path. A step with an empty Name stands for the container itself:
    /// the root a leading "/" gives, or a predicate applied to an anonymous array ("[1]").
    /// </summary>
    public class JSONNodeDefinition
    {
        public string Name { get; set; }

        /// <summary>
        /// The step carries brackets, so the node is an array.
        /// </summary>
        public bool IsPredicate { get; set; }

        /// <summary>
        /// Empty brackets ("items[]"): the whole array, with no Predicate.
        /// </summary>
        public bool IsAnonymousPredicate { get; set; }

        public IPredicate Predicate { get; set; }

        /// <summary>
        /// The ".." step.
        /// </summary>
        public bool IsParent { get; set; }
    }
}
