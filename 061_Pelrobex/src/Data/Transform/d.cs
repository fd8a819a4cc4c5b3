namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// A field's hash code paired with the index it has in a caller's field list (TransactionFactory's access maps).
    /// </summary>
    internal class d<TIndex, THashCode>
    {
        public d(TIndex comparerIndex, THashCode hashCode)
        {
            ComparerIndex = comparerIndex;
            HashCode = hashCode;
        }

        public TIndex ComparerIndex { get; }

        public THashCode HashCode { get; }
    }
}
