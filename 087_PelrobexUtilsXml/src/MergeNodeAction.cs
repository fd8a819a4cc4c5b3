namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// The numeric values are explicit, so code that stores these numbers keeps its meaning if
    /// members are reordered.
    /// </summary>
    public enum MergeNodeAction
    {
        InsertAtStart = 0,
        InsertAfterFirst = 1,
        InsertAtEnd = 2
    }
}
