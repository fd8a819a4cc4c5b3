namespace Pelrobex.Utils.Xml
{
    // ? PredicateNumericLiteral represents a literal, numeric expression used as a predicate in an XML expression
    public class PredicateNumericLiteral : IPredicate
    {
        #region Constructors


        /// <summary>
        /// No range check is made, so zero or negative positions are stored as given and are left
        /// to the consumer to interpret.
        /// </summary>
        public PredicateNumericLiteral(int val)
        {
            this.Value = val;

        }

        #endregion

        #region Properties

        // ? The literal value represented
        public int Value { get; private set; }

        #endregion
    }
}
