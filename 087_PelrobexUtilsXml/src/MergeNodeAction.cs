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
        InsertAtEnd = 2,
        // XmlNodeHelper: Insert adds a leaf that already exists again, InsertIfNotExists keeps it
        Insert = 3,
        InsertIfNotExists = 4,
        // JSONHelper: CreateNewOnAllLevels adds a new element at each array step, the others reuse
        // the last one; ReturnIfFoundAnywhere also keeps a property that is already set
        Append = 5,
        CreateAdd = 6,
        ReturnIfFoundAnywhere = 7,
        CreateNewOnAllLevels = 8
    }
}
