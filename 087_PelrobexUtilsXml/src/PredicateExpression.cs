namespace Pelrobex.Utils.Xml
{
    // ? PredicateExpression is the expression used as a predicate in an XML xpath expression,
    // e.g. something like "a/b[@id=10]/c" would represent a tree path with three nodes and a predicate on
    // the second node. The first node is named a, the second node is named b and is only matched if its attribute 
    // named id equals 10, the third node is named c
    public class PredicateExpression : IPredicate
    {
        #region Constructors

        /// <summary>
        /// All properties start unset: Name and Value are null and Operator is Equals, the first
        /// enum member, until assigned.
        /// </summary>
        public PredicateExpression() { }

        #endregion

        #region Properties

        // ? The name of the element being tested
        public string Name { get; set; }

        // ? The value on the right-hand side of the test
        public string Value { get; set; }

        // ? The operator that evaluates the contents of the element named by Name
        public PredicateOperator Operator { get; set; }

        #endregion
    }


    /// <summary>
    /// Only equality and inequality are expressible, so a predicate built from this type cannot
    /// order or range-compare values.
    /// </summary>
    public enum PredicateOperator
    {
        /// <summary>
        /// As the zero value, this is what an unassigned Operator holds.
        /// </summary>
        Equals,
        NotEquals
    }
}
